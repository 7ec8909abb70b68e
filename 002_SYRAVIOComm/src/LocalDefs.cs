using System;
using System.Collections.Generic;

namespace SYRAVIO.Comm
{
    public enum OnCommEventCode
    {
        SCOMM_EV_CTS = 1 << 3,           /* Change in the CTS line.   */
        SCOMM_EV_DSR = 1 << 4,           /* Change in the DSR line.   */
        SCOMM_EV_CD = 1 << 5,            /* Change in the RLSD line.   */

        SCOMM_EV_RXTIMEOUT = 1 << 6,
        SCOMM_EV_TXTIMEOUT = 1 << 7,

        SCOMM_EV_BREAK = 1 << 8,          /* Break condition detected.  */

        SCOMM_EV_OVERRUN = 1 << 12,       /* An input overrun occurred.   */

        SCOMM_EV_RERR = 1 << 16,          /* receive error */
        SCOMM_EV_TERR = 1 << 17,          /* transmit error */
        SCOMM_EV_RXFAILED = 1 << 18,      /* receive aborted */
        SCOMM_EV_TXFAILED = 1 << 19,      /* transmit aborted */

        SCOMM_EV_PING_ERROR = 1 << 23,    /* ping error */
 
        SCOMM_EV_TXEMPTY = 1 << 24,       /* Transmit Queue Empty   */

        SCOMM_EV_RXCHAR = 1 << 9,         /* Any Character received.   */
        SCOMM_EV_RXCHAR_EOF = 1 << 10,    /* Character is EOF or Null Discard or Data Length overflow   */
        SCOMM_EV_RXFLAG = 1 << 11,        /* Received certain character.   */

        SCOMM_EV_RXTRIGGER = 1 << 20,     /* Received trigger char   */
        SCOMM_EV_TXTRIGGER = 1 << 25,     /* Transmit one trigger char and received one   */

        SCOMM_EV_RING = 1 << 13,          /* Ring signal   */
        SCOMM_EV_RINGDETECT = 1 << 21,    /* Ringing detect   */

        SCOMM_EV_RTS_ON = 1 << 1,         /* RTS changed to ON   */
        SCOMM_EV_RTS_OFF = 1 << 2,        /* RTS changed to OFF   */
        SCOMM_EV_DTR_ON = 1 << 14,        /* DTR changed to ON   */
        SCOMM_EV_DTR_OFF = 1 << 15,       /* DTR changed to OFF   */

        SCOMM_EV_RXCHAR_1 = 1 << 22,      /* Received third threshold character    */
        SCOMM_EV_RXTHRESHOLD = (1 << 0) | (1 << 26),  /* Received second threshold minus 1 characters  */ 
        SCOMM_EV_TXTHRESHOLD = 1 << 28,   /* Transmit second threshold characters */

        SCOMM_EV_DIGITIWIN = 1 << 29    /* DIGITIWIN CONNECT */
    }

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

    public enum OnDataPacketEventCode
    {
        SCOMM_DATAPACKET_OK = 1,
        SCOMM_DATAPACKET_NOK = 2
    }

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

    public enum PortPresent
    {
        SCOMM_PORT_UNAVAILABLE, // 0
        SCOMM_PORT_AVAILABLE_READY, // 1
        SCOMM_PORT_AVAILABLE_BUSY, // 2
        SCOMM_PORT_AVAILABLE // 3
    }

    public enum FIFOControl
    {
        SCOMM_FIFO_OFF, // 0
        SCOMM_FIFO_LOW, // 1
        SCOMM_FIFO_MEDIUM,  // 2
        SCOMM_FIFO_HIGH  // 3
    }

    public enum TriggerSignaled
    {
        SCOMM_TRIGGER_IS_NONE,     // 0
        SCOMM_TRIGGER_IS_USER,     // 1
        SCOMM_TRIGGER_IS_ZMODEM,   // 2
        SCOMM_TRIGGER_IS_KERMIT,   // 3
        SCOMM_TRIGGER_IS_EXMODEM   // 4
    }

    public enum TriggerAction
    {
        SCOMM_TRIGGER_ADD, // 0
        SCOMM_TRIGGER_ADD_ZMODEM, // 1
        SCOMM_TRIGGER_ADD_KERMIT, // 2
        SCOMM_TRIGGER_ADD_EXMODEM, // 3
        SCOMM_TRIGGER_DEL, // 4
        SCOMM_TRIGGER_DEL_ZMODEM, // 5
        SCOMM_TRIGGER_DEL_KERMIT, // 6
        SCOMM_TRIGGER_DEL_EXMODEM, // 7
        SCOMM_TRIGGER_CLEAR  // 8
    }

    public enum ConnectMode
    {
        Blocking,
        NonBlocking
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
