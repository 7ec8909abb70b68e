/*
 * Declares the managed side of the SuperCom native driver interface: layout-matched structs and
 * enums for ports, sockets, file transfers and terminal emulation, the callback delegate types,
 * and EventArgs classes that copy callback data out of native memory. EventHelper replaces one
 * window's procedure with its own, forwards every message to the saved procedure and puts that
 * procedure back on message 2. EventOnComm sends driver event callbacks for all ports through one
 * static function pointer into a 256-slot table of per-port handlers, guarded by one shared lock.
 * A port is hooked only when a handler exists and ComValid returns 1 for it, so ReConnectEvent has
 * to run again if the port was not valid when the handler was added.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace SYRAVIO.Comm
{
	/// <summary>
	/// SuperCom serial Comm Driver V9.1 (9. Sep. 2021)
	/// Depends on SuperCom.dll
	/// </summary>
	public partial class SuperCom
	{
		#region Types and Constants

		#region Types used for Callback functions
		/// <summary>
		/// Internal struct used for callback functions from C DLLs.
		/// </summary>
		public struct XFDATA				//	Size in Bytes:
		{												
			/// <summary>
			/// No StructLayout attribute is given, so the C# default of sequential layout with
			/// default packing applies, unlike the Pack = 1 structs further down.
			/// </summary>
			public Int32 Com;					//	 4		
			public Int32 nFunction;				//	 4	
			public Int32 XProtocol;				//	 4	
			public Int32 nErrorCode;			//	 4	
			/// <summary>
			/// IntPtr fields follow the process bitness, so every offset after this one differs
			/// between 32-bit and 64-bit processes.
			/// </summary>
			public IntPtr InfoProc;				//  (4 or 8)
			public IntPtr pFileName;			//  (4 or 8)
			public Int64 FileSize;				//	 8
			public Int32 dwRes1;				//	 4
			public Int32 dwRes2;				//	 4
			public IntPtr pRes;					//  (4 or 8)
		};
		/// <summary>
		/// Internal struct used for callback functions from C DLLs.
		/// </summary>
		public struct QUEUEDATA
		{
			public Int32 dwFlags;				//	 4
			public Int32 dwAt;					//	 4
			public Int32 dwRes1;				//	 4
			public Int32 TotalFileCount;		//	 4
			public Int64 TotalFileSize;			//	 8
			public IntPtr pRes0;				//  (4 or 8)
			public IntPtr pRes1;				//  (4 or 8)
			/// <summary>
			/// XData is embedded by value, not through a pointer, so QUEUEDATA's size includes the
			/// whole XFDATA.
			/// </summary>
			public XFDATA XData;				//	 52 or 64
		};

		#endregion
		#region Callback function prototypes
		/// <summary>
		/// PFILEINFOPROC lets the marshaler copy TFDATA. PFILEINFOPROCPTR passes the raw pointer
		/// instead, which OnFileEventArgs turns into a TFDATA itself with Marshal.PtrToStructure.
		/// </summary>
		public delegate Int32 PFILEINFOPROC(Byte Com, Int16 Action, Int32 Data, ref TFDATA pFileData);
		public delegate Int32 PFILEINFOPROCPTR(Byte Com, Int16 Action, Int32 Data, IntPtr pFileData);
		public delegate Int32 PCONNECTINFOPROC(Byte Com, Int16 Action, Int32 Data, IntPtr pNotUsed);
		public delegate Int32 PONDATAPACKETPROC(Byte Com, Int16 Action, Byte[] cDataPacket, Int32 dwDataCount);
		public delegate Int32 PUSEREVENTPROC(Byte Com, int SCommEvent);
		public delegate Int32 PTERMPROC(Byte Com, Byte Action, Int16 Data, IntPtr pParam);
		public delegate Int32 PTTYPROC(Byte Com, Byte Action, Int16 Data, IntPtr pParam);
		public delegate Int32 PANSIPROC(Byte Com, Byte Action, Int16 Data, IntPtr pParam);
		public delegate Int32 PVT52PROC(Byte Com, Byte Action, Int16 Data, IntPtr pParam);
		public delegate Int32 PPLUGINFOPROC(Int32 dwEventCode, IntPtr Name, Int32 Data);
		#endregion

		#region TAPI (see COMCmd.h for further information)
		/// <summary>
		/// With Pack = 1 the Gap fields keep later 4-byte fields on multiples of 4 by hand: wFlags
		/// 0, ComType 2, Gap0 3, szOwnExtension 4..23, dwController 24, wCIP_Value 28, wGap1 30,
		/// dwCIP_Mask 32, dwINFO_Mask 36, the three LLC words 40, 42 and 44, wGap2 46, pLLCBuffer
		/// 48.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TCAPIPARAMS
		{
			public Int16 wFlags;
			public Byte ComType;
			public Byte Gap0;
			/// <summary>
			/// ByValArray with SizeConst 20 marshals an inline 20-byte block. The managed array
			/// must hold at least 20 elements when the struct is marshaled to native memory.
			/// </summary>
			[MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst=20)]
			public Byte [] szOwnExtension;
			public Int32 dwController;
			public Int16 wCIP_Value;
			public Int16 wGap1;
			public Int32  dwCIP_Mask;
			public Int32  dwINFO_Mask;
			public Int16 wLLCBufSize;
			public Int16 wLLCCount;
			public Int16 wLLCPos;
			public Int16 wGap2;
			public IntPtr  pLLCBuffer;
			public Int16 L1_Reason;
			public Int16 B3_Reason;
			public Int32 dwFlagsEx;
			public Int16 B1_Protocol;
			public Int16 B2_Protocol;
			public Int16 B3_Protocol;
			public Int16 wRes0;
			public Int16 wRes1;
			public Int16 wRes2;
			public Int32 dwRes0;
			public Int32 dwRes1;
			public Int32 dwRes2;
		};

		/// <summary>
		/// With no attribute, the default sequential layout holds two inline 20-byte arrays, 40
		/// bytes in all.
		/// </summary>
		public struct TCAPIINFO
		{
			[MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst=20)]
			public Byte [] szCalled;
			[MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst=20)]
			public Byte [] szCalling;
		};

		#endregion
		#region COM Port Event Params
		/// <summary>
		/// Pack = 1 puts pBuffer right after the two Int32 fields at offset 8, and cEventChar right
		/// after dwRes2 with no padding.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TEVENTDATA
		{
			public Int32 dwFlags;				
			public Int32 dwXThreshold;			
			public IntPtr pBuffer;				
			public Int32 dwBufferLen;			
			public Int32 dwRes1;				
			public Int32 dwRes2;				
			public Byte  cEventChar;			
		};
		#endregion

		#region TCOMPRESENTDATAEX
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TCOMPRESENTDATAEX
		{							
			public Int32 dwFlags;				
			public Int32 Val1;					
			public Int32 Val2;					
			public IntPtr pVal;			
		};
		#endregion
		#region COM Port Configuration Params
		/// <summary>
		/// Three bytes in total: wFlags at 0 and ComType at 2.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TRS232PARAM
		{					
			public Int16 wFlags;					
			public Byte ComType;					
		};
		/// <summary>
		/// With Pack = 1, ComType sits directly after hCom, at offset 4 in a 32-bit process and
		/// offset 8 in a 64-bit one.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TRS232INFO
		{					
			public IntPtr hCom;
			public Byte ComType;					
		};

		/// <summary>
		/// Offsets: wFlags 0, ComType 2, MaxServerConnections 3, wPort 4, szIP 6..69, wRes0 70,
		/// dwFlagsEx 72, dwConnectTime 76, dwRes1 80, dwRes2 84, pBuffer 88.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TSOCKETPARAMS
		{					
			public Int16 wFlags;
			public Byte ComType;
			public Byte MaxServerConnections;
			public Int16 wPort;
			[MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst=64)]
			public Byte [] szIP;
			public Int16 wRes0;
			public Int32 dwFlagsEx;
			public Int32 dwConnectTime;
			public Int32 dwRes1;
			public Int32 dwRes2;
			public IntPtr pBuffer;
		};
		/// <summary>
		/// Size = 70 equals 2 + 1 + 1 + 2 + 64, so this struct covers exactly the first 70 bytes of
		/// TSOCKETPARAMS, everything up to wRes0.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1, Size=70)]
		public struct TSOCKETPARAMS00
		{					
			public Int16 wFlags;
			public Byte ComType;
			public Byte MaxServerConnections;
			public Int16 wPort;
			[MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst=64)]
			public Byte [] szIP;
		};

		/// <summary>
		/// hCom comes first, so wPort is at offset 4 or 8 and szIP follows 2 bytes later, depending
		/// on bitness.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TSOCKETINFO
		{					
			public IntPtr hCom;
			public Int16 wPort;
			[MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst=64)]
			public Byte [] szIP;
		};
		#endregion
		#region COM Port File Transfer Params
		/// <summary>
		/// Offsets with Pack = 1: dwZMFileOptions 0, SN 4..131, dwMode 132, dwTotalFiles 136,
		/// TotalFileSize 140, dwRes1 148, pRes1 152. That gives a total of 156 bytes in a 32-bit
		/// process and 160 in a 64-bit one.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TFEXTDATA
		{					
			public Int32 dwZMFileOptions;	
			[MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst=128)]
			public Byte [] SN;				
			public Int32 dwMode;				
			public Int32 dwTotalFiles;			
			public Int64 TotalFileSize;			
			public Int32 dwRes1;		
			public IntPtr pRes1;		
		};
//		CreationTime	
		[StructLayout(LayoutKind.Sequential, Size=12, Pack=1)]
		public struct TFDATE
		{
			/// <summary>
			/// Six Int16 fields give the 12 bytes fixed by Size = 12.
			/// </summary>
			public Int16 Year;				
			public Int16 Month;				
			public Int16 Day;				
			public Int16 Hour;				
			public Int16 Min;				
			public Int16 Sec;				
		};

		//  File Data: (e.g. from HostList, FileNameInfo,...)
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct TFDATA
		{					
			/// <summary>
			/// FileName fills bytes 0..511. Because of Pack = 1, Protocol follows at 512, FileSize
			/// at 514, FileDate at 518, ProtFlags at 530, Flags2 at 534 and ExtData at 538.
			/// </summary>
			[MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst=512)]
			public Byte [] FileName;		// File name (	"D:\test.dat" or "Usr/Test.doc" (Unix Path)
			public Int16 Protocol;				
			public Int32 FileSize;				
			public TFDATE FileDate;		
			public Int32 ProtFlags;			
			public Int32 Flags2;				
			public TFEXTDATA ExtData;	
		};
		#endregion
		#region ANSI
		#region COMTERM.H ANSI definitions
		public enum TANSIACTION : int
		{
			// Usable in AnsiProc()
			cfANSINONE			= 0x0000,	// No action requested
			cfANSIGETXY      	= 0x0001,	// Returns current Cursor Position, no X/Y changes are allowed in AnsiProc()
			cfANSIGOTOXY 		= 0x0002,	// Changes cursor position, X/Y have changes
			cfANSICHECKXY 		= 0x0003,	// No cursor change.
			cfANSICLEARSCR 		= 0x0004,	// Clear screen	
			cfANSICLEAREOL 		= 0x0005,	// Clear rest of current line
			cfANSISETVIDEO 		= 0x0006,	// Not used yet
			cfANSIDELCHAR 		= 0x0007,	// Not used yet
			cfANSIDELLINE 		= 0x0008,	// Not used yet
			cfSCROLLDOWN 		= 0x0009,	// Not used yet
			cfSCROLLUP 			= 0x000A,	// Not used yet
			cfANSIINSLINE 		= 0x000B,	// Not used yet
			cfANSIINSCHAR 		= 0x000C,	// Not used yet

			// Usable in AnsiPrepareTermCmd-Function
			cfANSIUSER	 		= 0x000D		// Just an example...	
		};

		/// <summary>
		/// RemScrPos and SaveScrPos embed TSCRPOS by value, 4 bytes each, at the end of the packed
		/// struct.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TANSIDATA
		{	
			// Temporary values
			public System.IntPtr ANSIProc;
			[MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst=20)]
			public Byte [] Msg;
			public Byte ScanState;
			public Byte RXRemXY;
			public TSCRPOS RemScrPos;
			public TSCRPOS SaveScrPos; // Stores the cursor position after ESC [ s
		};

		//
		//	Internal commands
		public enum TANSITERMCMD : int
		{
			tcANSINONE 			= 0x0000,
			tcANSICURSORUP 		= 0x0001,
			tcANSICURSORDOWN 	= 0x0002,
			tcANSICURSORRIGHT 	= 0x0003,
			tcANSICURSORLEFT 	= 0x0004,
			tcANSICURSORHOME 	= 0x0005,
			tcANSIGOTOXY 		= 0x0006,
			tcANSICLEARSCREEN 	= 0x0007,
			tcANSICLEAREOL 		= 0x0008,
			tcANSIGETXY 		= 0x0009,
			tcANSISAVEXY		= 0x000A,// Saves current screen position, but only if it was requested by remote site (Querry)
			tcANSIGOTOSAVEDXY 	= 0x000B,// Sets the position to the saved values
			tcANSIDELCHAR 		= 0x000C,// Not used yet
			tcANSIDELLINE 		= 0x000D,// Not used yet
			tcSCROLLDOWN 		= 0x000E,// Not used yet
			tcSCROLLUP 			= 0x000F,// Not used yet
			tcANSIINSLINE 		= 0x0010,// Not used yet
			tcANSIINSCHAR 		= 0x0011 // Not used yet
		};
		#endregion
		#endregion //Ansi
		#region VT52
		#region VT52 definitions
		public enum TVT52ACTION : int
		{
			//	Usable in AnsiProc()
			cfVT52NONE 		= 0x0000,
			cfVT52GETXY      = 0x0001,
			cfVT52GOTOXY 	= 0x0002,
			cfVT52CHECKXY 	= 0x0003,
			cfVT52CLEAREOS 	= 0x0004,
			cfVT52CLEAREOL 	= 0x0005,
			cfVT52USER 		= 0x0006
		};

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TVT52DATA
		{	
			// Temporary values
			public System.IntPtr VT52Proc;
			[MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst=20)]
			public Byte [] Msg;
			public Byte ScanState;
		};

		//
		//	Internal commands
		public enum TVT52TERMCMD : int
		{
			tcVT52NONE 			= 0x0000,
			tcVT52CURSORUP 		= 0x0001,
			tcVT52CURSORDOWN 	= 0x0002,
			tcVT52CURSORRIGHT 	= 0x0003,
			tcVT52CURSORLEFT 	= 0x0004,
			tcVT52CURSORHOME 	= 0x0005,
			tcVT52GOTOXY 		= 0x0006,
			tcVT52CLEARSCR 		= 0x0007,
			tcVT52CLEAREOL 		= 0x0008,
			tcVT52CLEAREOS 		= 0x0009,
			tcVT52SHIFT_F1 		= 0x000A,
			tcVT52SHIFT_F2 		= 0x000B,
			tcVT52SHIFT_F3 		= 0x000C,
			tcVT52SHIFT_F4 		= 0x000D
		};
		#endregion
		#endregion
		#region TTY
		#region COMTERM.H TTY definitions
		public enum TTTYACTION : int
		{
			//	Usable in AnsiProc()
			cfTTYNONE 		= 0x0000,
			cfTTYGETXY      = 0x0001,
			cfTTYGOTOXY 	= 0x0002,
			cfTTYCHECKXY 	= 0x0003,
			cfTTYCLEARSCR 	= 0x0004
		};

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TTTYDATA
		{	
			// Temporary values
			public System.IntPtr TTYProc;
			[MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst=20)]
			public Byte [] Msg;
			public Byte TABLen;
			public Byte AddLF;
		};
		//
		//	Internal commands
		public enum TTTYTERMCMD : int
		{
			tcBEL 		= 0x0000,
			tcBS 		= 0x0001,
			tcTAB 		= 0x0002,
			tcLF 		= 0x0003,
			tcFF 		= 0x0004,
			tcCR 		= 0x0005
		};
		#endregion
		#endregion

		////////////////////////
		// Common structures //
		////////////////////////
		#region Terminal

		/// <summary>
		/// For internal use only.
		/// </summary>
		public enum TTERMTYPE : int
		{
			TT_TTY     = 0,
			TT_ANSI    = 1,
			TT_VT52    = 2
		};

		/// <summary>
		/// Two Int16 values, 4 bytes. OnTerminalEventArgs reads and writes this struct directly at
		/// a callback's pParam.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TSCRPOS
		{					
			public Int16 X;					
			public Int16 Y;					
		};	
		#endregion

		#region S7
		public partial class S7ISOonTCP
		{
			public enum S7_BLOCKTYPE : int
			{
				BLOCK_TYPE_OB  = 0x38,
				BLOCK_TYPE_DB  = 0x41,
				BLOCK_TYPE_SDB = 0x42,
				BLOCK_TYPE_FC  = 0x43,
				BLOCK_TYPE_SFC = 0x44,
				BLOCK_TYPE_FB  = 0x45,
				BLOCK_TYPE_SFB = 0x46
			}

			public struct TDBDIRENTRY
			{
				public S7ISOonTCP.S7_BLOCKTYPE BlockType;
				public Int16 Length;
			};

			public struct TDATA_BLOCK_INFO
			{
				public S7_BLOCKTYPE Type;
				public Int16 Number;
				public Int16 Length;
				public string Name;
			};

		}
		#endregion

		#endregion
	} // END Public Class SuperCom	


	#region Additional classes wrapping the plain SuperCom Functions
	/// <summary>
	/// Wraps one driver event for a port. The handler may change EventCode bits and RetCode, and
	/// stUserEventProc passes RetCode back to the driver.
	/// </summary>
	public class OnCommEventArgs : System.EventArgs
	{
		private Int32  m_CommId;
		private OnCommEventCode m_EventCode;
		private Int32 m_RetCode;
		private IntPtr m_pData;

		public Int32 ComId
		{
			get { return m_CommId; }
		}

		public OnCommEventCode EventCode 
		{ 
			get { return m_EventCode; }
		}

		public void ClearEventBits(Int32 bits)
		{
			// Only the local copy of the event code changes, so later reads of EventCode within
			// the same handler call see the cleared bits.
			m_EventCode = (OnCommEventCode)SuperCom.ClearBits((Int32)m_EventCode, bits);
		}

		public Int32 RetCode 
		{
			get { return m_RetCode; }
			set { m_RetCode = value;}
		}

		public OnCommEventArgs(Int32 Com, OnCommEventCode EventCode, IntPtr pData, Int32 RetCode)
		{
			m_CommId   = Com;
			m_EventCode  = EventCode;
			m_pData    = pData; 
			m_RetCode  = RetCode;
		}
	}

	/// <summary>
	/// Constructed from a native TFDATA pointer. The data is copied once, so every setter below
	/// changes only this managed copy and never the memory at pFileData.
	/// </summary>
	public class OnFileEventArgs : System.EventArgs
	{
		private Int32  m_CommId;
		private Int16  m_Action;
		private Int32  m_Data;
		private SuperCom.TFDATA  m_FileData;
		private Int32  m_RetCode;

		public Int32 ComId
		{
			get { return m_CommId; }
		}
		public Int16 Action 
		{ 
			get { return m_Action; }
		}

		public Int32 Data 
		{ 
			get { return m_Data; }
		}

		public SuperCom.TFDATA FileData
		{
			get { return m_FileData; }
		}

		public Int32  ExtFileOptions
		{
			// The ZModem options value sits in the nested ExtData struct of the copied file data.
			get { return m_FileData.ExtData.dwZMFileOptions; }
			set { m_FileData.ExtData.dwZMFileOptions = value;}
		}

		public Int32  Protocol
		{
			get { return (Int32)m_FileData.Protocol; }
		}

		public Int32  ProtFlags
		{
			get { return (Int32)m_FileData.ProtFlags; }
			set { m_FileData.ProtFlags = value;}
		}

		public Int32  Flags2
		{
			get { return (Int32)m_FileData.Flags2; }
			set { m_FileData.Flags2 = value;}
		}

		public DateTime FileDateTime
		{
			// The DateTime constructor throws ArgumentOutOfRangeException when the stored fields
			// are outside its ranges, for example Month 13 or Day 0.
			get { return( new DateTime(m_FileData.FileDate.Year, m_FileData.FileDate.Month, 
									   m_FileData.FileDate.Day, m_FileData.FileDate.Hour, 
									   m_FileData.FileDate.Min, m_FileData.FileDate.Sec ) ); }
			set { 
					// Each component is narrowed to Int16. All DateTime components fit, since Year
					// is at most 9999.
					m_FileData.FileDate.Year  = (Int16)value.Year; 
					m_FileData.FileDate.Month = (Int16)value.Month;
					m_FileData.FileDate.Day   = (Int16)value.Day;
					m_FileData.FileDate.Hour  = (Int16)value.Hour;
					m_FileData.FileDate.Min   = (Int16)value.Minute;
					m_FileData.FileDate.Sec   = (Int16)value.Second;
				}
		}

		public SuperCom.TFDATE FileDate
		{
			get { return m_FileData.FileDate; }
			// Fields are copied one by one into the embedded FileDate of the local TFDATA copy.
			set { m_FileData.FileDate.Year  = (Int16)value.Year; 
				m_FileData.FileDate.Month = (Int16)value.Month;
				m_FileData.FileDate.Day   = (Int16)value.Day;
				m_FileData.FileDate.Hour  = (Int16)value.Hour;
				m_FileData.FileDate.Min   = (Int16)value.Min;
				m_FileData.FileDate.Sec   = (Int16)value.Sec;
			}
		}

		public string FileName
		{
			get{ string sRet="";
				// The fixed 512-byte FileName buffer is turned into a string through the SuperCom
				// helper.
				SuperCom.CopyByteArrayToString(ref sRet, m_FileData.FileName);
				return sRet;
			}
			set{
				// The helper writes the string into the fixed FileName array of the local copy,
				// not into native memory.
				SuperCom.CopyStringToByteArray(ref m_FileData.FileName, value);
			}
		}

		public Int32 RetCode 
		{
			get { return m_RetCode; }
			set { m_RetCode = value;}
		}

		public OnFileEventArgs(Int32 Com, Int16 Action, Int32 Data, IntPtr pFileData, Int32 RetCode)
		{
			m_CommId   = Com;
			m_Action   = Action;
			m_Data     = Data;
			// pFileData must point to a full TFDATA laid out as declared above; the structure is
			// copied from it once, here.
			m_FileData = (SuperCom.TFDATA)Marshal.PtrToStructure(pFileData, typeof(SuperCom.TFDATA));
			m_RetCode  = RetCode;
		}
	}

	public class OnConnectEventArgs : System.EventArgs
	{
		private Int32  m_CommId;
		private Int16  m_Action;
		private Int32  m_Data;
		private Int32  m_RetCode;

		public Int32 ComId
		{
			get { return m_CommId; }
		}
		public Int16 Action 
		{ 
			get { return m_Action; }
		}

		public Int32 Data 
		{ 
			get { return m_Data; }
		}

		public Int32 RetCode 
		{
			get { return m_RetCode; }
			set { m_RetCode = value;}
		}

		public OnConnectEventArgs(Int32 Com, Int16 Action, Int32 Data, Int32 RetCode)
		{
			m_CommId   = Com;
			m_Action   = Action;
			m_Data     = Data;
			m_RetCode  = RetCode;
		}
	}

	/// <summary>
	/// Carries a copy of a received data packet for one port. RetCode starts at 0.
	/// </summary>
	public class OnDataPacketEventArgs : System.EventArgs
	{
		private Int32  m_CommId;
		private OnDataPacketEventCode m_Action;
		private Int32  m_RetCode;
		private byte[] m_RxData;

		public Int32 ComId
		{
			get { return m_CommId; }
		}
		public OnDataPacketEventCode Action 
		{ 
			get { return m_Action; }
		}

		public Int32 RetCode 
		{
			get { return m_RetCode; }
			set { m_RetCode = value;}
		}

		public byte[] RxData 
		{ 
			get { return m_RxData; }
		}

		public OnDataPacketEventArgs(Int32 Com, OnDataPacketEventCode Action, byte[] DataBuffer, Int32 DataCount)
		{
			m_CommId   = Com;
			m_RetCode  = 0;
			m_Action   = Action;
			// Only the first DataCount bytes of DataBuffer are copied, so the buffer must hold at
			// least that many. DataCount 0 gives an empty array, a negative count throws
			// OverflowException, and a short buffer throws IndexOutOfRangeException in the loop.
			m_RxData = new byte[DataCount];
			for(int i=0; i<DataCount; i++)
			{
				m_RxData[i] = DataBuffer[i];
			}
		}
	}

	public class OnPlugEventArgs : System.EventArgs
	{
		private OnPlugEventCode m_EventCode;
		private string m_Name;
		private Int32 m_Data;
		private Int32  m_RetCode;

		public OnPlugEventCode EventCode 
		{
			get { return m_EventCode; }
		}

		public string Name 
		{
			get { return m_Name; }
		}

		public Int32 Data 
		{ 
			get { return m_Data; }
		}
		public Int32 RetCode 
		{
			get { return m_RetCode; }
			set { m_RetCode = value;}
		}

		/// <summary>
		/// Plug events carry no port number, only an event code, a name and a data value.
		/// </summary>
		public OnPlugEventArgs(OnPlugEventCode EventCode, IntPtr pszName, Int32 Data)
		{
			m_RetCode   = 0;
			m_EventCode = EventCode;
			m_Data  = Data;
			// The name is copied as an ANSI string at construction. A zero pointer gives a null
			// Name.
			m_Name = Marshal.PtrToStringAnsi(pszName);
		}
	}

	/// <summary>
	/// pParam is kept raw and read lazily. ScrPos reads it as a TSCRPOS and Msg as a UTF-16 string,
	/// and the handler chooses which one fits the event.
	/// </summary>
	public class OnTerminalEventArgs : System.EventArgs
	{
		private Int32  m_CommId;
		private Int32  m_EventCode;
		private Int32  m_RetCode;
		private Int16  m_wParam;
		/// <summary>
		/// m_ScrPosCnt is 0 until ScrPos is first read or set, and 1 after that. It stops a second
		/// read from native memory from overwriting a value the handler has set.
		/// </summary>
		private Int16 m_ScrPosCnt;
		private SuperCom.TSCRPOS m_ScrPos;
		private byte[] m_Msg;
		private IntPtr m_pParam = System.IntPtr.Zero;
		
		public Int32 ComId
		{
			get { return m_CommId; }
		}
		public Int32 EventCode 
		{ 
			get { return m_EventCode; }
		}

		public Int32 RetCode 
		{
			get { return m_RetCode; }
			set { m_RetCode = value;}
		}
		public SuperCom.TSCRPOS ScrPos 
		{
			// On the first read the position comes from pParam, or defaults to (1, 1) when pParam
			// is zero. Later reads return the cached value.
			get { if(m_ScrPosCnt == 0)
				  {
					if(m_pParam != System.IntPtr.Zero)
						m_ScrPos = (SuperCom.TSCRPOS)Marshal.PtrToStructure(m_pParam, typeof(SuperCom.TSCRPOS));
					else
					{
						m_ScrPos.X = 1;
						m_ScrPos.Y = 1;
					}
				  }
				  m_ScrPosCnt = 1;
				  return m_ScrPos; 
			}
			// Setting the position marks it as loaded, so later reads return this value and
			// ReturnStructureDataBackToSuperCom can write it back.
			set { m_ScrPos = value;
				m_ScrPosCnt = 1;}
		}
		public byte[] Msg 
		{ 
			get 
			{ 
				// Decoded once and cached, so pParam is read as a string only on the first access.
				if(m_Msg == null)
				{ 
					m_Msg = SuperCom.StringToByteArray(Marshal.PtrToStringUni(m_pParam));
				}
				return m_Msg;
			}
		}

		public Int16 wParam 
		{ 
			get { return m_wParam; }
		}

		public IntPtr pParam 
		{ 
			get { return m_pParam; }
		}

		/// <summary>
		/// Writes the cached position back to pParam so the driver sees changes the handler made.
		/// Nothing is written when pParam is zero or ScrPos was never read or set.
		/// </summary>
		public void ReturnStructureDataBackToSuperCom()
		{
			if((m_pParam != System.IntPtr.Zero) && (m_ScrPosCnt == 1))
			{
				SuperCom.TSCRPOS S =(SuperCom.TSCRPOS)Marshal.PtrToStructure(m_pParam, typeof(SuperCom.TSCRPOS));
				// fDeleteOld is false because TSCRPOS holds only two Int16 values and owns no
				// native memory.
				Marshal.StructureToPtr(m_ScrPos, m_pParam, false);
			}
		}

		public OnTerminalEventArgs(Int32 Com, Int32 Action, Int16 wParam, IntPtr pParam)
		{
			m_CommId   = Com;
			m_RetCode   = 0;
			m_EventCode  = Action;
			m_wParam = wParam;
			m_pParam = pParam;
		}
	} 

	/// <summary>
	/// All state is static, so one window per process is subclassed. Only the first instance
	/// created with a nonzero handle installs the hook; later instances change nothing.
	/// </summary>
	public class EventHelper
	{
		#region Windows Constants, Imports and Events
		/// <summary>
		/// Index -4 is the GWL_WNDPROC slot in the Get/SetWindowLong functions, where the window
		/// procedure is stored.
		/// </summary>
		private const int GWL_WNDPROC = -4;

		[DllImport("user32", EntryPoint="GetWindowLong", 
			 CallingConvention = CallingConvention.StdCall)]
		static extern int GetWindowLong(IntPtr hwnd, int nIndex);

		[DllImport("user32", EntryPoint="GetWindowLongPtr", 
			 CallingConvention = CallingConvention.StdCall)]
		static extern IntPtr GetWindowLongPtr(IntPtr hwnd, int nIndex);

		[DllImport("user32", EntryPoint="SetWindowLongPtr", 
			 CallingConvention = CallingConvention.StdCall)]
		static extern IntPtr SetWindowLongPtr(IntPtr hwnd, int nIndex, IntPtr dwNewLong);

		[DllImport("user32", EntryPoint="SetWindowLong", 
			 CallingConvention = CallingConvention.StdCall)]
		static extern int SetWindowLong(IntPtr hwnd, int nIndex, IntPtr dwNewLong);

		[DllImport("user32", EntryPoint="SetWindowLong", 
			 CallingConvention = CallingConvention.StdCall)]
		static extern int SetWindowLong(IntPtr hwnd, int nIndex, WNDPROC pWndProc);

		/// <summary>
		/// The procedure pointer is read back as a WNDPROC delegate, so it can be compared with
		/// stm_SubWndProc to check whether the window still runs this class's procedure.
		/// </summary>
		[DllImport("user32", EntryPoint="GetWindowLongW", 
			 CallingConvention = CallingConvention.StdCall, 
			 ExactSpelling=true)]
		static extern WNDPROC GetWindowProc(IntPtr hwnd, int nIndex);

		[DllImport("user32", EntryPoint="CallWindowProc", 
			 CallingConvention = CallingConvention.StdCall)]
		static extern int CallWindowProc(IntPtr WndProc, 
			IntPtr hwnd, int msg, int wParam, int lParam);

		public delegate int WNDPROC(IntPtr hwnd, int msg, int wParam, int lParam);

		#endregion

		#region private members

		/// <summary>
		/// The procedure found when subclassing started. Every message is forwarded to it, and it
		/// is restored on message 2 or in the finalizer.
		/// </summary>
		static IntPtr stm_SuperComWndProc;
		/// <summary>
		/// Held in a static field so the delegate behind the native function pointer is not
		/// garbage-collected while the window can still call it.
		/// </summary>
		static WNDPROC stm_SubWndProc;
		static IntPtr stm_hWindowHandle;
		
		#endregion

		#region constructor

		public EventHelper(IntPtr hWindowHandle)
		{
			// A zero handle is ignored, and once a handle is stored, further constructor calls
			// leave the hook alone.
			if(stm_hWindowHandle == System.IntPtr.Zero && hWindowHandle != System.IntPtr.Zero)
			{
				stm_hWindowHandle = hWindowHandle;
				// A 64-bit process reads the whole procedure pointer with GetWindowLongPtr.
				stm_SuperComWndProc = IntPtr.Size == 8 ? GetWindowLongPtr(hWindowHandle, GWL_WNDPROC) : new System.IntPtr(GetWindowLong(hWindowHandle, GWL_WNDPROC));
				// The delegate is stored before its pointer is installed, so the native side never
				// holds a pointer to an unreferenced delegate.
				stm_SubWndProc = new WNDPROC(SubWindowProc);
				SetWndProc(hWindowHandle, Marshal.GetFunctionPointerForDelegate(stm_SubWndProc));
			}
		}
		
		#endregion

		#region private Methods

		/// <summary>
		/// Sets the window procedure, with SetWindowLongPtr in a 64-bit process so the whole
		/// pointer is written.
		/// </summary>
		private static void SetWndProc(IntPtr hwnd, IntPtr proc)
		{
			if(IntPtr.Size == 8)
				SetWindowLongPtr(hwnd, GWL_WNDPROC, proc);
			else
				SetWindowLong(hwnd, GWL_WNDPROC, proc);
		}

		/// <summary>
		/// Calls the original SuperCom Windows procedure
		/// </summary>
		private static Int32 CallSuperComWndProc(Int32 msg, Int32 wParam, Int32 lParam)
		{
			int Result= 0;
			// With no saved procedure, messages get the result 0.
			if(stm_SuperComWndProc != System.IntPtr.Zero)
			{
				// The saved handle is used instead of SubWindowProc's hwnd argument, which matches
				// because only one window is subclassed.
				Result = CallWindowProc(stm_SuperComWndProc, stm_hWindowHandle, msg, wParam, lParam);
			}
			return Result;
		}
		
		/// <summary>
		/// Handles the Window procedure
		/// </summary>
		protected static Int32 SubWindowProc(IntPtr hwnd, Int32 msg, Int32 wParam, Int32 lParam)
		{

			//Restore the original SuperCom Windows procedure
			if(msg == 2)	//WM_DESTROY
			{
				// The original procedure is put back only if the window still uses this class's
				// procedure, so a subclass installed later is not removed. Setting stm_SubWndProc
				// to null stops the finalizer from restoring a second time.
				if(stm_SubWndProc != null
					&& stm_SubWndProc == GetWindowProc(stm_hWindowHandle, GWL_WNDPROC))
				{
					SetWndProc(stm_hWindowHandle, stm_SuperComWndProc);
					stm_SubWndProc = null;
				}
			}
		
			// Message 2 is also forwarded after the restore, so the saved procedure still handles
			// its own teardown.
			return CallSuperComWndProc(msg, wParam, lParam);
		}
		
		#endregion

		#region destructor
		~EventHelper()
		{
			// Covers the case where the instance is collected before the window receives message
			// 2. Any instance's finalizer can undo the shared hook, since the state is static.
			if(stm_SubWndProc != null
				&& stm_SubWndProc == GetWindowProc(stm_hWindowHandle, GWL_WNDPROC))
				SetWndProc(stm_hWindowHandle, stm_SuperComWndProc);
		}
		#endregion
	} //END of EventHelper

	public class EventOnComm	
	{
		public delegate void OnCommEvent(OnCommEventArgs e); /// Delegate for the ONCOMM event 

		/// <summary>
		/// One lock guards the static slot table, the shared callback and every instance's connect
		/// state. Monitor locks are reentrant, so ReConnectEvent can take it again inside add and
		/// the constructor.
		/// </summary>
		static private object csOnComm = new object();

		/// <summary>
		/// The first nonzero window handle given to any instance is kept and used for the callbacks
		/// of all ports.
		/// </summary>
		static private IntPtr stm_wndHandle = System.IntPtr.Zero;
		private Int32 m_CommId;

		private event OnCommEvent m_eventHandler;
		/// Delegate for the ONCOMM event 
		public event OnCommEvent OnComm {
			// The combined delegate is written back so the static callback sees the change; a
			// port not hooked yet is hooked by the add.
			add 
			{
				lock(csOnComm)
				{
					m_eventHandler += value;
					// Once connected, the port's slot already points into the driver callback
					// path, so only the combined delegate needs storing. Otherwise a connection is
					// tried, which succeeds only if ComValid now reports the port.
					if(m_UserEventProc != System.IntPtr.Zero)
						stEvArray[m_CommId] = m_eventHandler;
					else
						ReConnectEvent();
				}
			}
			remove
			{
				lock(csOnComm)
				{
					if(m_eventHandler != null)
					{
						m_eventHandler -= value;
						// If the last handler is removed, the slot becomes null while the port
						// stays hooked, and stUserEventProc then returns 0 without calling
						// anything.
						if(m_UserEventProc != System.IntPtr.Zero)
							stEvArray[m_CommId] = m_eventHandler;
					}
				}
			}
		}

		/// <summary>
		/// Nonzero exactly while this instance is connected. ReConnectEvent and DisConnectEvent
		/// both test it so that neither runs twice.
		/// </summary>
		private IntPtr m_UserEventProc;
		/// <summary>
		/// One static delegate serves every port and is never released, which keeps its function
		/// pointer valid for the whole process.
		/// </summary>
		static private SuperCom.PUSEREVENTPROC stcbUserEventProc = null;
		static private IntPtr stintUserEventProc = System.IntPtr.Zero;
		static private int stUseCount = 0;
		/// <summary>
		/// Indexed by port number. Only stUserEventProc reads it; it turns the Com byte of a driver
		/// callback into the handler for that port.
		/// </summary>
		static private  OnCommEvent[]  stEvArray = null;
		/// <summary>
		/// The event procedure that was installed before this instance hooked the port.
		/// DisConnectEvent puts it back.
		/// </summary>
		private SuperCom.PUSEREVENTPROC cbPrevUserEventProc;

		//
		// Constructor with Com as param and obtainig fuction pointers
		//
		public EventOnComm(Int32 Com, IntPtr hWindowHandle, OnCommEvent eventHandler)
		{
			m_CommId = Com; // Port number is the first parameter of the constructor  
			lock(csOnComm)
			{
				// The table is created once and shared, so a second instance for the same port
				// overwrites the first one's slot.
				if (stEvArray == null)
				{
					// Sized 256, so Com may be 0..255.
					stEvArray = new OnCommEvent[256];	// MAX_COMPORT+1
					for(int i=0; i<256; i++)
					{
						stEvArray[i] = null; 
					}
				}

				if (stm_wndHandle == System.IntPtr.Zero)
				{
					stm_wndHandle = hWindowHandle;
				}
	
				// If the port is not valid yet, the handler is only stored and the connection is
				// left to a later ReConnectEvent call.
				Subscribe(eventHandler); // All other parameters are stored for late use
			}	
		}

		~EventOnComm()
		{
			UnSubscribe();
		}


		#region AddFunction/RemoveFunction
		private void Subscribe(OnCommEvent eventHandler)
		{
			m_eventHandler = eventHandler;

			//Event hookup only if port is already assigned
			//otherwise, it will be hooked up in Port_Open method
			ReConnectEvent();
		}

		private void UnSubscribe()
		{
			DisConnectEvent();
			m_eventHandler = null;
		}
		
		public void ReConnectEvent()
		{
			lock(csOnComm)
			{
				// Connects only when there is a handler, ComValid returns 1 for the port and this
				// instance is not connected yet. If any of these fails, the call does nothing.
				if(m_eventHandler != null && SuperCom.ComValid(m_CommId) == 1 && m_UserEventProc == System.IntPtr.Zero)
				{
					stUseCount++;
					{
						// The shared delegate and its function pointer are created on the first
						// connection of any port and reused by all later ones.
						if(stcbUserEventProc == null)
						{
							stcbUserEventProc = new SuperCom.PUSEREVENTPROC(stUserEventProc);
							stintUserEventProc = Marshal.GetFunctionPointerForDelegate(stcbUserEventProc);
						}

						m_UserEventProc = SuperCom.GetCallBackPtr(m_CommId, 
																  1, 
																  stm_wndHandle, 
																  stintUserEventProc); // GetCallBackPtr with UserEvent as param of EventOnComm
						// The slot is filled before ComGetSetEventProc installs the procedure, so
						// the first callback already finds the handler.
						stEvArray[m_CommId] = m_eventHandler;
						cbPrevUserEventProc = SuperCom.ComGetSetEventProc(m_CommId, m_UserEventProc);
					}
				}
			}
		}

		/// <summary>
		/// The port's driver hooks and slot are removed when its instance disconnects, while other
		/// ports stay connected.
		/// </summary>
		public unsafe void DisConnectEvent()
		{
			lock(csOnComm)
			{
				if(m_UserEventProc != System.IntPtr.Zero)
				{
					// The count never goes below 0.
					if(stUseCount>0)
						stUseCount--;

					stEvArray[m_CommId] = null;
					// The driver's procedure is restored and the delegate removed only while the
					// port is still valid. The slot and m_UserEventProc are cleared in either
					// case.
					if(SuperCom.ComValid(m_CommId) == 1)
					{
						SuperCom.ComGetSetEventProc(m_CommId, cbPrevUserEventProc);
						SuperCom.ComDelegate(m_CommId, 1 | SuperCom.ExtraBitsForDelegates, System.IntPtr.Zero, (SuperCom.PUSEREVENTPROC)null);
					}
					// Clearing the pointer lets a later ReConnectEvent hook the port again.
					m_UserEventProc = System.IntPtr.Zero;
				}
			}
		}
		#endregion

		public IntPtr UserEventProc
		{
			get 
			{
				IntPtr hPtr;
				lock(csOnComm)
				{
					hPtr = m_UserEventProc; 
				}
				return hPtr;
			}
		}

		static private Int32 stUserEventProc(Byte Com ,Int32 SComEvents)
		{ 
			Int32 ret = 0;

			OnCommEvent oceh;

			lock(csOnComm)
	  		{
				// The handler is read under the lock and called after leaving it, so handler code
				// runs without holding csOnComm.
				oceh = stEvArray[(Int32)Com];  
			}
			if (oceh != null)
			{
				// For example, 0x02000004 becomes 0x02000005 before it reaches the handler.
				if ((SComEvents & 0x02000000) == 0x02000000)  // Create a READ event  #Upd V9.1.150
					SComEvents |= 0x00000001;

				OnCommEventArgs EA = new OnCommEventArgs(Com, (OnCommEventCode)SComEvents, System.IntPtr.Zero, ret);
				// Events whose code is 0 are not passed to the handler, and the callback then
				// returns 0.
				if((int )EA.EventCode != 0)
				{
					//#Add V3.8.0
					oceh(EA);
				}

				// The handler's RetCode, which is 0 unless it was set, is what the driver
				// receives.
				ret = EA.RetCode;
			}
			return(ret);
		}// END stUserEventProc
	} // END EventOnComm
	#endregion

}// END NameSpace SYRAVIO.COMM
