/*
 * Transfer states that SerialPort.glOnFile casts from a file event's Action and reports through
 * FileTransferStatus.
 */
namespace SYRAVIO.Comm.IO.Ports
{
    public enum FileTransferStatus
    {
        SCOM_TXING = 0,
        SCOM_RXING = 1,
        SCOM_USERBREAK = 2,
        SCOM_SYN = 3,
        SCOM_RETRY = 4,
        SCOM_RXFIN = 6,
        SCOM_TXFIN = 7,
        SCOM_QUEUEFIN = 10,
        SCOM_FILEDATA = 8,
        SCOM_FILENAME = 5
    }
}
