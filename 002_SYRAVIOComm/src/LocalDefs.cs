/*
 * Declares the action codes carried by file, plug, connect and terminal events, plus two small
 * selector enums. OnTerminalActions is the only [Flags] enum, with one bit per member so several
 * can travel in one value. The other enums hold plain distinct codes.
 */
using System;
using System.Collections.Generic;

namespace SYRAVIO.Comm
{
    public enum OnFileEventAction
    {
        SCOMM_FILE_SENDING = 3,
        SCOMM_FILE_RECEIVING = 4,
        SCOMM_FILE_REQUEST = 5,
        SCOMM_FILE_ERROR = 2,
        SCOMM_FILE_ACCEPT = 8,
        SCOMM_FILE_COMPLETE = 6,
        SCOMM_FILE_REMIND = 7,
        SCOMM_FILE_BLOCKSIZE = 9
    }

    public enum OnPlugEventAction
    {
        SCOMM_PORT_ON_CARRIER = 1,
        SCOMM_PORT_LOST_CARRIER = 2,
        SCOMM_PORT_ON_LINE = 3,
        SCOMM_PORT_OFF_LINE = 4
    }

    /// <summary>
    /// Values 32 to 38 are the same numbers as TSCom.SCOMOCX_CONNECT_INFO, so a code can be cast
    /// between the two enums without changing its value.
    /// </summary>
    public enum OnConnectActions
    {
        SCOMM_CONNECT_INFO = 32,
        SCOMM_CONNECT_OK = 33,
        SCOMM_CONNECT_FAILED = 34,
        SCOMM_CONNECT_TAPI_RING = 38,

        SCOMM_CONNECT_INIT = 35,
        SCOMM_CONNECT_DIALING = 36,
        SCOMM_CONNECT_CONNECTING = 37
    }

    /// <summary>
    /// Members run from bit 0 (1) to bit 9 (512). A combined value such as SCOMM_TERM_CONNECT |
    /// SCOMM_TERM_RESULT_OK = 257 must be tested with a mask, not with equality.
    /// </summary>
    [Flags]
    public enum OnTerminalActions
    {
        SCOMM_TERM_CONNECT = 1 << 0,
        SCOMM_TERM_DISCONNECT = 1 << 1,
        SCOMM_TERM_INIT = 1 << 2,
        SCOMM_TERM_CALLING = 1 << 3,
        SCOMM_TERM_TAPI_RING = 1 << 4,
        SCOMM_TERM_BUSY = 1 << 5,
        SCOMM_TERM_NO_CARRIER = 1 << 6,
        SCOMM_TERM_NO_DIALTONE = 1 << 7,
        SCOMM_TERM_RESULT_OK = 1 << 8,
        SCOMM_TERM_RESULT_ERROR = 1 << 9
    }

    public enum Channel
    {
        IdxOne,
        IdxTwo,
        IdxThree
    }

    public enum Extension
    {
        ReceiveCallsOnly,
        MonitorCallsBetweenExtensions
    }
}
