/*
 * Declares the constants and the P/Invoke entry points through which managed code drives a native
 * serial, modem, CAPI and socket communication library. Most imports identify a port by an int
 * whose zero-based numbering the COM constants set, and that one Com value ties together the
 * configuration, buffer, signal, packet and file-transfer calls. Many constants are bit masks
 * meant to be ORed into one int, short or byte argument; others are plain selectors that must be
 * compared with ==. The comments below say which kind each group is. Each DLL named in an import
 * is resolved only when a call into it first runs.
 */
using System;
using System.Text;                  // StringBuilder
using System.Runtime.InteropServices; // [dll]import.

namespace SYRAVIO.Comm
{
    public partial class SuperCom
	{
		// -----------------------------------------------------------------------------
		// --> Start: DLL name, and DLL comment.
		public const string sName		= "SuperCom .NET Class Library";
		/// <summary>
		/// sDLLName is a const so it can appear in DllImport attributes, which need compile-time
		/// constants. Changing it retargets every import that uses it. Imports that name
		/// PROTOCOL.DLL, TERMINAL.DLL or SCMON.DLL keep their own literals.
		/// </summary>
		public const string sDLLName	= "supercom.dll";
		public const string sDLLComment = "SYRAVIO Data Communication Library - SuperCom";
        // <-- End: DLL name, and DLL comment.

        // --> Start: API Import ---------------------------------------------- 
        // BOOLEAN
        public const byte IS_FALSE		=   0;
		/// <summary>
		/// IS_FALSE and IS_TRUE are typed byte to match the byte flag parameters of the imports,
		/// such as bCheckModemResult, bSetTrigger and bRunThreaded.
		/// </summary>
		public const byte IS_TRUE		=   1;

		// Intern API Port Numbering
		// -------------------------
		// --> Start: COM IDs.
		public const int COM_1  = (0);
		/// <summary>
		/// Port identifiers are zero-based: COM_n equals n minus 1, so COM_10 is 9 and the first
		/// port is 0. Pass these values, not the Windows port number, as the Com argument of the
		/// imports.
		/// </summary>
		public const int COM_2  = (1);
		public const int COM_3  = (2);
		public const int COM_4  = (3);
		public const int COM_5  = (4);
		public const int COM_6  = (5);
		public const int COM_7  = (6);
		public const int COM_8  = (7);
		public const int COM_9  = (8);
		public const int COM_10 = (9);
		public const int COM_11 = (10);
		public const int COM_12 = (11);
		public const int COM_13 = (12);
		public const int COM_14 = (13);
		public const int COM_15 = (14);
		public const int COM_16 = (15);
		public const int COM_255= (254); // Used for backward compatibility with versions below 5.0. In version 5.0 is only valid on port open calls from the superclass.
		// <-- Next: Boundaries for the COM IDs.
		public const int LAST_COM			= (254);
		/// <summary>
		/// LAST_COM (254) is the highest identifier, and MAX_COM (255) is the count of identifiers
		/// 0 to 254. INVALID_COMMID reuses 255, the first value past that range, so the test id
		/// &lt;= LAST_COM accepts every valid port and rejects the marker. ComEnterCritPortSec and
		/// ComLeaveCritPortSec take the port as a byte, which holds exactly 0 to 255.
		/// </summary>
		public const int MAX_COM			= (255);
		public const int INVALID_COMMID		=	255;

		/// <summary>
		/// MAX_PATH here is 512, the same as SC_MAXPATH below and larger than the 260 of the
		/// Windows MAX_PATH. Code that mixes this constant with the Windows one should not assume
		/// they agree.
		/// </summary>
		public const int MAX_PATH			= (512);

		// ASCII CONTROL CHARS
		public const byte SOH   =  1;
		/// <summary>
		/// The control characters use their standard ASCII codes. Several names share one value:
		/// XON and DC1 are 17, XOFF and DC3 are 19, EOF and SUB are 26. A switch over received
		/// bytes may list only one name of each pair, because duplicate case values do not compile.
		/// </summary>
		public const byte STX   =  2;
		/// <summary>
		/// BREAK is the character code 3. It is separate from the break condition on the line,
		/// which BREAK_DETECT reports and ComBreakOn and ComBreakOff control.
		/// </summary>
		public const byte BREAK =  3;
		public const byte EOT   =  4;
		public const byte ACK   =  6;
		public const byte BEL	=  7;
		public const byte BS	=  8;
		public const byte TAB	=  9;
		public const byte LF	=  10;
		public const byte FF	=  12;	
		public const byte CR	=  13;
		/// <summary>
		/// XON and XOFF are the usual software flow-control bytes. ComSetXONXOFFChars can replace
		/// them per port, so code that scans received data for these exact values may miss
		/// characters a port was configured with.
		/// </summary>
		public const byte XON	=  17;
		public const byte DC1	=  17;	
		public const byte XOFF	=  19;
		public const byte DC3	=  19;	
		public const byte NAK	=  21;
		public const byte CAN	=  24;
		public const byte EOF	=  26;
		public const byte SUB	=  26;
		public const byte ESC	=  27;
		public const byte SP	=  32;

		// ERRORS
		public const int ERRTIMEOUT		= -9999; // Physical Level, XMODEM-Software Level
		/// <summary>
		/// The ERR codes form one run of 13 consecutive values, from -9999 (ERRTIMEOUT) up to -9987
		/// (ERRTIMEOUTACK). Being far below zero, none of them can be mistaken for a count of zero
		/// or more.
		/// </summary>
		public const int ERRCANCELED	= -9998; // Graceful exit from XMODEM or YMODEM Batch
		public const int ERRBADLINE		= -9997; // Physical Level
		public const int ERRGOTCAN		= -9996; // XMODEM-Software Level
		public const int ERRNOHEADER	= -9995; // XMODEM-Software Level
		public const int ERRBADSTRUCT	= -9994; // YMODEM-Software Level
		public const int ERRNOMEMORY	= -9993; // YMODEM-Software Level
		public const int ERRINVSETTINGS	= -9992; // All Levels
		// KERMIT
		public const int ERRGOTNAK	 	= -9991;
		/// <summary>
		/// The KERMIT codes continue the same run from -9991 to -9987. A range check from
		/// ERRTIMEOUT up to ERRTIMEOUTACK therefore covers every error value in this block.
		/// </summary>
		public const int ERRCHECK		= -9990;			
		public const int ERRIGNORE		= -9989;
		public const int ERRWRONGSEQ	= -9988;			
		public const int ERRTIMEOUTACK	= -9987;

		// --------------------------------------------------------
		// COMM EVENT MESSAGES
		// --------------------------------------------------------
		// --> Start: SCEX Messages defines.
		// TXIdle
		public const short acTXING       = 0; // lpArg1  == address of TFDATA
		// Receiver Ident
		public const short acRXING       = 1; // lpArg1  == address of TFDATA
		// Ouch
		public const short acUSERBREAK   = 2; // lpArg1  == address of TFDATA      
		// Protocol State
		public const short acSYN         = 3; // lpArg1  == Index (for example YMODEM-G BATCH SYN)
		// XMODEM State
		public const short acRETRY       = 4; // lpArg1  == RetryCounter
		// Next Filename (YMODEM BATCH)
		public const short acFILENAME    = 5; // lpArg1  == Szenario
		// Receiving finished
		public const short acRXFIN       = 6; // lpArg1  == address of TFDATA
		// Transmitting finished
		public const short acTXFIN       = 7; // lpArg1  == address of TFDATA
		// Got filepackets (YMODEM-G)
		public const short acFILEDATA    = 8; // lpArg1  == DataAmount, lpArg2 == Szenario
		// Got filepackets (YMODEM-G)
		public const short acBUFFERSIZE  = 9; // lpArg1  == FileSize (-1 is infinite)
		// YMODEM-Queue Transmitting finished
		public const short acQUEUEFIN  = 10; // lpArg1  == NULL, lpArg2 == 0
		// --------------------------------------------------------

		// COMM CONNECT MESSAGES
		// -------------------------------------
		public const short acCONNECT_INFO		 = 32; // lpArg1 == ResultString
		/// <summary>
		/// The connect messages occupy 32 to 38, after a gap above the event messages 0 to 10.
		/// acUSER at 128 lies above both groups, so a handler can tell the three groups apart by
		/// range alone.
		/// </summary>
		public const short acCONNECT_OK		     = 33; // lpArg1 == Origin code
		public const short acCONNECT_FAILED 	 = 34; // lpArg1 == Origin code
		public const short acCONNECT_INIT		 = 35; // lpArg1 == Nothing
		public const short acCONNECT_DIALING	 = 36; // lpArg1 == Nothing
		public const short acCONNECT_CONNECTING  = 37; // lpArg1 == Nothing
		public const short acCONNECT_TAPI_RING	 = 38; // lpArg1 == Nothing
		// --------------------------------------------------------

		// COMM USER MESSAGES
		// -------------------------------------
		public const short acUSER	        	 = 128;
		// <-- End: SCEX Messages defines.

		// --------------------------------------------------------
		// -               FILE TRANSFER PROTOCOLS                -
		// --------------------------------------------------------
		// Intern Protocol Number
		public const short PROTOCOL_ASCII       = 0;
		public const short PROTOCOL_XMODEM      = 1;
		public const short PROTOCOL_XMODEMCRC   = 2;
		public const short PROTOCOL_XMODEM1K    = 3;
		/// <summary>
		/// Protocol numbers are selectors, not bits. PROTOCOL_XMODEM1K and PROTOCOL_YMODEM share
		/// the value 3, so a switch cannot use both as case labels, and code that receives 3 cannot
		/// tell which name was meant.
		/// </summary>
		public const short PROTOCOL_YMODEM      = 3;
		public const short PROTOCOL_YMODEMBATCH	= 4;
		public const short PROTOCOL_ZMODEM		= 5;
		public const short PROTOCOL_ZMODEM_SAFE = 6;
		public const short PROTOCOL_3964		= 7;
		public const short PROTOCOL_YMODEM_G	= 8;
		public const short PROTOCOL_KERMIT		= 9;

		// Start Extended modem modulations,
		public const short EXMODEM_START		= 10;
			/// <summary>
			/// The extended XMODEM variants occupy 10 to 16 inclusive, seven values bounded by
			/// EXMODEM_START and EXMODEM_END. The test p &gt;= EXMODEM_START &amp;&amp; p &lt;=
			/// EXMODEM_END identifies any of them; PROTOCOL_XMODEM_2K is 13 and falls inside. The
			/// numbers follow list order, not the size in the name: 64K is 11 while 8K is 12.
			/// </summary>
			public const short PROTOCOL_XMODEM_32K  = 10;		
			public const short PROTOCOL_XMODEM_64K  = 11;		
			public const short PROTOCOL_XMODEM_8K   = 12;		
			public const short PROTOCOL_XMODEM_2K   = 13;		
			public const short PROTOCOL_XMODEM_1K   = 14;		
			public const short PROTOCOL_XMODEM_05K  = 15;		
			public const short PROTOCOL_XMODEM_01K  = 16;		

			/// <summary>
			/// Each PROTOCOL_EXMODEM_ name has the same value as the PROTOCOL_XMODEM_ name with the
			/// same suffix, so either spelling selects the same variant.
			/// </summary>
			public const short PROTOCOL_EXMODEM_32K = 10;		
			public const short PROTOCOL_EXMODEM_64K = 11;		
			public const short PROTOCOL_EXMODEM_8K  = 12;		
			public const short PROTOCOL_EXMODEM_2K  = 13;		
			public const short PROTOCOL_EXMODEM_1K  = 14;		
			public const short PROTOCOL_EXMODEM_05K = 15;		
			public const short PROTOCOL_EXMODEM_01K = 16;
		// .. end 
		public const short EXMODEM_END			= 16;
		// --

		// May not be available
		public const short PROTOCOL_HEIDENHAIN  = 17;
		public const short PROTOCOL_BIN		    = 18;
		/// <summary>
		/// LAST_PROTOCOL_DEFINED equals PROTOCOL_BIN (18), so a bounds check that includes
		/// LAST_PROTOCOL_DEFINED covers every numbered protocol from 0 to 18. PROTOCOL_USER at 64
		/// lies outside that range.
		/// </summary>
		public const short LAST_PROTOCOL_DEFINED= 18;

	    // for ProtocolStatus
		public const short PROTOCOL_USER		= 64;


		// RS_Connect return codes
		// --------------------------------------------------------
		public const short CONNECT_CONNECTED		= 0;
		/// <summary>
		/// These codes are compared with ==, and CONNECT_CONNECTED is the only zero value.
		/// RS_Connect returns a byte, which widens to match these shorts in a comparison.
		/// </summary>
		public const short CONNECT_USERBREAK		= 1;
		public const short CONNECT_FAILED		    = 2;
		public const short CONNECT_THREAD_STARTED	= 3;
		public const short CONNECT_THREAD_FAILED	= 4;

		// ConnectState
		public const short CONNECT_STATE_IDLE		= 0;
		/// <summary>
		/// The ConnectState values run 0 to 4 in order from idle to connected. They are distinct
		/// values, not bits.
		/// </summary>
		public const short CONNECT_STATE_INIT		= 1;
		public const short CONNECT_STATE_DIAL		= 2;
		public const short CONNECT_STATE_CONNECTING	= 3;
		public const short CONNECT_STATE_CONNECTED	= 4;

        // --------------------------------------------------------
        public const int SEC0_01 = 10;
        /// <summary>
        /// The SEC constants are milliseconds: the digits after SEC give seconds, and the value is
        /// seconds times 1000. For example, SEC0_05 is 0.05 s = 50 and SEC_30 is 30000.
        /// </summary>
        public const int SEC0_05 = 50;
        public const int SEC0_1 = 100;
        public const int SEC0_2 = 200;
        public const int SEC0_3 = 300;
        public const int SEC0_4 = 400;
        public const int SEC0_5 = 500;
        public const int SEC_1 = 1000;
        public const int SEC_2 = 2000;
        public const int SEC_3 = 3000;
        public const int SEC_4 = 4000;
        public const int SEC_5 = 5000;
        public const int SEC_10 = 10000;
        public const int SEC_20 = 20000;
        public const int SEC_30 = 30000;
        public const int SEC_40 = 40000;
        public const int SEC_50 = 50000;
        public const int SEC_60 = 60000;

        // Setstate
        // --------------------------------------------------------
        public const byte flRS485			= 1;
		/// <summary>
		/// flRS485 and flPORT_INIT are separate bits, 1 and 2, so both can be ORed into one byte,
		/// giving 3.
		/// </summary>
		public const byte flPORT_INIT		= 2;
        /// <summary>
        /// Parity is given as an ASCII letter, but ComSetState, ComSetStateEx and
        /// ComSetDataStopParity take it as a byte, so cast it: (byte)PARITY_EVEN gives 0x45.
        /// </summary>
        public const char PARITY_NONE	= 'N';
        public const char PARITY_EVEN	= 'E';
        public const char PARITY_ODD	= 'O';
        public const char PARITY_MARK	= 'M';
        public const char PARITY_SPACE	= 'S';

        // Error return codes
        // --------------------------------------------------------
        public const int scOK             =  0;	// Normal termination
		/// <summary>
		/// scOK is 0 and the failures are small positive values, with a gap between 1 and 12.
		/// Compare them with ==.
		/// </summary>
		public const int scINVPORT        =  1; // Invalid port number
		public const int scINVBAUD        = 12; // Invalid baudrate
		public const int scINVFUNC        = 13; // Invalid system function selector
		public const int scINVSN          = 14; // Invalid serial number
			
		// Handshaking
		// --------------------------------------------------------
		public const byte SIGNAL_DTR      = 0x01;
		/// <summary>
		/// The output signal bits follow the 16550 modem control register: DTR is bit 0, RTS bit 1,
		/// OUT2 bit 3 and loopback bit 4. The combined names are plain ORs, for example
		/// SIGNAL_DTR_RTS_OUT2 = 0x01 | 0x02 | 0x08 = 0x0b.
		/// </summary>
		public const byte SIGNAL_RTS      = 0x02;
		public const byte SIGNAL_DTR_RTS  = 0x03;
		public const byte SIGNAL_OUT2     = 0x08;
		public const byte SIGNAL_DTR_OUT2 = 0x09;
		public const byte SIGNAL_RTS_OUT2 = 0x0a;
		public const byte SIGNAL_DTR_RTS_OUT2 = 0x0b;
		public const byte SIGNAL_LOOP	  = 0x10;

		/// <summary>
		/// SIGNAL_NONE has no bit set. Parameters named SignalState, as in ComSetDefaultConfig,
		/// ComResetEx and ComSetStateEx, take byte masks built from these bits.
		/// </summary>
		public const byte SIGNAL_NONE	  = 0x00;

		/// <summary>
		/// The flow-control bits reuse byte positions the output signals also use: SIGNAL_CTS is
		/// 0x10, like SIGNAL_LOOP. Only the parameter a value is passed to decides which meaning
		/// applies. SIGNAL_DSR_CTS_XON is 0x30 | 0x80 = 0xB0.
		/// </summary>
		public const byte SIGNAL_CTS	  = 0x10;
		public const byte SIGNAL_DSR	  = 0x20;
		public const byte SIGNAL_DSR_CTS  = 0x30;
		public const byte SIGNAL_XON	  = 0x80;
		public const byte SIGNAL_DSR_CTS_XON	= (SIGNAL_DSR_CTS | SIGNAL_XON);
			
		// line state
		// --------------------------------------------------------
		public const byte RX_READY			   = 0x01;
		/// <summary>
		/// The line state bits follow the 16550 line status register: data ready 0x01, overrun
		/// 0x02, parity 0x04, framing 0x08, break 0x10 and transmitter ready 0x20. Test them with
		/// &amp; on the byte from ComLineState or RS_LineState; for example, 0x0A means overrun and
		/// framing error together.
		/// </summary>
		public const byte OVERRUN_ERROR		   = 0x02;
		public const byte PARITY_ERROR		   = 0x04;
		public const byte FRAMING_ERROR		   = 0x08;
		public const byte BREAK_DETECT		   = 0x10;
		public const byte TX_READY			   = 0x20;

		/// <summary>
		/// The modem state bits follow the 16550 modem status register. The current levels of CTS,
		/// DSR, RI and DCD occupy the high nibble. Each DELTA_ bit in the low nibble is the
		/// matching level bit shifted right by 4, so CLEAR_TO_SEND 0x10 &gt;&gt; 4 gives DELTA_CTS
		/// 0x01. CLEAR_TO_SEND has the same value as BREAK_DETECT, so keep modem state and line
		/// state bytes apart.
		/// </summary>
		public const byte CLEAR_TO_SEND		   = 0x10;
		public const byte DATA_SET_READY	   = 0x20;
		public const byte RING_INDICATOR	   = 0x40;
		public const byte DATA_CARRIER_DETECT  = 0x80;

        public const byte DELTA_CTS			   = 0x01;
		public const byte DELTA_DSR			   = 0x02;
		public const byte DELTA_RI			   = 0x04;
		public const byte DELTA_DCD			   = 0x08;

		// for RS_Unsafe
		public const byte brkChain             = 0;
		/// <summary>
		/// brkChain, brkDiscard and brkNow are selectors 0 to 2, compared with ==, not tested as
		/// bits.
		/// </summary>
		public const byte brkDiscard           = 1;
		public const byte brkNow               = 2;

		// Default strings for RS_ModemInit
		public const string HAYES_INIT_STRING      = "ATE0L1M0Q0V1&C1&D2&S1S0=0\0"; // Standard init for HAYES modems
		/// <summary>
		/// Both init strings end with an explicit \0. Once encoded with Encoding.ASCII.GetBytes for
		/// the byte[] InitString of RSH_ModemInit, they already carry the terminator the native
		/// side needs, since that parameter has no length. The two strings differ only in the digit
		/// after &amp;D.
		/// </summary>
		public const string MODEM_SHARE_INIT_STRING= "ATE0L1M0Q0V1&C1&D0&S1S0=0\0"; // Standard init for ModemShare
		/// <summary>
		/// MAXMODEMRESULT and MAXCONNECTRESULT are both 80 bytes. RS_Connect and the byte[] forms
		/// of RS_ConnectEx pass no length with their result buffer, so a buffer shorter than this
		/// leaves native code no bound to stay within.
		/// </summary>
		public const byte MAXMODEMRESULT           = 80; // size for ModemResult return message
		public const byte MAXCONNECTRESULT         = 80; // size for ConnectResult return message

		// Communication Events
		// --------------------------------------------------------
		public const int EV_RXCHAR      = 0x00001;
		/// <summary>
		/// The event bits from 0x1 to 0x400 have the values of the Win32 EV_ communication events.
		/// They combine with | into the dwNewEventMask of ComGetSetEventMask or
		/// ComGetSetEventMaskEx. 0x200 has no name here.
		/// </summary>
		public const int EV_RXFLAG      = 0x00002;
		public const int EV_TXEMPTY     = 0x00004;
		public const int EV_CTS         = 0x00008;
		public const int EV_DSR         = 0x00010;
		public const int EV_RLSD        = 0x00020;
		public const int EV_BREAK       = 0x00040;
		public const int EV_ERR         = 0x00080;
		public const int EV_RING        = 0x00100;
		public const int EV_RX80FULL    = 0x00400;

		/// <summary>
		/// EV_RI and EV_DCD are aliases of EV_RING (0x100) and EV_RLSD (0x20), so a switch over
		/// single events can use only one name of each pair.
		/// </summary>
		public const int EV_RI          = 0x00100;
		public const int EV_DCD         = 0x00020;

		// extended events ...
		public const int EV_TXCACHE_EMPTY = (0x01000000);				
		/// <summary>
		/// The extended events use bits 24 to 27 and bit 31, clear of the Win32 bits below 0x800,
		/// so both kinds can share one mask. EV_3964 is bit 31 and needs unchecked, because
		/// 0x80000000 exceeds int.MaxValue and becomes int.MinValue.
		/// </summary>
		public const int EV_RXCOUNT     =   (0x02000000);
		public const int EV_CLOSE       =   (0x04000000); // only for WaitComm, in supercom
		public const int EV_3964        = unchecked((int)(0x80000000));
		public const int EV_TRIGGER     =   (0x08000000);

		/// <summary>
		/// ZEROEVENTMASK is 0xFFFFFFFF cast to int, which is -1 with every bit set. (mask &amp;
		/// EV_x) is nonzero for every event when mask holds this value, so recognise it with ==
		/// rather than by bit tests.
		/// </summary>
		public const int ZEROEVENTMASK  =unchecked((int) 0xFFFFFFFF); // Set Event Mask to Zero
		/// <summary>
		/// STDEVENTMASK 0x5FD splits into 0x400 | 0x100 | 0x80 | 0x40 | 0x20 | 0x10 | 0x08 | 0x04 |
		/// 0x01, which is every standard event above except EV_RXFLAG (0x02). RS485EVENTMASK 0x485
		/// keeps only EV_RX80FULL, EV_ERR, EV_TXEMPTY and EV_RXCHAR.
		/// </summary>
		public const int STDEVENTMASK   =   (0x000005FD); // Set Event Mask to standard settings
		public const int RS485EVENTMASK =   (0x00000485); // Set Event Mask to standard RS485 settings 

		/// <summary>
		/// PROTOCOL_STATUS_NULL and PROTOCOL_STATUS_GET are both 0xffff, but RS_ProtStatus takes
		/// wNewStatus as a short. A plain (short) cast of these constants does not compile, because
		/// 65535 is out of range. Use unchecked((short)PROTOCOL_STATUS_GET), which yields -1.
		/// </summary>
		public const int PROTOCOL_STATUS_NULL    = 0xffff; // to get status
		public const int PROTOCOL_STATUS_GET     = 0xffff; // to get status
		/// <summary>
		/// The remaining status values are single bits, 0x1, 0x2, 0x4 and 0x8, and can be ORed:
		/// STOP | DELAY is 0x9. All of them fit a short without unchecked.
		/// </summary>
		public const int PROTOCOL_STATUS_STOP    = 0x0001; // to stop the DELAY or VALUE
		public const int PROTOCOL_STATUS_RUNNING = 0x0002; // to return running task
		public const int PROTOCOL_STATUS_VALUE   = 0x0004; // to return an additional VALUE
		public const int PROTOCOL_STATUS_DELAY   = 0x0008; // to return an additional DELAY

		// Direction for ComBufClear and ComBufCount
		// ---------------------------------------------------------------
		public const byte DIR_INC = 0;
		/// <summary>
		/// DIR_INC (0) and DIR_OUT (1) select the buffer side. They are passed as the BufDir of
		/// ComBufCount, ComBufClear, ComBufSize, ComHWBufCount, ComHWBufSize, ComSpyCharEx,
		/// ComSwapChar, ComFilterFlush and RS_WaitLineClear.
		/// </summary>
		public const byte DIR_OUT = 1;

		// Functional Events (for ComSetEventProc / TSCOMMData)
		// ----------------------------------------------------
		public const int SCOM_ONCOMM    = 0x00000001;
		/// <summary>
		/// The functional event flags take one bit each, from 0x01 to 0x80, and can be ORed.
		/// SCOM_DOEVENTS at bit 28 sits well above them, so it can be added to any such
		/// combination.
		/// </summary>
		public const int SCOM_ONCONNECT = 0x00000002;
		public const int SCOM_ONFILE    = 0x00000004;
		public const int SCOM_ONRXCHARS = 0x00000008;
		public const int SCOM_ONTXCHARS = 0x00000010;
		public const int SCOM_ONMONITOR = 0x00000020;
		public const int SCOM_ONPLUG    = 0x00000040;
		public const int SCOM_ONTERMINAL= 0x00000080;
		public const int SCOM_DOEVENTS  = 0x10000000;

		// Thread Priority for RS_GetSetPriority
		public const byte PRIORITY_VERY_LOW  = 0;
		/// <summary>
		/// PRIORITY_MEDIUM and PRIORITY_NORMAL are both 2. The graded steps run 0 to 5, and
		/// PRIORITY_DEFAULT (15) lies outside them. ComGetSetPriority takes its byte by reference,
		/// so native code reads the caller's value and can write one back into the same variable.
		/// </summary>
		public const byte PRIORITY_LOW       = 1;
		public const byte PRIORITY_MEDIUM    = 2;
		public const byte PRIORITY_NORMAL    = 2;
		public const byte PRIORITY_HIGH      = 3;
		public const byte PRIORITY_VERY_HIGH = 4;     		
		public const byte PRIORITY_ULTRA_HIGH= 5;
		public const byte PRIORITY_DEFAULT   = 15;

		// RS_GetSetRS485
		public const byte RS485DISABLE = 0;
		/// <summary>
		/// RS485DISABLE, RS485ENABLE and RS485STATUS are action selectors 0 to 2, all typed byte
		/// like the Action parameter of ComRS485.
		/// </summary>
		public const byte RS485ENABLE  = 1;
		public const byte RS485STATUS  = 2;

		// Availability of ports
		public const short PORT_UNAVAILABLE      = 0;	// We don't have this Port
		/// <summary>
		/// The availability values are selectors, not bits. PORT_AVAILABLE (3) equals READY | BUSY
		/// numerically, so (x &amp; PORT_AVAILABLE_READY) would also match PORT_AVAILABLE; compare
		/// with == instead. ComPortPresent returns a short, the same type as these constants.
		/// </summary>
		public const short PORT_AVAILABLE_READY  = 1;	// Port ready
		public const short PORT_AVAILABLE_BUSY   = 2;	// Port busy, although no hardware access made
		public const short PORT_AVAILABLE        = 3;	// Port available...

		// THRESHOLD for EnableFIFO (16550 and above)
		public const byte THRESHOLD01	=	0x00; // 1 byte threshold id set
		/// <summary>
		/// The FIFO thresholds occupy bits 6 and 7 of the byte, the trigger-level field of the
		/// 16550 FIFO control register, giving four settings: 0x00, 0x40, 0x80 and 0xC0. One of
		/// them goes into the Threshold argument of ComEnableFIFO.
		/// </summary>
		public const byte THRESHOLD04	=	0x40; // 4 byte threshold id set
		public const byte THRESHOLD08	=	0x80; // 8 byte threshold id set
		public const byte THRESHOLD14	=	0xc0; // 14 byte threshold id set



		// Protocol defines. Only needed for advanced programming reasons.
		// -------------------

		// infoproc return codes if file transfer should be continued
		// -1:   User pressed the Abortbutton ( not a critical protocol error )
		// 0:	 break file transmission (critical protocol error)
		// 1:    continue file transmission
		// 2:    do ZMODEM recovery

		public const int infBREAK        = 0;
		/// <summary>
		/// Compare the infoproc return codes with ==. infBREAK is 0, so a callback that returns the
		/// default int value stops the transfer, while infCONTINUE (1) lets it go on.
		/// </summary>
		public const int infCONTINUE     = 1;
		public const int infZRECOVERY    = 2;
		public const int infCONTSESSION  = 3;
		public const int infCLOSEFILE    = 4;

		public const int SC_MAXPATH      = 512; // is here...

		public const int SC_SN_LEN       = 128;

		// ...........................................
		// TFDATA PROTOCOL DEPENDED OPTIONS
		// -------------------------------------

		// FLAG_ZMODEM_BITS
		// ------------------
		public const int FLAG_ZMODEM_BITS		= 0x000000ff; // Paket open	

		/// <summary>
		/// The TFDATA options word is split into disjoint fields: ZMODEM uses bits 0 to 7
		/// (FLAG_ZMODEM_BITS 0xFF), YMODEM bits 8 to 11 (0xF00), ASCII bits 12 to 23 (0xFFF000) and
		/// the data filter bits 24 to 31 (0xFF000000). The four masks OR to 0xFFFFFFFF without
		/// overlap, so flags for different protocols can share one int.
		/// </summary>
		public const int FLAG_ZMODEM_FDX		= 0x00000001; // Mutual Transfer, then starts ZMODEM sender, further options -> sPFlags
		public const int FLAG_ZMODEM_OVIO		= 0x00000002; // overwrite files with the same name and same size
		public const int FLAG_ZMODEM_RES1		= 0x00000004; // full protocol,  overwrite files independent of length
		public const int FLAG_ZMODEM_RES2		= 0x00000008; //                 overwrite files only if the files is newer
		public const int FLAG_ZMODEM_RES3		= 0x00000010; //                 switch the "receive" mode under control of the receiver (ZMODEM initiator)
		public const int FLAG_ZMODEM_CRC32		= 0x00000020; // send only if no other file exists in the target
		/// <summary>
		/// ZMODEM_PROTOCOL_FLAGS (0x3F) is the OR of the six bits from FDX (0x01) to CRC32 (0x20).
		/// The two bits 0x40 and 0x80 fall outside it but inside FLAG_ZMODEM_BITS.
		/// </summary>
		public const int ZMODEM_PROTOCOL_FLAGS	= 0x0000003F; // Paket open	

		public const int FLAG_ZMODEM_LNAI		= 0x00000040; // for internal use only
		public const int FLAG_ZMODEM_EXTDATA	= 0x00000080; // for internal use only

		// SelectedProtocol FileOptions (Low Word only!)
		public const int FO_ZM_ZF1_MASK        = 0x0000008f; // Mask for valid selected bits ...	        
		/// <summary>
		/// The FO_ options live in the low 16-bit word of the value passed to RS_GetSetFileOptions.
		/// FO_HONOR_DIR, FO_HONOR_OPTIONS, FO_ZM_RESUME and FO_ZM_SKIP_IF_ABSENT are bits 4 to 7
		/// and can be ORed.
		/// </summary>
		public	const int FO_HONOR_DIR         = 0x00000010; // YMODEM only ( V3.5 )
		public	const int FO_HONOR_OPTIONS     = 0x00000020; // YMODEM & ZMODEM
		public	const int FO_ZM_RESUME         = 0x00000040; // ZMODEM only
		public	const int FO_ZM_SKIP_IF_ABSENT = 0x00000080; // ZMODEM only

		// if FO_ZM_ZF1_MASK is set:
		public	const int FO_ZM_RX_NEWER_OR_LONGER = 0x01; // ZMODEM receiver: return(0) if dest file not exist
		/// <summary>
		/// The FO_ZM_RX_ values 1 to 8 are one numbered choice held in the low nibble, not separate
		/// bits. APPEND (3) equals NEWER_OR_LONGER | IF_CRC, so read the choice with (options &amp;
		/// 0x0F) and compare with ==. FO_ZM_ZF1_MASK (0x8F) takes that nibble together with bit 7.
		/// </summary>
		public	const int FO_ZM_RX_IF_CRC          = 0x02; // ZMODEM receiver: return(0) if dest file not exist
		public	const int FO_ZM_RX_APPEND          = 0x03;
		public	const int FO_ZM_RX_REPLACE         = 0x04;
		public	const int FO_ZM_RX_IF_DIFFERENT    = 0x05;
		public	const int FO_ZM_RX_IF_ABSENT       = 0x06;
		public	const int FO_ZM_RX_NEWER           = 0x07;
		public	const int FO_ZM_RX_CHANGE_NAME     = 0x08; // only Tx side

		// supercomm open datas: options
		public const int FO_ZM_TXNORZ = 0x00000100;

		// ...........................................
		// 3.........................................
		// FLAG_YMODEM_BITS
		// ------------------
		public const int FLAG_YMODEM_BITS		= 0x00000f00; // Paket open	
		/// <summary>
		/// FLAG_YMODEM_USE_G (0x100) has the same value as FO_ZM_TXNORZ above. Each has meaning
		/// only in its own option word, so neither can be recognised in the other.
		/// </summary>
		public const int FLAG_YMODEM_USE_G		= 0x00000100; // YMODEM only ( FILE_TRANSFER_EX )
		public const int FLAG_YMODEM_LNAI		= 0x00000200; // for internal use only

		/// <summary>
		/// FLAG_SET_SYN_TIMEOUT is bit 11, inside FLAG_YMODEM_BITS. Bit 0x400 in that field has no
		/// name here.
		/// </summary>
		public const int FLAG_SET_SYN_TIMEOUT	= 0x00000800; // for internal use only

		
		/// <summary>
		/// Both YMODEM buffer markers set bit 31 and carry a size in the low bits. Masking with
		/// 0x7FFFFFFF leaves 0x80 = 128 for the first and 0x400 = 1024 for the second. They need
		/// unchecked because bit 31 makes them negative as int.
		/// </summary>
		public const int YMODEM_RX_BUFFER_128_CHK	=  unchecked ((int)(0x80000080)); // for internal use only				
		public const int YMODEM_RX_BUFFER_1024_CHK	=  unchecked ((int)(0x80000400)); // for internal use only						

		// ...........................................

		// command for XMODEM
		public const short XMODEM_REQ_FILE_INFO = 0x1000;
		/// <summary>
		/// XMODEM_REQ_FILE and KERMIT_REQ_FILE share 0x3000, and XMODEM_REQ_FILE_INFO (0x1000) is a
		/// subset of those bits. (x &amp; XMODEM_REQ_FILE_INFO) is therefore also nonzero for a
		/// full file request, so compare these values with ==.
		/// </summary>
		public const short XMODEM_REQ_FILE      = 0x3000;

		// command for KERMIT
		public const short KERMIT_REQ_FILE      = 0x3000;

		// ...........................................


		// FLAG_ASCII_BITS
		// ------------------
		public const int FLAG_ASCII_BITS		=   0x00fff000; // Paket open	

		/// <summary>
		/// The ASCII flags are single bits from 12 to 23, each inside FLAG_ASCII_BITS, and are ORed
		/// together: STRIP_CR | ADD_CR_BEFORE_LF is 0x00021000.
		/// </summary>
		public	const int FLAG_ASCII_STRIP_CR				= 0x00001000;
		public	const int FLAG_ASCII_STRIP_LF				= 0x00002000;
		public	const int FLAG_ASCII_STRIP_EOF				= 0x00004000;
		public	const int FLAG_ASCII_STRIP_NULL				= 0x00008000;
		public	const int FLAG_ASCII_ADD_LF_AFTER_CR		= 0x00010000;
		public	const int FLAG_ASCII_ADD_CR_BEFORE_LF		= 0x00020000;
		public	const int FLAG_ASCII_RX_CONTINUE_ON_EOF		= 0x00040000;
		public	const int FLAG_ASCII_TX_STOP_ON_EOF			= 0x00080000;
		public	const int FLAG_ASCII_TIMEOUT				= 0x00100000;
		public	const int FLAG_ASCII_RES1					= 0x00200000;
		public	const int FLAG_ASCII_RES2					= 0x00400000;
		public	const int FLAG_ASCII_RES3					= 0x00800000;

		// ...........................................
		// FLAG_DATA_FILTER_BITS
		// ---------------------
		public const int FLAG_DATA_FILTER_BITS			= unchecked((int)0xff000000); // Paket open	
		/// <summary>
		/// The data filter flags use bits 24 to 31. RES3 is bit 31 and needs unchecked, since
		/// 0x80000000 exceeds int.MaxValue. With both TX_STRIP_NULL and TX_ADD_NULL set, the field
		/// reads 0x06000000.
		/// </summary>
		public	const int FLAG_DATA_FILTER_RX_STRIP_NULL= 0x01000000;
		public	const int FLAG_DATA_FILTER_TX_STRIP_NULL= 0x02000000;
		public	const int FLAG_DATA_FILTER_TX_ADD_NULL	= 0x04000000; // only with FLAG_DATA_FILTER_TX_STRIP_NULL
		public	const int FLAG_DATA_FILTER_TX_DOUBLE_FF	= 0x08000000;
		public	const int FLAG_DATA_FILTER_RX_STRIP_FF	= 0x10000000;
		public	const int FLAG_DATA_FILTER_RES1			= 0x20000000;
		public	const int FLAG_DATA_FILTER_RES2			= 0x40000000;
		public	const int FLAG_DATA_FILTER_RES3			= unchecked((int)0x80000000);
		
		// ...........................................


		public const int NULL_PREVIOUS					= 0x00000000;

		// Constants for RS_GET/SetTransferOptions						
		public const int DF_FILE                        = 0x00000000; 
		/// <summary>
		/// DF_FILE is 0, so it cannot be tested with &amp;. A value means DF_FILE when none of the
		/// other DF_ bits is set. The other constants are single bits that can be ORed.
		/// </summary>
		public const int DF_GLOBAL                      = 0x00000001;
		public const int DF_DISABLE                     = 0x00000002;
		public const int DF_PROT                        = 0x00000004;
		public const int DF_GETFILE                     = 0x00000010;
		public const int DF_GETGLOBAL                   = 0x00000020;
		public const int DF_GETACTIVE                   = 0x00000040;

        // Config for Ports
		// V 7 comtype defines .....................................
		// -------------------------------------
		public const byte INVALID_COMTYPE		=	0xFF;
		/// <summary>
		/// The COMTYPE values are selectors. RS232 and RS422 share 0, ISDN is an alias of CAPI
		/// (0x0A), and the three Winsock types are the consecutive values 0x14 to 0x16.
		/// INVALID_COMTYPE (0xFF) differs from every defined type.
		/// </summary>
		public const byte COMTYPE_RS232         =	0x00;   /* "old" COM1..4       */
		public const byte COMTYPE_RS422         =	0x00;   /* "old" COM1..4       */
		public const byte COMTYPE_RS485         =	0x01;   /* reserved for RS485  */
		public const byte COMTYPE_TAPI          =	0x02;   /* ISDN   via TAPI     */
		public const byte COMTYPE_CAPI          =	0x0A;   /* ISDN via CAPI       */
		public const byte COMTYPE_ISDN          = COMTYPE_CAPI;	/* jfd    */
		public const byte COMTYPE_WINSOCK       = 0x14; /* WINSOCK */          
		public const byte COMTYPE_WINSOCK_SERVER= 0x15; /* WINSOCK Server (not available)*/
		public const byte COMTYPE_WINSOCK_CLIENT= 0x16; /* WINSOCK Client */
			
			
		public const byte EXTENSIONSIZE			=	20;

		// ......................................... via ComGetSetConfigEx
        public const short PARAM_SET_COMTYPE	= 0x0100;
        /// <summary>
        /// PARAM_SET_COMTYPE and PARAM_GET_COMTYPE (0x0100 and 0x0200) have the same values as the
        /// SOCKET_PARAM_ and CAPI_PARAM_ comtype flags, so that bit sits in the same place in every
        /// flag family here. PARAM_EXT_STRUCT is 0x8000 cast unchecked to short, which is -32768,
        /// the top bit of the word.
        /// </summary>
        public const short PARAM_GET_COMTYPE	= 0x0200;
        public const short PARAM_EXT_STRUCT		= unchecked((short)0x8000); // For extended structures.

		// .........................................
		// SOCKET STUFF
		// -------------------------------------
		public const byte scINVIP         = 201;
		/// <summary>
		/// scINVIP (201) lies well above the other sc result codes 0 to 14, so it cannot collide
		/// with them. MAX_IP_LEN (64) exceeds the 45 characters of the longest textual IPv6
		/// address, leaving room for a terminator.
		/// </summary>
		public const byte MAX_IP_LEN      = 64; 

		// socket dependend connect structure flags
		public const short SOCKET_PARAM_SET_IP       = 0x0001;     // Set IP-Address
		/// <summary>
		/// The socket flags give each bit of a short one role: SET_IP 0x1, SET_PORT 0x2, GET_IP
		/// 0x4, GET_PORT 0x8 and so on up to EXTENDED at 0x8000, which needs unchecked. A single
		/// value can request several at once, for example SET_IP | SET_PORT = 0x0003.
		/// </summary>
		public const short SOCKET_PARAM_SET_PORT     = 0x0002;     // Set ANSI Portnumber
		public const short SOCKET_PARAM_GET_IP       = 0x0004;     // Get IP-Address 
		public const short SOCKET_PARAM_GET_PORT     = 0x0008;     // Get ANSI Portnumber

		public const short SOCKET_PARAM_SET_MAX_CON  = 0x0010;     // Max ServerLine Conncetions	
		public const short SOCKET_PARAM_GET_MAX_CON  = 0x0020;     // Max ServerLine Conncetions	
		public const short SOCKET_PARAM_IS_SERVER_LISTEN= 0x0040;  // Is server alive (listen thread running)	
		public const short SOCKET_PARAM_RES0080      = 0x0080;     // reserved	

		public const short SOCKET_PARAM_SET_COMTYPE  = 0x0100;     // Set Comtype SOCKET_SERVER or SOCKET_CLIENT (overrides ComType)	
		public const short SOCKET_PARAM_GET_COMTYPE  = 0x0200;     // Get Comtype SOCKET_SERVER or SOCKET_CLIENT	

		/// <summary>
		/// The reserved bits 0x0400 to 0x4000 fill the remaining positions, so every one of the 16
		/// bits of the short has a name.
		/// </summary>
		public const short SOCKET_PARAM_RES0400      = 0x0400;     // reserved	
		public const short SOCKET_PARAM_RES0800      = 0x0800;     // reserved	
		public const short SOCKET_PARAM_RES1000      = 0x1000;     // reserved	
		public const short SOCKET_PARAM_RES2000      = 0x2000;     // reserved	
		public const short SOCKET_PARAM_RES4000      = 0x4000;     // reserved	

		public const short SOCKET_PARAM_EXTENDED     = unchecked((short)0x8000);     // reserved	because of 32BIT features	


		// dwFlagsEx
		// -------------------------------------
		public const int SOCKET_PARAM_GET_CONNECT_TIME = (1);
		/// <summary>
		/// dwFlagsEx is a separate int with its own bits: 1, 2 and 4; then 16 and 32 for the IP
		/// options; then 512 to 2048 for IPv6, dual stack and no-delay. The values 8, 64, 128 and
		/// 256 are not assigned.
		/// </summary>
		public const int SOCKET_PARAM_GET_ALL_IP       = (2);	
		public const int SOCKET_PARAM_P2_STR_CONFIG    = (4);

		public const int SOCKET_PARAM_GET_IP_OPTIONS   = (16);
		public const int SOCKET_PARAM_SET_IP_OPTIONS   = (32);
		public const int SOCKET_PARAM_IP_OPTION_V6     = (512);
		public const int SOCKET_PARAM_IP_OPTION_DUALSTACK = (1024);
		public const int SOCKET_PARAM_IP_OPTION_NODELAY   = (2048);


		// Status bytes for Status/.GetCOMStatus Call (future support)
        public const byte SC_STATUS_IDLE            =0; // Connection inactive
        /// <summary>
        /// The generic states are 0, 1, 2 and 6. SC_STATUS_CONNECTED and SC_STATUS_CONNECTED_B3 are
        /// both 6, and the values 3 to 5 below fill the gap, so the whole set runs 0 to 6, with 255
        /// as SC_STATUS_INV.
        /// </summary>
        public const byte SC_STATUS_CONNECTING      =1; // Connection setting up
        public const byte SC_STATUS_DISCONNECTING   =2; // Connection closing down
        public const byte SC_STATUS_CONNECTED       =6; // Connection ready
        public const byte SC_STATUS_INV             =255;

        // constants for: REJECT REASONS
        public const byte SOCKET_RR_ACCEPT          =0; // Cause: 0x00, Normal call acceptance
        /// <summary>
        /// The SOCKET_RR codes use the same numbers as the CAPI_RR codes for accept (0), busy (3),
        /// unavailable (4), incompatible (7) and out of order (8), so a number means the same
        /// reason in either set.
        /// </summary>
        public const byte SOCKET_RR_BUSY            =3; // Cause: 0x81, User busy
        public const byte SOCKET_RR_UNAVAILABLE     =4; // Cause: 0x92, Incoming calls barred
        public const byte SOCKET_RR_INCOMPATIBLE    =7; // Cause: 0x88, Incompatible destination
        public const byte SOCKET_RR_OUT_OF_ORDER    =8; // Cause: 0xb9, Bearer capability not presently available
        
		
		// Params for RS_ConnectEx
		public const short CAPI_PARAM_EXT             = 0x00001;	// use extended configuration for L1 and L2
		/// <summary>
		/// The CAPI parameter flags are one bit each in a short. CIPVAL and CIPVALUE are both
		/// 0x0004 and name the same bit. CAPI_PARAM_EXTENDED (0x8000) needs unchecked because it
		/// sets the sign bit of the short.
		/// </summary>
		public const short CAPI_PARAM_CTRL            = 0x00002;	// use controller for the connection

		public const short CAPI_PARAM_CIPVAL          = 0x00004;	// use cipvalue for connection
		public const short CAPI_PARAM_CIPVALUE        = 0x00004;	// use cipvalue for connection

		public const short CAPI_PARAM_CIPMASK         = 0x00008;	// use cipmask for connection

		// params for incoming connections ...
		public const short CAPI_PARAM_INFOMASK        = 0x00010; // info mask for display messages
		public const short CAPI_PARAM_GETREASONS      = 0x00020; // get connect if our incoming filter fails callregister

		// Additional Infos
		public const short CAPI_PARAM_GET_EXT         = 0x00040;
		public const short CAPI_PARAM_GET_CTRL        = 0x00080;

		public const short CAPI_PARAM_SET_COMTYPE     = 0x00100; // Set Comtype TAPI or ISDN (overrides ComType)	
		public const short CAPI_PARAM_GET_COMTYPE     = 0x00200; // Get Comtype TAPI or ISDN	

		public const short CAPI_PARAM_GET_CIPVAL      = 0x00400;
		public const short CAPI_PARAM_GET_CIPMASK     = 0x00800; // getting Bearer_Capabilities
		
		public const short CAPI_PARAM_GETLLCDATA      = 0x01000; // getting Low Layer Compatibility
		public const short CAPI_PARAM_PUTLLCDATA      = 0x02000; // setting Low Layer Compatibility

		public const short CAPI_PARAM_RES4000         = 0x04000; // setting Low Layer Compatibility

		public const short CAPI_PARAM_EXTENDED        = unchecked((short)0x8000);
		
		// params for extended event mask	
		public const short EV_ISDN_INFO				= unchecked((short)0x8000); // Infos von der Phone-App ue den Call verfuegbar
													
													
		// Return codes for RS_ConnectState  .......	
		// Status bytes for Status/.GetCOMStatus Call			
		public const byte SC_STATUS_CONNECTED_L1    = 3; // 
		public const byte SC_STATUS_CONNECTING_B3   = 4; // Connection setting up
		public const byte SC_STATUS_DISCONNECTING_B3= 5; // Connection closing down
		public const byte SC_STATUS_CONNECTED_B3    = 6; // Connection ready


        // REJECT REASONS .......
		// rejectcause
		// !=0 rejectcall with REJECT REASON ( for opcodes 0x85,0xB5,0x89,0xB9) ....
		public const byte CAPI_RR_ACCEPT         = 0; // Cause 0x00, Normal call acceptance
		public const byte CAPI_RR_IGNORE         = 1;
		public const byte CAPI_RR_NORMAL         = 2; // Cause: 0x80, Normal call clearing
		public const byte CAPI_RR_BUSY           = 3; // Cause: 0x81, User busy
		public const byte CAPI_RR_UNAVAILABLE    = 4; // Cause: 0x92, Incoming calls barred
		public const byte CAPI_RR_FACILITY       = 5; // Cause: 0x9a, Non-existent CUG
		public const byte CAPI_RR_CHANNEL        = 6; // Cause: 0x82, Channel unacceptable
		public const byte CAPI_RR_INCOMPATIBLE   = 7; //Cause: 0x88, Incompatible destination
		public const byte CAPI_RR_OUT_OF_ORDER   = 8; // Cause: 0xb9, Bearer capability not presently available


		// info mask ( for indication opcodes 0x8 )
		// ..............................................
		public const short CAPI_INFOMASK_CAUSE        = 0x0001;
		public const short CAPI_INFOMASK_DATETIME     = 0x0002;
		public const short CAPI_INFOMASK_DISPLAY      = 0x0004;
		public const short CAPI_INFOMASK_UTU_INFO     = 0x0008;	

		public const short CAPI_INFOMASK_CHARGING     = 0x0040;

		/// <summary>
		/// The named info mask bits are 0x01, 0x02, 0x04, 0x08 and 0x40, whose OR is 0x4F.
		/// CAPI_INFOMASK_ALL (0x7F) also sets bits 4 and 5, which have no name here.
		/// </summary>
		public const short CAPI_INFOMASK_ALL          = 0x007f;	

	 
		// CIPMask (see EN 300 102-1, Section 4.5.5)
		public const int CAPI_CIPMASK_NONE               = 0;
		/// <summary>
		/// The CIP mask bits sit at fixed positions: ANY is bit 0, SPEECH 1, DIGITAL_DATA 2,
		/// DIGITAL_DATA2 3, 3_AUDIO 4, 7_AUDIO 5, PACKET_MODE 7, 56KBITS 8 and TELEPHONY 16.
		/// CAPI_CIPMASK_ALL (0x1FFF03FF) sets bits 0 to 9 and 16 to 28, which covers every one of
		/// them.
		/// </summary>
		public const int CAPI_CIPMASK_ANY                = (1 << 0);

		public const int CAPI_SPEECH                     = (1 << 1);
		public const int CAPI_CIPMASK_SPEECH             = CAPI_SPEECH;


		public const int CAPI_CIPMASK_DIGITAL_DATA       = (1 << 2);
		public const int CAPI_CIPMASK_DIGITAL_DATA2      = (1 << 3);

		public const int CAPI_CIPMASK_3_AUDIO            = (1 << 4);
		public const int CAPI_CIPMASK_7_AUDIO            = (1 << 5);
		public const int CAPI_CIPMASK_PACKET_MODE        = (1 << 7);
		public const int CAPI_CIPMASK_56KBITS            = (1 << 8);
		public const int CAPI_CIPMASK_TELEPHONY          = (1 << 16);
		public const int CAPI_CIPMASK_ALL                = 0x1FFF03FF;



		// TCAPIPARAMS, CIPValue (only for CAPI_CIPMASK_ANY) (see EN 300 102-1, Section 4.5.5)
		public const byte CAPI_CIPVAL_SPEECH             = 0x01;
		/// <summary>
		/// The CIPValue numbers are selectors, and each value n corresponds to mask bit 1 &lt;&lt;
		/// n. For example, CAPI_CIPVAL_DIGITAL_DATA 2 pairs with 1 &lt;&lt; 2, and
		/// CAPI_CIPVAL_TELEPHONY 0x10 = 16 pairs with CAPI_CIPMASK_TELEPHONY 1 &lt;&lt; 16.
		/// </summary>
		public const byte CAPI_CIPVAL_DIGITAL_DATA       = 0x02;
		public const byte CAPI_CIPVAL_DIGITAL_DATA2      = 0x03;
		public const byte CAPI_CIPVAL_3_AUDIO            = 0x04;
		public const byte CAPI_CIPVAL_7_AUDIO            = 0x05;
		public const byte CAPI_CIPVAL_PACKET_MODE        = 0x07;
		public const byte CAPI_CIPVAL_56KBITS			 = 0x08;
		public const byte CAPI_CIPVAL_TELEPHONY          = 0x10;


			
		// CIPExtValue for X.25(V110) (:= B1Protocol)
		public const byte B1_0_HDLC          = 0x00;
		/// <summary>
		/// B1, B2 and B3 are separate numbering schemes, one per protocol layer, and each starts at
		/// 0. B1_4_T30, B2_4_T30 and B3_4_T30 are all 4, so only the layer a value is assigned to
		/// tells them apart.
		/// </summary>
		public const byte B1_1_TRANSPARENT   = 0x01;
		public const byte B1_2_V110_SYNC     = 0x02;
		public const byte B1_3_V110_ASSYNC   = 0x03;
		public const byte B1_4_T30           = 0x04;
		public const byte B1_5_HDLC_INVERTED = 0x05;
		public const byte B1_6_HDLCR         = 0x06;

		// CIPExtValue for X.25(V120) (:= B2Protocol)
		public const byte B2_0_X75             = 0x00;
		public const byte B2_1_TRANSPARENT     = 0x01;
		public const byte B2_2_SDLC            = 0x02;
		public const byte B2_3_LAPD            = 0x03;
		public const byte B2_4_T30             = 0x04;
		public const byte B2_5_PPP             = 0x05;
		public const byte B2_6_TRANSPARENT_NO_CRC = 0x06;

		// CIPExtValue for X.25(V20) (:= B3Protocol)
		public const byte B3_0_TRANSPARENT  = 0x00;
		public const byte B3_1_T90NL        = 0x01;
		public const byte B3_2_ISO8208      = 0x02;
		public const byte B3_3_X25_DCE      = 0x03;
		public const byte B3_4_T30          = 0x04;


		// COMMAND/SUBCOMMAND defines
		// --------------------------------------------------------
		public const byte  CAPI_ALERT      = 0x01;
		/// <summary>
		/// In CAPI 2.0, a message is identified by a command byte plus a subcommand byte. These
		/// constants are the commands, and CAPI_REQUEST to CAPI_RESPONSE (0x80 to 0x83) are the
		/// subcommands. CAPI_FACILITY is also 0x80, but as a command, so its meaning depends on
		/// which byte it appears in.
		/// </summary>
		public const byte  CAPI_CONNECT    = 0x02;
		public const byte  CAPI_CONNECT_ACT= 0x03;
		public const byte  CAPI_DISCONNECT = 0x04;
		public const byte  CAPI_LISTEN     = 0x05;
		public const byte  CAPI_INFO       = 0x08;
		public const byte  CAPI_SELECT_B_PROTOCOL = 0x41;
		public const byte  CAPI_FACILITY   = 0x80;
		/// <summary>
		/// The B3 commands set bit 7, so each differs from its plain counterpart by 0x80:
		/// CAPI_CONNECT 0x02 and CAPI_CONNECT_B3 0x82, CAPI_DISCONNECT 0x04 and CAPI_DISCONNECT_B3
		/// 0x84.
		/// </summary>
		public const byte  CAPI_CONNECT_B3 = 0x82;
		public const byte  CAPI_CONNECT_B3_ACT = 0x83;
		public const byte  CAPI_DISCONNECT_B3  = 0x84;
		public const byte  CAPI_DATA_B3        = 0x86;
		public const byte  CAPI_CONNECT_B3_T90_ACT = 0x88;



			
		public const byte  CAPI_REQUEST    = 0x80;
		public const byte  CAPI_CONFIRM    = 0x81;
		public const byte  CAPI_INDICATION = 0x82;
		public const byte  CAPI_RESPONSE   = 0x83;

		// internal return codes for CAPI internal macro no_optimize(LRESULT) ...
		// -------------------------------------

		// CAPI_OK - responses
		public const short CAPI_OK        = 0x0000;
		/// <summary>
		/// CAPI_OK to CAPI_OK_3 all lie below 0x1000, and every other code here is 0x1001 or
		/// higher, so the two groups split at 0x1000. Within each group, compare codes with ==.
		/// </summary>
		public const short CAPI_OK_1      = 0x0001;
		public const short CAPI_OK_2      = 0x0002;
		public const short CAPI_OK_3      = 0x0003;
		// CAPI_PROFILE_NOT_LOADED - responses
		public const short CAPI_TOO_MANY   = 0x1001;
		// CAPI_BUFFER_EXECEEDED - responses
		public const short CAPI_BUFFER_FULL   = 0x1103;
		public const short CAPI_QUEUE_OVERFLOW= 0x1105;
		// CAPI_PROCESSSTATE - responses
		public const short CAPI_BUSY       = 0x1107;
		// other application dependend errorcodes ..
		public const short CAPI_BUSY_STATE = 0x2001;





		// RESET
		// --------------------------------------------------------
		public const int SCOMM_STD_RTHRESHOLD     =  (-1);
		/// <summary>
		/// The receive threshold values are negative, -1 to -3, so they stay distinct from any byte
		/// count of zero or more.
		/// </summary>
		public const int SCOMM_STRICT_RTHRESHOLD  =  (-2);
		public const int SCOMM_DEFAULT_RTHRESHOLD =  (-3);

		// Functions for ComPortPresent
		// --------------------------------------------------------
		public const int LEN_COMNAME			=	64;	// dest len for com names ....
		/// <summary>
		/// INVALID_PORT_ID is -1, outside the zero-based port numbering. Any identifier that
		/// reaches a byte-typed Com parameter must be checked against it first.
		/// </summary>
		public const int INVALID_PORT_ID        =  -1;

		public const int PORT_GET_NAMES_ONLY    =   0x00000001;
		public const int PORT_GET_TYPE_NAME     =   0x00000002;
		public const int PORT_USE_ALT_SEARCH_2  =   0x10000000;

		// 32bit extensions
		public const int INVALID_CAPI_CONTROLLER_ID        =      (0);
		public const int PORT_GET_CAPI_CONTROLLER_COUNT    =	  (0x00000010);
		public const int PORT_GET_CAPI_BCHANNEL_COUNT      =	  (0x00000020);
		public const int PORT_GET_CAPI_BCHANNEL_BUSY       =	  (0x00000040);

		/// <summary>
		/// STD_GET_PORT_MASK ORs NAMES_ONLY, TYPE_NAME and ALT_SEARCH_2 into 0x10000003. The CAPI
		/// query bits 0x10 to 0x40 are not part of it and must be added separately.
		/// </summary>
		public const int STD_GET_PORT_MASK = (PORT_GET_NAMES_ONLY | PORT_USE_ALT_SEARCH_2 | PORT_GET_TYPE_NAME);

		// AutoRestore for ComClose
		// --------------------------------------------------------
		public const int	AR_DEFAULT        = 0x00000000;
		/// <summary>
		/// The AutoRestore flags give one bit to each DTR and RTS action, and AR_DEFAULT (0) sets
		/// none. ENABLE_DTR | DISABLE_DTR (0x5) names both opposing actions at once.
		/// </summary>
		public const int	AR_ENABLE_DTR	  = 0x00000001;
		public const int	AR_ENABLE_RTS	  = 0x00000002;
		public const int	AR_DISABLE_DTR	  = 0x00000004;
		public const int	AR_DISABLE_RTS	  = 0x00000008;

		// RS_GetSetNetworkGuardStatus - SetPollTimer Mask
		public	const int SNG_STATUS                       = 0x00000001;
		/// <summary>
		/// SNG_STATUS, SNG_SETPOLLTIMER and SNG_SETEVENT are bits that can be ORed into one
		/// function code for RS_GuardNetworkStatus, for example STATUS | SETPOLLTIMER = 3.
		/// </summary>
		public	const int SNG_SETPOLLTIMER                 = 0x00000002;
		public	const int SNG_SETEVENT                     = 0x00000004;

		// RS_GetSetNetworkGuardStatus - State
		public	const int SNG_STATUS_ERROR                 = -1;
		/// <summary>
		/// SNG_STATUS_ERROR is -1, which has every bit set, so (state &amp; SNG_STATUS_RUNNING) is
		/// also nonzero for it. Check state == SNG_STATUS_ERROR before testing the RUNNING bit
		/// (0x01) or the FAILURE bits (0x10 to 0x80).
		/// </summary>
		public	const int SNG_STATUS_RUNNING               = 0x00000001;
		public	const int SNG_STATUS_FAILURE_CABLE         = 0x00000010;
		public	const int SNG_STATUS_FAILURE_ETHERNET      = 0x00000020;
		public	const int SNG_STATUS_FAILURE_ADDRESS       = 0x00000040;
		public	const int SNG_STATUS_FAILURE_ROUTING       = 0x00000080;

		/// <summary>
		/// The port states are values, not bits. SCOMM_NETWORK_STATE_PLUGGED (0x0B) contains the
		/// bits of both PLUGGED (0x01) and UNPLUGGED (0x02), so bit tests would misread it; compare
		/// with ==.
		/// </summary>
		public	const int SCOMM_PORT_STATE_NOTHING         = 0x00000000;
		public	const int SCOMM_PORT_STATE_PLUGGED         = 0x00000001;
		public	const int SCOMM_PORT_STATE_UNPLUGGED       = 0x00000002;
		public	const int SCOMM_NETWORK_STATE_PLUGGED      = 0x0000000B;
		public	const int SCOMM_NETWORK_STATE_UNPLUGGED    = 0x0000000C;

		// RS_ReportPlug Parameter
		// --------------------------------------------------------
		public const int REP_PLUG_OFF       = 0;
		/// <summary>
		/// REP_PLUG_OFF, REP_PLUG_ON and REP_PLUG_STATUS are the function codes 0 to 2 passed as
		/// dwFunctionCode to RS_ReportPlug.
		/// </summary>
		public const int REP_PLUG_ON        = 1;
		public const int REP_PLUG_STATUS    = 2;


		// ComShareableHandle ...
		public const int SH_HANDLE_ALLOC    = 0;
		public const int SH_HANDLE_ALLOC2   = 1;
		public const int SH_HANDLE_FREE     = 2;

		// RS_MonitorData
		// --------------
		public const int SCMON_FUNC_STOP    = 0;
		/// <summary>
		/// The monitor function codes skip 2, running 0, 1, 3, 4, 5 and 6. They go to
		/// RS_MonitorData, which is loaded from SCMON.DLL rather than sDLLName.
		/// </summary>
		public const int SCMON_FUNC_START   = 1;
		public const int SCMON_FUNC_GETDATA = 3;
		public const int SCMON_FUNC_GETCOUNT= 4;
		public const int SCMON_FUNC_CLEARBUFFER= 5;
		public const int SCMON_FUNC_SETBUFFERSIZE= 6;
	


		// MonitorData DisplayMode
		public const int SCMON_DISP_HEX         = 0;
		public const int SCMON_DISP_DEC         = 1;
		public const int SCMON_DISP_ASCII       = 2;
		public const int SCMON_DISP_MIXED       = 3;

		// Trigger - Constants for RSWaitString
		public const int WSCF_SMART              = 0x0000; // special selection
		/// <summary>
		/// WSCF_SMART is 0, so it stands for the absence of the other mode bits and cannot be
		/// tested with &amp;. BINARY and IGNORECASE are bits 0 and 1.
		/// </summary>
		public const int WSCF_BINARY             = 0x0001;
		public const int WSCF_IGNORECASE         = 0x0002; // not for None-String-Modes


		// Trigger - Constants for RS_Trigger
		public const int WSCF_IGNORE_MULTISTRING = 0x00000004; // utilite function only
		/// <summary>
		/// The trigger options sit in bits 2 and 3. The actions ADD, DEL, CLEAR and GET sit in bits
		/// 16 to 19, and OPT_AMOUNT in bit 24.
		/// </summary>
		public const int WSCF_IGNORE_WILDCARD    = 0x00000008;
		public const int WSCF_TRIGGER_ADD        = 0x00010000; // add trigger
		public const int WSCF_TRIGGER_DEL        = 0x00020000; // delete trigger (not supported for zmode)
		public const int WSCF_TRIGGER_CLEAR      = 0x00040000; // clear all triggers
		public const int WSCF_TRIGGER_GET        = 0x00080000; // get specified trigger	
		public const int WSCF_TRIGGER_OPT_AMOUNT = 0x01000000; // make the datacollector to stop recieving after n-Octetts

		public const int WSCF_ALERTING		     = unchecked((int)0x80000000); // 	RS_DataCollectorEx	

		/// <summary>
		/// WSCF_TRIGGER_FUNC (0x8FFF0000) covers bits 16 to 27 plus bit 31. It therefore includes
		/// every trigger action bit, OPT_AMOUNT and WSCF_ALERTING, while excluding the low option
		/// bits, so (flags &amp; WSCF_TRIGGER_FUNC) isolates the function part.
		/// </summary>
		public const int WSCF_TRIGGER_FUNC       = unchecked((int)0x8FFF0000);// 	RS_Trigger


		// options for RS_GetDataPacketEx
		public const int DP_OPTION_IGNORE_NODATA_TIMEOUT  = 0x0001; // return DATA Timeout - nevermind

		/// <summary>
		/// INV_TAPI_DEVICE is -1, outside any non-negative device index such as the dwDeviceIndex
		/// of RS_TAPIGetDeviceName.
		/// </summary>
		public const int INV_TAPI_DEVICE		= (-1);
		
		// RS_TAPIGetDeviceName
		public const int ERR_OL_WRONGPARAMETER  = (-1);
		/// <summary>
		/// The ERR_OL codes form one run from -1 to -7 without repeats across both groups, so each
		/// value names a single condition.
		/// </summary>
		public const int ERR_OL_NOPORTFOUND     = (-2);
		// RS_OpenLink
		public const int ERR_OL_ERR_NOTCONNECTED = (-3);
		public const int ERR_OL_ERR_CONNECTED    = (-4);
		public const int ERR_OL_ERR_COMTYPE      = (-5);
		public const int ERR_OL_ERR_INIT         = (-6);
		public const int ERR_OL_ERR_INVSN        = (-7);

		// settings tags for ComGetSetConfig 
		// ---------------------------------

		// Serial IDs 
		// ----------
		public     const string SET_COMMID           = "CommID";
		public     const string SET_SERIAL           = "Serial";
		public     const string SET_HCOM             = "HCOM";  // hCom

		// COMTYPEs
        // --------
		public const string SET_COMTYPE              = "ComType";
		/* varvalue for set/get */
		public const string STR_VAL_COMTYPE_RS232	 = "RS232";
		/// <summary>
		/// "RS232" and "RS422" are distinct strings, although COMTYPE_RS232 and COMTYPE_RS422 share
		/// the number 0. A setting given as text keeps a distinction that the numeric form loses.
		/// </summary>
		public const string STR_VAL_COMTYPE_RS422	 = "RS422";
		public const string STR_VAL_COMTYPE_RS485	 = "RS485";
		public const string STR_VAL_COMTYPE_TAPI	 = "TAPI";
		public const string STR_VAL_COMTYPE_ISDN     = "ISDN";
		public const string STR_VAL_COMTYPE_CLIENT	 = "TCPIP-CLIENT";

		// Communication
		// --------------------
		public const string SET_BAUDRATE             = "BaudRate";
		public const string SET_DATABITS             = "DataBits";
		public const string SET_STOPBITS             = "StopBits";
		public const string SET_PARITY               = "Parity";
		public const string SET_HANDSHAKING          = "Handshaking";
		/* varvalue for set/get */
		public const string STR_VAL_HANDSHACKING_NONE= "NONE";			
		public const string STR_VAL_HANDSHACKING_CTS = "CTS";
		public const string STR_VAL_HANDSHACKING_DSR = "DSR";
		public const string STR_VAL_HANDSHACKING_XON = "XON";
		public const string SET_DTRSTATE             = "DTR";
		public const string SET_RTSSTATE             = "RTS";

		// Connection
		// ----------
		public const string SET_CONNECTTIMEOUT       = "ConnectTimeout";
		public const string SET_CONNECTADDRESS       = "ConnectAddress";
		public const string SET_MODEMINITSTRING      = "ModemInitString";
		// TAPI
		public const string SET_TAPIID               = "TAPIDeviceId";
		// SOCKET
		public const string SET_IP                   = "IP";
		/// <summary>
		/// SET_IP and SET_IP_ADDR are both "IP", and SET_PORT and SET_PORT_ADDR are both "Port", so
		/// either name of a pair produces the same settings tag.
		/// </summary>
		public const string SET_PORT                 = "Port";
		public const string SET_IP_ADDR              = "IP";
		public const string SET_PORT_ADDR            = "Port";
		public const string SET_FAMILY               = "Family";
		public const string SET_DUALSTACK            = "DualStack";
		public const string SET_OWNEXTENSION         = "OwnExtension";
		//CAPI
		public const string SET_CONTROLLER           = "Controller";
		public const string SET_CIPVALUE             = "CIPValue";
		public const string SET_CIPMASK              = "CIPMask";

		// Protocol
		// --------------------
		public const string SET_TRACE                = "TRACE";

		// Datacollector and DataProcessor
		// --------------------------------
		public const string SET_CFGSTRBUFSIZE        = "STRBUFSIZE";
		public const string GET_ALLIP_FLAGS          = "GETALLIPFLAGS";
		// flags for GET_ALLIP_FLAGS
		public const int FALLIP_GET_UNICAST          = 0x01;
		public const int FALLIP_GET_MULTICAST        = 0x02;
		public const int FALLIP_GET_ANYCAST          = 0x04;
		public const int FALLIP_GET_IPV4             = 0x10;
		public const int FALLIP_GET_IPV6             = 0x20;
		public const int FALLIP_GET_GATEWAYS         = 0x0100;
		public const int FALLIP_GET_MAC              = 0x0200;
		public const int MAX_MAC_LEN                 = (32);
		/// <summary>
		/// FALLIP_GET_STD is UNICAST | IPV4 = 0x01 | 0x10 = 0x11. The address kinds (0x01 to 0x04),
		/// families (0x10, 0x20) and extras (0x100, 0x200) are separate bit groups, freely
		/// combined.
		/// </summary>
		public const int FALLIP_GET_STD              = (FALLIP_GET_UNICAST | FALLIP_GET_IPV4);
 
		// RS_GetSetInUse
		// --------------
		public const int INUSE_COMRESET                  = 0x00000001; // for internal use (jobs)
		/// <summary>
		/// The INUSE flags are single bits managed by ComGetSetInUseBits, whose dwAction is one of
		/// the INUSE_BIT_ selectors. The four custom bits occupy bits 16 to 19, clear of the low
		/// bits 0 to 5.
		/// </summary>
		public const int INUSE_HANGUP                    = 0x00000002; // for internal use (jobs)
		public const int INUSE_FILE_TRANSFER             = 0x00000004; // for RS_TXFile and RS_RXFile
		public const int INUSE_WAITDATAPACKET            = 0x00000008; // for RS_WaitString, RS_GetDataPacket, RS_DataCollector ....
		public const int INUSE_FILE_TRANSFER_QUEUE       = 0x00000010; // for RS_*FIlE* - queue
		public const int INUSE_DPCOLLECT                 = 0x00000020; // for RS_DataCollector

		public const int INUSE_CUSTOM_BIT_1              = 0x00010000; // custom 1
		public const int INUSE_CUSTOM_BIT_2              = 0x00020000; // custom 2
		public const int INUSE_CUSTOM_BIT_3              = 0x00040000; // custom 3
		public const int INUSE_CUSTOM_BIT_4              = 0x00080000; // custom 4

		// 
		public const int INUSE_BIT_GET                   = 0x00;
		/// <summary>
		/// INUSE_BIT_GET (0), INUSE_BIT_SET (1) and INUSE_BIT_CLEAR (2) are action selectors
		/// compared with ==, not bits to be combined.
		/// </summary>
		public const int INUSE_BIT_SET                   = 0x01;
		public const int INUSE_BIT_CLEAR                 = 0x02;

		// RS_GetSetInUse
		// --------------
		public const int JOB_IN_COMRESET                 = 0x00000001;
		/// <summary>
		/// The JOB_IN values match the INUSE bits where they overlap: COMRESET 0x1, HANGUP 0x2,
		/// FILE_TRANSFER 0x4, WAITDATAPACKET 0x8 and DPCOLLECT 0x20. They add dialling at 0x200 and
		/// 0x400 and a non-blocking transfer at 0x800, so the shared bits read the same in both
		/// sets.
		/// </summary>
		public const int JOB_IN_HANGUP                   = 0x00000002;
		public const int JOB_IN_WAITDATAPACKET           = 0x00000008;
		public const int JOB_IN_DPCOLLECT                = 0x00000020;
		public const int JOB_IN_DIALING					 = 0x00000200;
		public const int JOB_IN_DIALING_NONBLOCKING		 = 0x00000400;

		// file transfer
		public const int JOB_IN_FILE_TRANSFER            = 0x00000004;
		public const int JOB_IN_FILE_TRANSFER_NONBLOCKING= 0x00000800;

		// RS_GetSet_TFQ
		public const short FLAG_QUEUE_ADD                = 0x0001;
		/// <summary>
		/// The queue flags are bits 0x1 to 0x200 in a short and can be ORed.
		/// </summary>
		public const short FLAG_QUEUE_GET                = 0x0002;
		public const short FLAG_QUEUE_DEL                = 0x0004;
		public const short FLAG_QUEUE_CLEAR              = 0x0008;
		public const short FLAG_QUEUE_STOP               = 0x0010;
		public const short FLAG_QUEUE_PAUSE              = 0x0020;
		public const short FLAG_QUEUE_GO                 = 0x0040;
		public const short FLAG_QUEUE_GET_FILESIZE       = 0x0080;
		public const short FLAG_QUEUE_GET_FILECOUNT      = 0x0100;

		public const short FLAG_QUEUE_STATUS    = 0x0200; // error display for 'end of queue' etc.
		/// <summary>
		/// TFQ_ERROR is the short -1. RS_GetSetTFQ returns an int, and comparing that int with
		/// TFQ_ERROR widens the short to -1, so the test works.
		/// </summary>
		public const short TFQ_ERROR            = -1;

		// FUNC consts for Protocol level and TFQ
		public const int FUNC_RX_FILE = (0);
		/// <summary>
		/// FUNC_RX_FILE is 0 and FUNC_TX_FILE is 1. CURRENT_TFQ_FILE and FUNC_XMO_DOCRC are also 1,
		/// so these names agree only in value and each keeps its own context.
		/// </summary>
		public const int FUNC_TX_FILE = (1);
		public const int CURRENT_TFQ_FILE = (1);		

		public const int FUNC_XMO_DOCRC = (1);

		// Terminal XY Read
		public const byte scanESC               = 1;
		public const byte scanESC2              = 2;
		public const byte scanDATA              = 3;

		// reserved ...
		public const byte ANSISTRING               = 20;
		public const byte VT52STRING               = 20;
		public const byte TTYSTRING                = 20;




		// -----------------------------------------------------------------------------

        //----------------------
        // Import-Functions
        //----------------------

        // Port-Settings
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)] 
		public static extern int ComFilterInit(int Com, int dwNewFlags, int dwAction);

		/// <summary>
		/// Every import uses ExactSpelling = true, so the runtime binds to the name exactly as
		/// written, or as EntryPoint gives it, without trying A or W suffixes. Every import also
		/// uses StdCall, which on 32-bit x86 has the callee pop the arguments and must match the
		/// native export. ComFilterFlush takes DIR_INC or DIR_OUT.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComFilterFlush(int Com,byte BufDir);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComFilterRX(int Com,byte RCh);

		/// <summary>
		/// ComFilterTX passes lpBuffer with no length. A byte[] is blittable, so the marshaler pins
		/// it and hands native code a pointer to its first element, valid only for the duration of
		/// the call.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern short ComFilterTX(int Com,byte[] lpBuffer);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComGetSysTime();

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComGetElapsedTime( int Start);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern short ComGetVersion();

		/// <summary>
		/// ComPortPresent returns a short, the same type as PORT_UNAVAILABLE through
		/// PORT_AVAILABLE, which are compared with ==.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern short ComPortPresent(int Com);

       /// <summary>
       /// The four ComPortPresentEx overloads bind to one export. They differ only in how the name
       /// buffer and the extended data are passed: byte[] and ref struct point at managed storage,
       /// while IntPtr lets the caller pass IntPtr.Zero for either.
       /// </summary>
       [DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int ComPortPresentEx(int dwPortIdx,
                                                  int dwComType,
                                                  byte[] lpszCOMName,
                                                  ref TCOMPRESENTDATAEX pExtData);
        [DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int ComPortPresentEx(int dwPortIdx,
                                                  int dwComType,
                                                  IntPtr lpszCOMName,
                                                  ref TCOMPRESENTDATAEX pExtData);
        [DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int ComPortPresentEx(int dwPortIdx,
                                                  int dwComType,
                                                  byte[] lpszCOMName,
                                                  IntPtr pExtData);
        [DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int ComPortPresentEx(int dwPortIdx,
                                                  int dwComType,
                                                  IntPtr lpszCOMName,
                                                  IntPtr pExtData);

		/// <summary>
		/// ComSetDefaultConfig takes a SignalState byte built from the SIGNAL_ output bits.
		/// ComSetDefaultConfigEx passes every setting by reference, so native code reads the
		/// caller's values and can write its own back into the same variables.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComSetDefaultConfig(int Com, byte SignalState);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComSetDefaultConfigEx(int Com,ref int lpBaud, ref byte lpDataBits,ref byte lpStopBits,ref byte lpParity,ref byte lpFlow);

		/// <summary>
		/// ComLicense and ComSetCOMName take text as a byte[] with no length, so the array must end
		/// in a 0 byte. Encoding.ASCII.GetBytes does not add one; append it yourself or include
		/// "\0" in the string.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComLicense(byte[] lpszCOMName);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComSetCOMName(byte[] pszNewCOMName);

		/// <summary>
		/// The ComGetSetConfig overloads share one export. C# overload resolution picks the one
		/// whose structure type matches the argument. A ref struct is marshaled by reference, so
		/// native changes are visible after the call. The IntPtr form accepts any pointer,
		/// including IntPtr.Zero.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComGetSetConfig(int Com, IntPtr pConfig);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComGetSetConfig(int Com,ref TRS232PARAM Config);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComGetSetConfig(int Com,ref TSOCKETPARAMS Config);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComGetSetConfig(int Com,ref TCAPIPARAMS Config);

		/// <summary>
		/// ComGetSetConfigEx mirrors ComGetSetConfig, but returns an int instead of a byte and adds
		/// lpParam2. The TSOCKETPARAMS form with byte[] lpParam2 lets a byte buffer be passed there
		/// in place of a pointer.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComGetSetConfigEx(int Com, IntPtr Config, IntPtr lpParam2);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComGetSetConfigEx(int Com,ref TRS232PARAM Config, IntPtr lpParam2);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComGetSetConfigEx(int Com,ref TSOCKETPARAMS Config, IntPtr lpParam2);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComGetSetConfigEx(int Com,ref TCAPIPARAMS Config, IntPtr lpParam2);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComGetSetConfigEx(int Com,ref TSOCKETPARAMS Config, byte[] lpParam2);

		/// <summary>
		/// The three ComGetInfo overloads share one export and differ only in the structure type
		/// passed by reference; each returns a byte.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComGetInfo(int Com,ref TRS232INFO pRS232Info);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComGetInfo(int Com,ref TCAPIINFO pCAPIInfo);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComGetInfo(int Com,ref TSOCKETINFO pSocketInfo);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComRS485(int Com,byte Action);

		/// <summary>
		/// ComSetRIGuard and ComSetRIQuard both reach the native export named ComSetRIQuard, the
		/// first through EntryPoint and the second by its own name. Either managed name calls the
		/// same function.
		/// </summary>
		[DllImport(sDLLName, EntryPoint = "ComSetRIQuard", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComSetRIGuard(int Com,int bState);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComSetRIQuard(int Com,int bState);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComValid(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComInit(int Com);

		/// <summary>
		/// ComInithCom takes a native handle, and ComGethCom returns one. Typing the handle as
		/// IntPtr keeps it pointer-sized in both 32-bit and 64-bit processes.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComInithCom(int Com,IntPtr hCom);

		/// <summary>
		/// ComSetState takes parity as a byte, so the PARITY_ chars need a cast. ComGetState
		/// returns all five settings through ref parameters, each of which must be a variable.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComSetState(int Com,int NewBaud,byte NewDataBits,byte NewStopBits,byte NewParity,byte NewFlow);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComGetState(int Com,ref int NewBaud, ref byte NewDataBits, ref byte NewStopBits, ref byte NewParity, ref byte NewFlow);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComResetEx(int Com,byte SignalState);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComSetStateEx(int Com,int NewBaud,byte NewDataBits,byte NewStopBits,byte NewParity,byte NewFlow,byte SignalState);

		/// <summary>
		/// ComSetDataStopParity and ComGetDataStopParity return an int and also carry parity as a
		/// byte, so the same cast of the PARITY_ letter applies.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComSetDataStopParity(int Com,byte DataBits,byte StopBits,byte cParity);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComGetDataStopParity(int Com,ref byte DataBits, ref byte StopBits, ref byte cParity);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComSetFlow(int Com,byte NewFlow);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern short ComResult(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern IntPtr ComGethCom(int Com);

		/// <summary>
		/// ComSpyChar writes the character into its ref byte, while its byte return value is the
		/// call's result. ComUngetChar takes its byte by value.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComSpyChar(int Com,ref byte RCh);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComUngetChar(int Com,byte SCh);

		/// <summary>
		/// ComSpyCharEx and ComSwapChar address the int position SpyPos inside the buffer chosen by
		/// BufDir, DIR_INC or DIR_OUT.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComSpyCharEx(int Com,ref byte RCh,byte BufDir,int SpyPos);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComSwapChar(int Com,byte BufDir,int SpyPos,byte NewCh);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComReset(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComFIFOEnabled(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComDisableFIFO(int Com);

		/// <summary>
		/// ComEnableFIFO takes one of the THRESHOLD bytes, while ComFIFOEnabled and ComDisableFIFO
		/// take only the port.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComEnableFIFO(int Com,byte Threshold);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComRead(int Com,ref byte RCh);

		/// <summary>
		/// ComWrite and ComKickOut each have a char and a byte overload on one export. A character
		/// literal selects the char form, which goes through character marshaling, while a byte
		/// argument is passed unchanged; bytes avoid code-page conversion for values above 127.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComWrite(int Com,char SCh);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComWrite(int Com,byte SCh);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComKickOut(int Com,char SCh);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComKickOut(int Com,byte SCh);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComKickOutXOFF(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComKickOutXON(int Com);

		/// <summary>
		/// ComBufCount and ComBufSize, like the HW variants, take BufDir and return an int.
		/// ComSetBufSize sets both sides in one call, with separate receive and transmit sizes.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComBufCount(int Com,byte BufDir);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComBufSize(int Com,byte BufDir);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComSetBufSize(int Com,int RxBufferSize,int TxBufferSize);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComBufClear(int Com,byte BufDir);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComHWBufSize(int Com,byte BufDir);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComHWBufCount(int Com,byte BufDir);

		/// <summary>
		/// ComSetXONXOFFChars takes the two characters as separate bytes, while ComGetXONXOFFChars
		/// returns a single short.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComSetXONXOFFChars(int Com,byte NewXONChar,byte NewXOFFChar);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern short ComGetXONXOFFChars(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComSetXONState(int Com,int State);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComXONState(int Com);

		/// <summary>
		/// ComWriteEx and ComReadEx pass Count but not the array's size, so Count must not exceed
		/// the array length. The IntPtr forms need memory the caller keeps valid for the whole
		/// call, for example memory from Marshal.AllocHGlobal.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComWriteEx(int Com,byte[] SCh,int Count);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComWriteEx(int Com,IntPtr SCh,int Count);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComReadEx(int Com,byte[] RCh,int Count);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComReadEx(int Com,IntPtr RCh,int Count);

		/// <summary>
		/// ComGetSetEventProc takes and returns the same callback type. When a managed delegate is
		/// passed, the caller must keep a reference to it for as long as native code may call it,
		/// because the marshaled function pointer does not keep the delegate alive. The IntPtr form
		/// lets IntPtr.Zero be passed.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern PUSEREVENTPROC ComGetSetEventProc(int Com,PUSEREVENTPROC pEventProc);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern PUSEREVENTPROC ComGetSetEventProc(int Com,IntPtr pEventProc);

		/// <summary>
		/// ComCallUserEventProc receives a callback together with a port and an event value. The
		/// IntPtr form takes a raw function pointer instead of a delegate.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComCallUserEventProc(PUSEREVENTPROC lpEventProc,int Com,int dwSComEvent);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComCallUserEventProc(IntPtr lpEventProc,int Com,int dwSComEvent);

		/// <summary>
		/// The four ComDelegate overloads bind to one export, and each returns the same type it
		/// takes, so the type of pEventProc decides which overload the compiler picks. hWnd is a
		/// window handle passed as IntPtr.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern PUSEREVENTPROC ComDelegate(int Com,int dwType,IntPtr hWnd,PUSEREVENTPROC pEventProc);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern PFILEINFOPROC ComDelegate(int Com,int dwType,IntPtr hWnd,PFILEINFOPROC pEventProc);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern PCONNECTINFOPROC ComDelegate(int Com,int dwType,IntPtr hWnd,PCONNECTINFOPROC pEventProc);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern IntPtr ComDelegate(int Com,int dwType,IntPtr hWnd,IntPtr pEventProc);

		/// <summary>
		/// RS_ReportPlug takes a REP_PLUG_ function code and a plug callback. A passed delegate
		/// must stay referenced while native code can call it, and the IntPtr form allows
		/// IntPtr.Zero.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_ReportPlug(int dwFunctionCode,PPLUGINFOPROC pPlugEventProc);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_ReportPlug(int dwFunctionCode,IntPtr pPlugEventProc);

		/// <summary>
		/// The three RS_GuardNetworkStatus overloads bind one export to a callback, a raw pointer
		/// or a ref int. With the ref int form, native code reads and can write the caller's
		/// variable.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_GuardNetworkStatus(int dwFunctionCode,PPLUGINFOPROC pParam);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_GuardNetworkStatus(int dwFunctionCode,IntPtr pParam);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_GuardNetworkStatus(int dwFunctionCode,ref int pParam);

		/// <summary>
		/// ComAcceptClient takes the server port identifier and the timeout by reference, so the
		/// timeout must be a variable, and native code may change its value during the call.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComAcceptClient(int ServerCom,ref int pTimeOut);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern IntPtr ComShareableHandle(IntPtr hConnection,SHARED_HANDLE_INFO dwInfo);

		/// <summary>
		/// ComGetSetEventMask takes an EV_ mask and cEventChar. In the Win32 event set, EV_RXFLAG
		/// reports receipt of an event character, which this byte supplies. The Ex forms take a
		/// TEVENTDATA by reference, or IntPtr.Zero.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComGetSetEventMask(int Com,int dwNewEventMask,byte cEventChar);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComGetSetEventMaskEx(int Com,int dwNewEventMask,ref TEVENTDATA EventData);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComGetSetEventMaskEx(int Com,int dwNewEventMask,IntPtr NoEventData);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComGetSetPriority(ref byte lpPriority);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComBreakOn(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComBreakOff(int Com);

		/// <summary>
		/// ComModemState returns a byte read with the CLEAR_TO_SEND and DELTA_ bits, and
		/// ComLineState a byte read with the RX_READY to TX_READY bits. Their bit values overlap,
		/// so the two results must not be mixed.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComModemState(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComLineState(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComDTROn(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComDTROff(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComRTSOn(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComRTSOff(int Com);

		/// <summary>
		/// The ComState functions return one signal each as a byte, an alternative to masking the
		/// modem state byte; the Delta forms match the DELTA_ bits.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComStateDTR(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComStateRTS(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComStateCTS(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComStateDSR(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComStateDCD(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComStateRI(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComStateDeltaCTS(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComStateDeltaDSR(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComStateDeltaDCD(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComStateDeltaRI(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComGetCharTime(int Com);

		/// <summary>
		/// ComEnterCritSec and ComLeaveCritSec take no port, while the Port variants take a byte
		/// identifier. Pair each Enter with a Leave on every path, for example in try/finally, so
		/// an exception between them does not leave the section entered.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComEnterCritSec();

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComLeaveCritSec();

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComEnterCritPortSec(byte Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void ComLeaveCritPortSec(byte Com);

		/// <summary>
		/// Bofs is a byte, so the offset spans 0 to 255. The Byte, Word, Long and Pointer or Handle
		/// forms read values typed byte, short, int and IntPtr.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComPeekByte(int Com,byte Bofs);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern short ComPeekWord(int Com,byte Bofs);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int ComPeekLong(int Com,byte Bofs);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern IntPtr ComPeekPointer(int Com,byte Bofs);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern IntPtr ComPeekHandle(int Com,byte Bofs);

		/// <summary>
		/// Each Poke form takes its data in the same type the matching Peek returns, so a value
		/// read with ComPeekWord can be written back with ComPokeWord. Every Poke returns a byte
		/// result.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComPokeByte(int Com,byte Bofs,byte data);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComPokeWord(int Com,byte Bofs,short data);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComPokeLong(int Com,byte Bofs,int data);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComPokePointer(int Com,byte Bofs,IntPtr data);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComPokeHandle(int Com,byte Bofs,IntPtr data);

		// Mem Stuff
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern IntPtr SC_MoveMemory(IntPtr pDest,IntPtr pSource,int dwAmountBytes);

		// SCOMM - Functions
		// ----------------------
		[DllImport("SCMON.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_MonitorData(int Com,int dwFunction,byte[] lpBuffer,ref int lpdwCount);

		/// <summary>
		/// RS_MonitorData comes from SCMON.DLL. DllImport loads that library on the first call, so
		/// DllNotFoundException appears only when a monitor call runs and the library cannot be
		/// loaded. The overloads combine byte[] or IntPtr buffers with a ref int or IntPtr count.
		/// </summary>
		[DllImport("SCMON.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_MonitorData(int Com,int dwFunction,IntPtr lpBuffer,ref int lpdwCount);

		[DllImport("SCMON.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_MonitorData(int Com,int dwFunction,byte[] lpBuffer,IntPtr lpdwCount);

		[DllImport("SCMON.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_MonitorData(int Com,int dwFunction,IntPtr lpBuffer,IntPtr lpdwCount);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_TXOnLine(int Com,byte SCh);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_RXOnLine(int Com,ref byte SCh);

		/// <summary>
		/// RS_TXInTime and RS_RXInTime take an int WaitTime and return a byte. RS_RXInTime writes
		/// the received byte into its ref argument.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXInTime(int Com,byte SCh,int WaitTime);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_RXInTime(int Com,ref byte SCh,int WaitTime);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_Delay(int WaitTime);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_GetYieldState();

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_SetYieldState(byte State);

		/// <summary>
		/// The XON and XOFF limits are shorts, so they can hold values up to 32767.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern short RS_XOFFLimit(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern short RS_XONLimit(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_SetXONLimit(int Com,short XONLimit);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_SetXOFFLimit(int Com,short XOFFLimit);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_GetXONState(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_SetXONState(int Com,byte State);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_UserBreak();

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_DisableUserBreak();

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_EnableUserBreak();

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_UserBreakOption(int Option);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_UserBreakPressed();

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_ErrorState(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_ModemState(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_LineState(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_TXCtlChar(int Com,byte SCh,int minWait,int maxWait);

		/// <summary>
		/// RS_TXPacket and the other short-length packet calls take Len as a short, so one call
		/// handles at most 32767 bytes, and they report through a ref short Result. Len must not
		/// exceed cPacket.Length, since only the pointer and Len reach native code.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_TXPacket(int Com,byte[] cPacket,short Len,ref short Result);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_TXQPacket(int Com,byte[] cPacket,short Len,ref short Result);

		/// <summary>
		/// RS_TXPInTime's IntPtr form sends from unmanaged memory the caller owns. RS_TXPInTimeEx
		/// widens Len and Result to int for packets beyond the short range.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_TXPInTime(int Com,byte[] cPacket,short Len,int OneChTimeOut,ref short Result);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_TXPInTime(int Com,IntPtr cPacket,short Len,int OneChTimeOut,ref short Result);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_TXPInTimeEx(int Com,byte[] cPacket,int Len,int OneChTimeOut,ref int Result);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_TXPacket9Bit(int Com,byte[] cBuffer,int dwAmount,int OneChTimeOut);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_TXPacket9Bit(int Com,IntPtr pBuffer,int dwAmount,int OneChTimeOut);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_TXPacket9BitCond(int Com,byte[] cBuffer,int dwAmount,int OneChTimeOut,int nPosOfModeByte);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_TXPacket9BitCond(int Com,IntPtr pBuffer,int dwAmount,int OneChTimeOut,int nPosOfModeByte);

		/// <summary>
		/// RS_RXPacket and the other receive calls write straight into the pinned cPacket array, so
		/// the array must hold at least Len bytes.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_RXPacket(int Com,byte[] cPacket,short Len,ref short Result);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_RXQPacket(int Com,byte[] cPacket,short Len,ref short Result);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_RXPInTime(int Com,byte[] cPacket,short Len,int OneChTimeOut,ref short Result);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_RXPInTimeEx(int Com,byte[] cPacket,int Len,int OneChTimeOut,ref int Result);

		/// <summary>
		/// RS_GetChkSum and RS_GetBCC return one byte computed over the first Len bytes, with Len
		/// given as a short.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_GetChkSum(byte[] cPacket,short Len);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_GetBCC(byte[] cPacket,short Len);

		/// <summary>
		/// The CRC results come back through a ref short or a ref int. A short shows 16-bit values
		/// above 0x7FFF as negative, so use (ushort)crc for the unsigned form: a returned -1 is
		/// 0xFFFF.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_GetCRC_CCITT(byte[] cPacket,short Len,ref short CRC);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_GetCRC_KERMIT(byte[] cPacket,short Len,ref short CRC);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_GetCRC16(byte[] cPacket,short Len,ref short CRC);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_GetCRC_CCITT32(byte[] cPacket,short Len,ref int CRC32);

		/// <summary>
		/// Do_CRC, Do_CRC16 and Do_CRC32 take the running value by reference along with one byte. A
		/// sum over a buffer therefore comes from calling them once per byte on the same variable;
		/// the byte return value is separate from that running value.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte Do_CRC(ref short crc,byte c);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte Do_CRC16(ref short crc,byte c);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte Do_CRC32(ref int crc32,byte c);

		/// <summary>
		/// The four RS_WaitString overloads share one export. The ref int forms let native code
		/// write the length and timeout back, and the IntPtr forms allow IntPtr.Zero for the return
		/// buffer, length or timeout. dwFlags takes WSCF_ values such as WSCF_BINARY or
		/// WSCF_IGNORECASE.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_WaitString(int Com,byte[] lpRetBuffer,ref int lpdwRetLen,
											   byte[] lpDataToWait,int dwDataLen,
											   ref int pTimeOut,
											   int dwFlags                  
											   );
		
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_WaitString(int Com,IntPtr lpRetBuffer,IntPtr  lpdwRetLen,
											   byte[] lpDataToWait,int dwDataLen,
											   IntPtr pTimeOut,
											   int dwFlags                  
											   );
		
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_WaitString(int Com,byte[] lpRetBuffer,ref int lpdwRetLen,
											   IntPtr lpDataToWait,IntPtr dwDataLen,
											   IntPtr pTimeOut,
											   int dwFlags                  
											   );
		
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_WaitString(int Com,IntPtr lpRetBuffer,IntPtr  lpdwRetLen,
											   IntPtr lpDataToWait,IntPtr dwDataLen,
											   IntPtr pTimeOut,
											   int dwFlags                  
											   );

		/// <summary>
		/// RS_GetDataPacket gives the start and end byte sequences explicit lengths, so they need
		/// no terminator. lpdwRetBufLen and pTimeOut are ref ints that native code can update.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_GetDataPacket(int Com,byte[] lpRetBuffer,ref int lpdwRetBufLen,
												  byte[] pStartString,int dwStartLen,
												  byte[] pEndString,int dwEndLen,
												  int dwMaxChars,ref int pTimeOut);

		/// <summary>
		/// RS_GetDataPacketEx adds a callback, and a passed delegate must stay referenced while
		/// native code may invoke it. Option bits such as DP_OPTION_IGNORE_NODATA_TIMEOUT are set
		/// per port through RS_GetSetDataPacketExOptions.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_GetDataPacketEx(int Com,byte[] lpRetBuffer,ref int lpdwRetBufLen,
													byte[] pStartString,int dwStartLen,
													byte[] pEndString,int dwEndLen,
													int dwMaxChars,
													ref int pTimeOut,
													PONDATAPACKETPROC pOnDataPacket);


		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_GetSetDataPacketExOptions(int Com, int dwOptionBits);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_LittleEndian();

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_BigEndian();

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern short RS_SwapWord(short w);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_SwapDWord(int dw);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_SingleToDWord(float fValue);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern float RS_DWordToSingle(int dwValue);

		/// <summary>
		/// TriggerAdd and TriggerDel take the trigger bytes with an explicit int length.
		/// TriggerSignaled takes pTriggerLen by reference, so native code can both read and write
		/// it.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte TriggerAdd(int Com,byte[] pTriggerBuffer,int TriggerLen);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte TriggerDel(int Com,byte[] pTriggerBuffer,int TriggerLen);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte TriggerClear(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte TriggerSignaled(int Com,byte[] pTriggerBuffer,ref int pTriggerLen);

		/// <summary>
		/// The TriggerGet functions fill a caller buffer and a ref length, the TriggerIs functions
		/// examine a given buffer, and the Triggers functions take a port and a bSetTrigger byte.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void TriggerGetZMODEM(int Id,byte[] pTriggerBuffer,ref int pTriggerLen);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void TriggerGetKERMIT(byte[] pTriggerBuffer,ref int pTriggerLen);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void TriggerGetEXMODEM(byte[] pTriggerBuffer,ref int pTriggerLen);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte TriggerIsEXMODEM(byte[] pTriggerBuffer,int TriggerLen);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte TriggerIsZMODEM(byte[] pTriggerBuffer,int TriggerLen);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte TriggerIsKERMIT(byte[] pTriggerBuffer,int TriggerLen);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte TriggersEXMODEM(int Com,byte bSetTrigger);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte TriggersKERMIT(int Com,byte bSetTrigger);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte TriggersZMODEM(int Com,byte bSetTrigger);

		/// <summary>
		/// RS_Dial takes the destination as a byte[] with no length, so the array must end in a 0
		/// byte.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_Dial(int Com,byte[] pszDestination);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_Carrier(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_HangUp(int Com);

		/// <summary>
		/// RSH_HangUp and RHS_HangUp bind to the same export, RSH_HangUp; the second gets there
		/// through EntryPoint. RS_HangUp is a different export.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RSH_HangUp(int Com);

		[DllImport(sDLLName, EntryPoint = "RSH_HangUp", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RHS_HangUp(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_PickUp(int Com);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_Ringing(int Com);

		/// <summary>
		/// RSH_ModemInit takes the init string as a byte[] with no length. RSH_ModemWaitOK takes
		/// only the port.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RSH_ModemInit(int Com,byte[] InitString);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RSH_ModemWaitOK(int Com);

		/// <summary>
		/// RS_Connect has two forms: a byte[] result buffer with a callback, or IntPtr for both, so
		/// either can be IntPtr.Zero. Its byte result is compared with the CONNECT_ codes 0 to 4.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_Connect(int Com,int ConnectDelay,byte bCheckModemResult,byte[] pModemResult,PCONNECTINFOPROC pInfoProc);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_Connect(int Com,int ConnectDelay,byte bCheckModemResult,IntPtr pModemResult,IntPtr pInfoProc);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_ConnectState(int Com);

		/// <summary>
		/// The string parameters are copied in as NUL-terminated ANSI text; lpszModemResult is a
		/// StringBuilder, so what the native side writes there comes back to the caller; give it a
		/// capacity of MAXCONNECTRESULT. Characters outside the ANSI code page are best-fit mapped
		/// on the way in.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern int RS_ConnectEx(int Com,int ConnectDelay,byte bCheckModemResult,
											  [MarshalAs(UnmanagedType.LPStr)] StringBuilder lpszModemResult,
											  PCONNECTINFOPROC pInfoProc,
											  [MarshalAs(UnmanagedType.LPStr)] string lpszInitString,
											  [MarshalAs(UnmanagedType.LPStr)] string lpszDestAddress,
											  byte bRunThreaded
											  );

		/// <summary>
		/// This overload differs from the one above only in taking pInfoProc as an IntPtr, so no
		/// callback need be supplied; the string handling described there is unchanged.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern int RS_ConnectEx(int Com,int ConnectDelay,byte bCheckModemResult,
											  [MarshalAs(UnmanagedType.LPStr)] StringBuilder lpszModemResult,
											  IntPtr pInfoProc,
											  [MarshalAs(UnmanagedType.LPStr)] string lpszInitString,
											  [MarshalAs(UnmanagedType.LPStr)] string lpszDestAddress,
											  byte bRunThreaded
											  );

		/// <summary>
		/// The byte[] overloads skip string conversion: the caller supplies the bytes and their
		/// terminating 0 directly. The arrays are pinned, so native writes into lpszModemResult
		/// land in the caller's array.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_ConnectEx(int Com,int ConnectDelay,byte bCheckModemResult,
											  byte[] lpszModemResult,
											  PCONNECTINFOPROC pInfoProc,
											  byte[] lpszInitString,
											  byte[] lpszDestAddress,
											  byte bRunThreaded);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_ConnectEx(int Com,int ConnectDelay,byte bCheckModemResult,
											  byte[] lpszModemResult,
											  IntPtr pInfoProc,
											  byte[] lpszInitString,
											  byte[] lpszDestAddress,
											  byte bRunThreaded);

		/// <summary>
		/// In the IntPtr overloads, each pointer argument can be IntPtr.Zero or unmanaged memory
		/// that the caller allocates and frees around the call.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_ConnectEx(int Com,int ConnectDelay,byte bCheckModemResult,
											  IntPtr lpszModemResult,
											  IntPtr pInfoProc,
											  byte[] lpszInitString,
											  byte[] lpszDestAddress,
											  byte bRunThreaded);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_ConnectEx(int Com,int ConnectDelay,byte bCheckModemResult,
											  IntPtr lpszModemResult,
											  IntPtr pInfoProc,
											  IntPtr lpszInitString,
											  IntPtr lpszDestAddress,
											  byte bRunThreaded);


		/// <summary>
		/// RS_TAPIGetDeviceName passes lpdwBufferLen by reference, so native code reads it and can
		/// write a length back. Its failures are the negative ERR_OL values -1 and -2.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_TAPIGetDeviceName(int Com,int dwDeviceIndex,byte[] lpszDevName,ref int lpdwBufferLen);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_TAPIGetDeviceName(int Com,int dwDeviceIndex,IntPtr lpszDevName,IntPtr lpdwBufferLen);

		/// <summary>
		/// RS_OpenLink takes one configuration string as bytes with no length, so the array ends in
		/// a 0 byte. The ERR_OL values -3 to -7 are its failures.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_OpenLink(byte[] pszConfigString);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_CloseLink(int Com);

		/// <summary>
		/// ComGetSetInUseBits takes an INUSE_BIT_ action together with a mask of INUSE_ bits and
		/// returns a byte.
		/// </summary>
		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte ComGetSetInUseBits(int Com,int dwAction,int dwBits);

		[DllImport(sDLLName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_JobProcessing(int Com);
   
		/// <summary>
		/// RS_GetSetTFQ and the file-transfer imports below come from PROTOCOL.DLL, which is loaded
		/// on the first call into it. The IntPtr form accepts IntPtr.Zero where the ref QUEUEDATA
		/// form needs a structure.
		/// </summary>
		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_GetSetTFQ(int Com,ref QUEUEDATA lpQData);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_GetSetTFQ(int Com,IntPtr lpQData);

		/// <summary>
		/// Each protocol's send function has three overloads on one export, differing only in the
		/// callback: PFILEINFOPROC, PFILEINFOPROCPTR or IntPtr, where IntPtr.Zero passes none.
		/// pszFileName has no length, so it carries its own 0 terminator, and ErrorCode is a ref
		/// int that native code writes.
		/// </summary>
		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_KERMIT(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROC pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_KERMIT(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROCPTR pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_KERMIT(int Com,byte[] pszFileName,ref int ErrorCode,IntPtr pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_ZMODEM(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROC pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_ZMODEM(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROCPTR pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_ZMODEM(int Com,byte[] pszFileName,ref int ErrorCode,IntPtr pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_YMODEM(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROC pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_YMODEM(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROCPTR pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_YMODEM(int Com,byte[] pszFileName,ref int ErrorCode,IntPtr pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_YMODEM_BATCH(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROC pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_YMODEM_BATCH(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROCPTR pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_YMODEM_BATCH(int Com,byte[] pszFileName,ref int ErrorCode,IntPtr pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_XMODEM(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROC pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_XMODEM(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROCPTR pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_XMODEM(int Com,byte[] pszFileName,ref int ErrorCode,IntPtr pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_XMODEMCRC(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROC pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_XMODEMCRC(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROCPTR pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_XMODEMCRC(int Com,byte[] pszFileName,ref int ErrorCode,IntPtr pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_ASCII(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROC pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_ASCII(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROCPTR pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_ASCII(int Com,byte[] pszFileName,ref int ErrorCode,IntPtr pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_BIN(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROC pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_BIN(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROCPTR pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TXFile_BIN(int Com,byte[] pszFileName,ref int ErrorCode,IntPtr pInfoProc);

		/// <summary>
		/// RS_TXFileEx and RS_RXFileEx take the protocol as a short PROTOCOL_ selector instead of
		/// having one export per protocol, and return an int rather than a byte.
		/// </summary>
		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern int RS_TXFileEx(int Com, short Protocol, byte[] pszFileName, PFILEINFOPROC pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern int RS_TXFileEx(int Com, short Protocol, byte[] pszFileName, PFILEINFOPROCPTR pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern int RS_TXFileEx(int Com, short Protocol, byte[] pszFileName, IntPtr pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern int RS_RXFileEx(int Com, short Protocol, byte[] pszFileName, PFILEINFOPROC pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern int RS_RXFileEx(int Com, short Protocol, byte[] pszFileName, PFILEINFOPROCPTR pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern int RS_RXFileEx(int Com, short Protocol, byte[] pszFileName, IntPtr pInfoProc);

		/// <summary>
		/// The receive functions mirror the send functions, with the same three callback overloads,
		/// a terminated byte[] file name and a ref int ErrorCode.
		/// </summary>
		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_KERMIT(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROC pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_KERMIT(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROCPTR pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_KERMIT(int Com,byte[] pszFileName,ref int ErrorCode,IntPtr pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_ZMODEM(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROC pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_ZMODEM(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROCPTR pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_ZMODEM(int Com,byte[] pszFileName,ref int ErrorCode,IntPtr pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_YMODEM(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROC pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_YMODEM(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROCPTR pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_YMODEM(int Com,byte[] pszFileName,ref int ErrorCode,IntPtr pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_YMODEM_BATCH(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROC pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_YMODEM_BATCH(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROCPTR pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_YMODEM_BATCH(int Com,byte[] pszFileName,ref int ErrorCode,IntPtr pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_XMODEM(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROC pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_XMODEM(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROCPTR pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_XMODEM(int Com,byte[] pszFileName,ref int ErrorCode,IntPtr pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_XMODEMCRC(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROC pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_XMODEMCRC(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROCPTR pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_XMODEMCRC(int Com,byte[] pszFileName,ref int ErrorCode,IntPtr pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_ASCII(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROC pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_ASCII(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROCPTR pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_ASCII(int Com,byte[] pszFileName,ref int ErrorCode,IntPtr pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_BIN(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROC pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_BIN(int Com,byte[] pszFileName,ref int ErrorCode,PFILEINFOPROCPTR pInfoProc);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern byte RS_RXFile_BIN(int Com,byte[] pszFileName,ref int ErrorCode,IntPtr pInfoProc);

		/// <summary>
		/// RS_PackFileData and RS_UnPackFileData move data in opposite directions between a TFDATA
		/// passed by reference and a byte array. The array has no length argument, so it must be
		/// large enough.
		/// </summary>
		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_PackFileData(byte[] dest,ref TFDATA pFileData);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_UnPackFileData(ref TFDATA pFileData,byte[] src);

		/// <summary>
		/// RS_WaitLineClear takes DIR_INC or DIR_OUT and an int delay.
		/// </summary>
		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern void RS_WaitLineClear(int Com, byte BufDir, int Timedelay);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_CancelProtocol(int Com,int maxWait);

		/// <summary>
		/// RS_ProtStatus takes two shorts. PROTOCOL_STATUS_GET must go through
		/// unchecked((short)...) to become -1, while STOP, RUNNING, VALUE and DELAY fit directly.
		/// </summary>
		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_ProtStatus(int Com,short wNewStatus,short wNewValue);

		/// <summary>
		/// RS_GetFileData fills the TFDATA passed by reference and takes no port argument.
		/// </summary>
		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_GetFileData(ref TFDATA FData);

		/// <summary>
		/// RS_GetSetFileOptions takes the FO_ option word for a port and returns an int.
		/// </summary>
		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_GetSetFileOptions(int Com,int dwFileOptions);

		/// <summary>
		/// RS_TXPXMODEM and RS_RXPXMODEM handle one packet each. wDataCount is a short and
		/// PacketSeqNumber a byte; a byte incremented in C#'s default unchecked context wraps from
		/// 255 to 0, matching XMODEM's modulo-256 sequence numbers.
		/// </summary>
		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_TXPXMODEM(int Com,byte[] pData,short wDataCount,byte PacketSeqNumber,
											  int dwOptions,int ACKTimeout);

		[DllImport("PROTOCOL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int RS_RXPXMODEM(int Com,byte[] pData,short wDataCount,byte PacketSeqNumber,
											  int dwOptions,int OneCharTimeout);

		/// <summary>
		/// The terminal imports come from TERMINAL.DLL, which is loaded on the first call into it.
		/// RS_ANSIInit and RS_VT52Init take their structure by reference.
		/// </summary>
		[DllImport("TERMINAL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_ANSIInit(int Com,ref TANSIDATA TermData);

		[DllImport("TERMINAL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_VT52Init(int Com,ref TVT52DATA TermData);

		/// <summary>
		/// This RS_VT52Init overload binds through EntryPoint to the export RS_TTYInit. Calling
		/// RS_VT52Init with a TTTYDATA reaches RS_TTYInit, while a TVT52DATA argument reaches
		/// RS_VT52Init.
		/// </summary>
		[DllImport("TERMINAL.DLL", EntryPoint = "RS_TTYInit", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_VT52Init(int Com,ref TTTYDATA TermData);

		/// <summary>
		/// RS_ANSIRead, RS_VT52Read and RS_TTYRead write the character into their ref byte and
		/// return a byte result.
		/// </summary>
		[DllImport("TERMINAL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_ANSIRead(int Com,ref byte RCh);

		[DllImport("TERMINAL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_VT52Read(int Com,ref byte RCh);

		[DllImport("TERMINAL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TTYRead(int Com,ref byte RCh);

		/// <summary>
		/// The RS_TranslateTo functions write into a byte[] with no length argument; ANSISTRING,
		/// VT52STRING and TTYSTRING are 20 each. The TSCRPOS forms pass a structure by reference,
		/// and the IntPtr forms take pVal, which allows IntPtr.Zero.
		/// </summary>
		[DllImport("TERMINAL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TranslateToANSI(TANSITERMCMD Cmd,ref TSCRPOS XYPos,byte[] ANSIString);

		[DllImport("TERMINAL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TranslateToVT52(TVT52TERMCMD Cmd,ref TSCRPOS XYPos,byte[] VT52String);

		[DllImport("TERMINAL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TranslateToTTY(TTTYTERMCMD Cmd,ref TSCRPOS XYPos,byte[] TTYString);

		[DllImport("TERMINAL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TranslateToANSI(TANSITERMCMD Cmd,IntPtr pVal,byte[] ANSIString);

		[DllImport("TERMINAL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TranslateToVT52(TVT52TERMCMD Cmd,IntPtr pVal,byte[] VT52String);

		[DllImport("TERMINAL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_TranslateToTTY(TTTYTERMCMD Cmd,IntPtr pVal,byte[] TTYString);

		/// <summary>
		/// RS_ANSIGetXY writes into the TSCRPOS passed by reference, so the caller's variable holds
		/// the native result after the call.
		/// </summary>
		[DllImport("TERMINAL.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern byte RS_ANSIGetXY(int Com,ref TSCRPOS ScrPos);
	}    
}
