/*
 * Pin events whose numbers equal the matching OnCommEventCode bits, so glOnComm's mask tests line
 * up with these names.
 */
namespace SYRAVIO.Comm.IO.Ports
{
    public enum SerialPinChange
    {
        CtsChanged = (int)OnCommEventCode.SCOMM_EV_CTS,
        DsrChanged = (int)OnCommEventCode.SCOMM_EV_DSR,
        CDChanged = (int)OnCommEventCode.SCOMM_EV_RLSD,
        Break = (int)OnCommEventCode.SCOMM_EV_BREAK,
        Ring = (int)OnCommEventCode.SCOMM_EV_RING
    }
}
