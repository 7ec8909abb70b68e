/*
 * Public handshake choices whose numbers are copied from Handshaking, so SerialPort casts between
 * the two enums directly; each Description attribute holds a display label.
 */
using System.ComponentModel;
namespace SYRAVIO.Comm.IO.Ports
{
    public enum Handshake
    {
        [Description("None")]
        None = (int)Handshaking.SCOMM_HANDSHAKE_NONE,
        [Description("XOn/XOff")]
        XOnXOff = (int)Handshaking.SCOMM_HANDSHAKE_XONXOFF,
        [Description("RTS/CTS")]
        RequestToSend = (int)Handshaking.SCOMM_HANDSHAKE_RTS,
        [Description("Xon/RTS")]
        RequestToSendXOnXOff = (int)Handshaking.SCOMM_HANDSHAKE_RTSXONXOFF
    }
}
