/*
 * Maps two serial data kinds onto OnCommEventCode receive and character event values.
 */
namespace SYRAVIO.Comm.IO.Ports
{
    public enum SerialData
    {
        Chars = (int)OnCommEventCode.SCOMM_EV_RECEIVE,
        Eof = (int)OnCommEventCode.SCOMM_EV_CHAR
    }
}
