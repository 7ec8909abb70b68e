/*
 * Numeric codes for port types, line settings, event and error bits, transfer protocols, file
 * options, triggers and timeouts, shared by the SerialPort wrapper and the SCom layer it drives.
 * Several enums give two names one number: the Handshaking pairs, the Protocol aliases,
 * StopBits.OnePointFive and Two, OnCommEventCode CD and RLSD, and the two REQ_FILE options.
 * Converting such a value back to text therefore yields only one of its names. Only
 * PortPresentMode carries [Flags], though DataFilter, OnCommEventCode and SNGStatus also use one
 * bit per member.
 */
using System;

namespace SYRAVIO.Comm
{
    /// <summary>
    /// Values are not in declaration order; SerialPort.init always creates its port as
    /// COMTYPE_RS232.
    /// </summary>
    public enum ComType
    {
        COMTYPE_INVALID = 255,
        COMTYPE_RS232 = 0,
        COMTYPE_RS485 = 1,
        COMTYPE_ISDN = 10,
        COMTYPE_TAPI = 2,
        COMTYPE_WINSOCK_SERVER = 21,
        COMTYPE_WINSOCK_CLIENT = 22
    }

    public enum ConnectMode
    {
        NonBlocking = 0,
        Blocking = 1
    }

    /// <summary>
    /// Each flag is a separate bit from 2^24 to 2^28, so several can be ORed into one int;
    /// DATAFILTER_NULL is the empty set.
    /// </summary>
    public enum DataFilter
    {
        DATAFILTER_NULL = 0,
        FLAG_DATA_FILTER_RX_STRIP_NULL = 16777216,
        FLAG_DATA_FILTER_TX_STRIP_NULL = 33554432,
        FLAG_DATA_FILTER_TX_ADD_NULL = 67108864,
        FLAG_DATA_FILTER_TX_DOUBLE_FF = 134217728,
        FLAG_DATA_FILTER_RX_STRIP_FF = 268435456
    }

    public enum FIFOControl
    {
        SCOMM_FIFO_OFF = 0,
        SCOMM_FIFO_LOW = 1,
        SCOMM_FIFO_MEDIUM = 2,
        SCOMM_FIFO_HIGH = 3
    }

    /// <summary>
    /// The FO_ZM_RX_* values 1 to 8 are a number in the low four bits, not single bits:
    /// FO_ZM_RX_APPEND (3) equals 1 | 2, so they cannot be tested bit by bit. FO_XMODEM_REQ_FILE
    /// and FO_KERMIT_REQ_FILE share 12288, which is 4096 | 8192 and so includes the
    /// FO_XMODEM_REQ_FILE_INFO bit.
    /// </summary>
    public enum FileOptions
    {
        FO_HONOR_DIR = 16,
        FO_HONOR_OPTIONS = 32,
        FO_ZM_RESUME = 64,
        FO_ZM_SKIP_IF_ABSENT = 128,
        FO_ZM_TXNORZ = 256,
        FO_XMODEM_REQ_FILE_INFO = 4096,
        FO_XMODEM_REQ_FILE = 12288,
        FO_KERMIT_REQ_FILE = 12288,
        FO_ZM_RX_NEWER_OR_LONGER = 1,
        FO_ZM_RX_IF_CRC = 2,
        FO_ZM_RX_APPEND = 3,
        FO_ZM_RX_REPLACE = 4,
        FO_ZM_RX_NEWER = 5,
        FO_ZM_RX_IF_DIFFERENT = 6,
        FO_ZM_RX_IF_ABSENT = 7,
        FO_ZM_RX_CHANGE_NAME = 8
    }

    /// <summary>
    /// RTS and CTS share a value, as do DTR and DSR and their XON/XOFF variants, so the two names of
    /// a pair cannot be told apart after a cast or when converted back to text.
    /// </summary>
    public enum Handshaking
    {
        SCOMM_HANDSHAKE_NONE = 0,
        SCOMM_HANDSHAKE_XONXOFF = 128,
        SCOMM_HANDSHAKE_RTS = 16,
        SCOMM_HANDSHAKE_CTS = 16,
        /// <summary>
        /// Each XON/XOFF combination is its base bit ORed with 128, e.g. 16 | 128 = 144 and 32 |
        /// 128 = 160.
        /// </summary>
        SCOMM_HANDSHAKE_RTSXONXOFF = 144,
        SCOMM_HANDSHAKE_CTSXONXOFF = 144,
        SCOMM_HANDSHAKE_DTR = 32,
        SCOMM_HANDSHAKE_DSR = 32,
        SCOMM_HANDSHAKE_DTRXONXOFF = 160,
        SCOMM_HANDSHAKE_DSRXONXOFF = 160
    }

    public enum InputMode
    {
        comInputModeText = 0,
        comInputModeBinary = 1,
        comInputModeHexString = 2
    }

    /// <summary>
    /// Every member is a single bit, and SCOMM_EV_3964 is the sign bit, int.MinValue. Bit 128 has
    /// no member here; SerialPort uses it as its ErrorEventMask.
    /// </summary>
    public enum OnCommEventCode
    {
        SCOMM_EV_SEND = 4,
        SCOMM_EV_RECEIVE = 1,
        SCOMM_EV_CTS = 8,
        SCOMM_EV_DSR = 16,
        SCOMM_EV_CD = 32,
        SCOMM_EV_RING = 256,
        SCOMM_EV_CHAR = 2,
        SCOMM_EV_TRIGGER = 134217728,
        SCOMM_EV_3964 = -2147483648,
        SCOMM_EV_RLSD = 32,
        SCOMM_EV_BREAK = 64,
        SCOMM_EV_RX80FULL = 1024,
        SCOMM_EV_TXCACHE_EMPTY = 16777216,
        SCOMM_EV_RXCOUNT = 33554432
    }

    public enum OnDataPacketEventCode
    {
        SCOMM_DATAPACKET_ERR = 0,
        SCOMM_DATAPACKET_OK = 1,
        SCOMM_DATAPACKET_NOK = 2
    }

    public enum OnPlugEventCode
    {
        SCOMM_PORT_STATE_NOTHING = 0,
        SCOMM_PORT_STATE_PLUGGED = 1,
        SCOMM_PORT_STATE_UNPLUGGED = 2,
        SCOMM_NETWORK_STATE_PLUGGED = 11,
        SCOMM_NETWORK_STATE_UNPLUGGED = 12
    }

    /// <summary>
    /// PARITY_VALUE and Parity use the same numbers, so a cast between them keeps the matching
    /// member.
    /// </summary>
    public enum PARITY_VALUE
    {
        NONE = 78,
        EVEN = 69,
        ODD = 79,
        MARK = 77,
        SPACE = 83
    }

    public enum Parity
    {
        None = 78,
        Even = 69,
        Odd = 79,
        Mark = 77,
        Space = 83
    }

    /// <summary>
    /// SerialPort.GetPortNames lists a port only when it reports SCOMM_PORT_AVAILABLE_READY, so
    /// busy ports are left out.
    /// </summary>
    public enum PortPresent
    {
        SCOMM_PORT_UNAVAILABLE = 0,
        SCOMM_PORT_AVAILABLE_READY = 1,
        SCOMM_PORT_AVAILABLE_BUSY = 2,
        SCOMM_PORT_AVAILABLE = 3
    }

    [Flags]
    public enum PortPresentMode
    {
        SCOMM_PORT_NO_OPTION_SET = 0,
        SCOMM_PORT_NO_BUSYCHECK = 1,
        SCOMM_PORT_GET_TYPE_NAME = 2,
        SCOMM_PORT_USE_SEARCH_2 = 268435456
    }

    /// <summary>
    /// Levels 0 to 5 rise in order; PRIORITY_DEFAULT (15) lies outside that range.
    /// </summary>
    public enum Priority
    {
        PRIORITY_VERY_LOW = 0,
        PRIORITY_LOW = 1,
        PRIORITY_MEDIUM = 2,
        PRIORITY_HIGH = 3,
        PRIORITY_VERY_HIGH = 4,
        PRIORITY_ULTRA_HIGH = 5,
        PRIORITY_DEFAULT = 15
    }

    /// <summary>
    /// Aliases share numbers: ZMODEM_SAVE and ZMODEM_SAFE are both 6, XMODEM1K and YMODEM are both
    /// 3, and each XMODEM_nK has the same value as EXMODEM_nK. EXMODEM_START (10) and EXMODEM_END
    /// (16) bound that block inclusively, covering seven values.
    /// </summary>
    public enum Protocol
    {
        PROTOCOL_ASCII = 0,
        PROTOCOL_XMODEM = 1,
        PROTOCOL_XMODEMCRC = 2,
        PROTOCOL_YMODEM = 3,
        PROTOCOL_YMODEMBATCH = 4,
        PROTOCOL_ZMODEM = 5,
        PROTOCOL_ZMODEM_SAFE = 6,
        PROTOCOL_3964 = 7,
        PROTOCOL_YMODEMBATCH_G = 8,
        PROTOCOL_KERMIT = 9,
        PROTOCOL_ZMODEM_SAVE = 6,
        PROTOCOL_XMODEM1K = 3,
        EXMODEM_START = 10,
        PROTOCOL_XMODEM_32K = 10,
        PROTOCOL_XMODEM_64K = 11,
        PROTOCOL_XMODEM_8K = 12,
        PROTOCOL_XMODEM_2K = 13,
        PROTOCOL_XMODEM_1K = 14,
        PROTOCOL_XMODEM_05K = 15,
        PROTOCOL_XMODEM_01K = 16,
        PROTOCOL_EXMODEM_32K = 10,
        PROTOCOL_EXMODEM_64K = 11,
        PROTOCOL_EXMODEM_8K = 12,
        PROTOCOL_EXMODEM_2K = 13,
        PROTOCOL_EXMODEM_1K = 14,
        PROTOCOL_EXMODEM_05K = 15,
        PROTOCOL_EXMODEM_01K = 16,
        EXMODEM_END = 16,
        PROTOCOL_BIN = 18
    }

    public enum SCOMM_RTHRESHOLD_MODE
    {
        SCOMM_STD_RTHRESHOLD = -1,
        SCOMM_STRICT_RTHRESHOLD = -2,
        SCOMM_DEFAULT_RTHRESHOLD = -3
    }

    public enum SHARED_HANDLE_INFO
    {
        SH_HANDLE_ALLOC = 0,
        SH_HANDLE_ALLOC2 = 1,
        SH_HANDLE_FREE = 2
    }

    public enum SNGStatus
    {
        SNG_STATUS_FAILURE_CABLE = 16,
        SNG_STATUS_FAILURE_ETHERNET = 32,
        SNG_STATUS_FAILURE_ADDRESS = 64,
        SNG_STATUS_FAILURE_ROUTING = 128
    }

    /// <summary>
    /// OnePointFive and Two are both 2; SerialPort.StopBits clamps values above Two to
    /// OnePointFive, which is the same number.
    /// </summary>
    public enum StopBits
    {
        None = 0,
        One = 1,
        OnePointFive = 2,
        Two = 2
    }

    /// <summary>
    /// Each value is the seconds in its name times 1000, e.g. SEC0_05 is 50 and SEC_60 is 60000.
    /// </summary>
    public enum Timeouts
    {
        SEC0_01 = 10,
        SEC0_05 = 50,
        SEC0_1 = 100,
        SEC0_5 = 500,
        SEC_1 = 1000,
        SEC_2 = 2000,
        SEC_3 = 3000,
        SEC_4 = 4000,
        SEC_5 = 5000,
        SEC_10 = 10000,
        SEC_20 = 20000,
        SEC_30 = 30000,
        SEC_40 = 40000,
        SEC_50 = 50000,
        SEC_60 = 60000
    }

    /// <summary>
    /// Values 3 to 8 pair each ADD with the DEL one above it, for ZMODEM, KERMIT and EXMODEM in
    /// turn.
    /// </summary>
    public enum TriggerAction
    {
        SCOMM_TRIGGER_ADD = 0,
        SCOMM_TRIGGER_DEL = 1,
        SCOMM_TRIGGER_CLEAR = 2,
        SCOMM_TRIGGER_ADD_ZMODEM = 3,
        SCOMM_TRIGGER_DEL_ZMODEM = 4,
        SCOMM_TRIGGER_ADD_KERMIT = 5,
        SCOMM_TRIGGER_DEL_KERMIT = 6,
        SCOMM_TRIGGER_ADD_EXMODEM = 7,
        SCOMM_TRIGGER_DEL_EXMODEM = 8
    }

    /// <summary>
    /// Gives one value per trigger kind, with the protocols in the same order as in TriggerAction.
    /// </summary>
    public enum TriggerSignaled
    {
        SCOMM_TRIGGER_IS_NONE = 0,
        SCOMM_TRIGGER_IS_USER = 1,
        SCOMM_TRIGGER_IS_ZMODEM = 2,
        SCOMM_TRIGGER_IS_KERMIT = 3,
        SCOMM_TRIGGER_IS_EXMODEM = 4
    }
}
