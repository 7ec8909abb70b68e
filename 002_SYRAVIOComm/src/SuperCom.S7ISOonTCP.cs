/*
 * Declares managed bindings and a few helpers for a native library, P_S7ISOTCP.DLL, that talks to
 * S5 and S7 PLCs over ISO-on-TCP. Constants give configuration keys, event bits, error codes, area
 * codes and block types, and the extern declarations forward calls straight to the library's entry
 * points. Most calls take an int Com as their first argument. The multi-item request functions
 * instead pass around the IntPtr returned by RS_S7RequestCreate. The managed helpers S7GetBlocks,
 * S7GetBlockInfo, S7GetBlockInfo2 and S7GetPlcCPUInfo follow one pattern: allocate a buffer, call
 * the native function, copy fields into managed types only when the result is non-negative, then
 * return the native code.
 */
namespace SYRAVIO.Comm
{
	using System.Runtime.InteropServices;
	
	public partial class SuperCom
	{
		public partial class S7ISOonTCP
		{
			#region CONSTANTS
			// CONSTANTS COMMON TO S5/S7
			public const long INVALID_RET_CODE = -1;
			/// <summary>
			/// TCP port for ISO-on-TCP connections.
			/// </summary>
			public const int ISO_PORT = 102;
			/// <summary>
			/// PLC family codes; DEF_CONFIG_STRING uses PLC=3, which is PLC_S7_300.
			/// </summary>
			public const int PLC_S5 = 1;
			public const int PLC_S7_200 = 2;
			public const int PLC_S7_300 = 3;
			public const int PLC_S7_400 = 4;

			// CONSTANTS FOR EVENTS FEATURE -------------------------
			public const int EV_S7 = 0x40000000;
			public const int EV_S7_REQ_CREATED = 1;
			public const int EV_S7_REQ_TRANSMIT = 2;
			public const int EV_S7_REQ_WAITRESPONSE = 4;
			public const int EV_S7_REQ_FAILED = 8;
			public const int EV_S7_REQ_SUCCEEDED = 0x0010;
			public const int EV_S7_REQ_GOTDATA = 0x0020;
			public const int EV_S7_REQ_COMPLETED = 0x0100;
			public const int BREAK_S7 = -1;
			// ------------------------------------------------------

			// CONSTANTS FOR CONFIGURATION FUNCTIONS RELATED TO S7 -
			public const string SET_LOCAL_TSAP = "LTSAP";
			public const string SET_REMOTE_TSAP = "RTSAP";
			public const string SET_BLOCKSIZE = "BLOCK";
			public const string SET_PLCTYPE = "PLC";
			/// <summary>
			/// These numeric defaults are not referenced by DEF_CONFIG_STRING, which writes its own
			/// BLOCK and RTO values literally.
			/// </summary>
			public const int DEF_BLOCKSIZE = 512;
			public const int DEF_RESPONSE_TIMEOUT = 1000;
			// ------------------------------------------------------

			// CONSTANTS RELATED TO S7 ERROR STRINGS ----------------
			public const int MIN_CONFIG_STRING_BUFFER = 128;
			public const string SET_RESPONSE_TIMEOUT = "RTO";
			public const string SET_ONECHAR_TIMEOUT = "CTO";
			public const string SET_EVENTS = "EVENTS";

			// Default configuration of SuperCom ISOonTCP
			public const string DEF_CONFIG_STRING = "LTSAP=;RTSAP=;BLOCK=1024;RTO=5000;CTO=1000;PLC=3;EVENTS=0;";
			/// <summary>
			/// Each error code is paired with a string that starts with the same negative number,
			/// for example -9999 and "-9999, TIMEOUT".
			/// </summary>
			public const int ERRUSERBREAK = -9008;
			public const string S7_ERR_STR_ERRUSERBREAK = "-9008, USERBREAK";
			public const int S7_ERR_TIMEOUT = -9999;
			public const string S7_ERR_STR_TIMEOUT = "-9999, TIMEOUT";
			public const int S7_ERR_NOTCONNECTED = -9050;
			public const string S7_ERR_STR_NOTCONNECTED = "-9050, NOT CONNECTED";
			public const int S7_ERR_WRONGPARAMETER = -9051;
			public const string S7_ERR_STR_WRONGPARAMETER = "-9051, WRONG PARAMETER";
			public const int S7_ERR_COMMUNICATION = -9052;
			public const string S7_ERR_STR_COMMUNICATION = "-9052, COMMUNICATION";
			public const int S7_ERR_BUFFERSIZE = -9053;
			public const string S7_ERR_STR_BUFFERSIZE = "-9053, BUFFERSIZE";
			/// <summary>
			/// Marks a request the PLC rejected; the PLC's own code for a request is read
			/// separately through RS_S7RequestGetPLCCode.
			/// </summary>
			public const int S7_ERR_PLCCODE = -9060;
			public const string S7_ERR_STR_PLCCODE = "-9060, PLC returned error code";
			public const int S7_ERR_INVDATASIZE = -9061;
			public const string S7_ERR_STR_INVDATASIZE = "-9061, INVALID DATASIZE";
			public const int S7_ERR_INVALIDADDRESS = -9062;
			public const string S7_ERR_STR_INVALIDADDRESS = "-9062, INVALID ADDRESS";
			public const int S7_ERR_ITEMNOTDEFINED = -9063;
			public const string S7_ERR_STR_ITEMNOTDEFINED = "-9063, ITEM NOT DEFINED";
			public const int S7_ERR_CURRENTLY_NOT_ALLOWED = -9065;
			public const string S7_ERR_STR_CURRENTLY_NOT_ALLOWED = "-9065, CURRENTLY NOT ALLOWED";
			public const int S7_ERR_HARDWARE_FAULT = -9066;
			public const string S7_ERR_STR_HARDWARE_FAULT = "-9066, HARDWARE FAULT";
			public const int S7_ERR_INVALID_DATATYPE = -9067;
			public const string S7_ERR_STR_INVALID_DATATYPE = "-9067, DATATYPE NOT VALID";
			public const int S7_ERR_INCORRECT_PACKET = -9068;
			public const string S7_ERR_STR_INCORRECT_PACKET = "-9068, INCORRECT PACKET";
			public const int S7_ERR_INCORRECT_CPU = -9069;
			public const string S7_ERR_STR_INCORRECT_CPU = "-9069, THIS CPU DOES NOT SUPPORT REQUESTS";

			/// <summary>
			/// Errors in the -9080 range come from opening a session or link, unlike the -9050 and
			/// -9060 groups above, which come from data exchange.
			/// </summary>
			public const int S7_ERR_OPEN_INV_COMTYPE		= -9080;
			public const string S7_ERR_OPEN_STR_INV_COMTYPE = "-9080, INVALID COMTYPE";
			public const int S7_ERR_OPEN_COMMID_IN_USE		= -9081;
			public const string S7_ERR_OPEN_STR_COMMID_IN_USE = "-9081, COMMID IS IN USE";
			public const int S7_ERR_OPEN_PLC_NOT_REPLIED			= -9082;
			public const string S7_ERR_OPEN_STR_PLC_NOT_REPLIED =
				"-9082, REMOTE PLC HAS NOT REPLIED - CHECK TSAP";
			public const int S7_ERR_OPEN_PLC_NOT_FOUND				= -9083;
			public const string S7_ERR_OPEN_STR_PLC_NOT_FOUND			= "-9083, REMOTE PLC TCP/IP SERVER NOT FOUND - CHECK IP, PORT";

			//
			// Area codes for S7. These codes just belong to the S7RequestAdd function.
			// Since S7/S5 protocol is used only to access PLC memory, you cannot used these codes
			// to determine a memory address corresponding to an item.
			//
			
			public const int ORG_DB = 0x01;
			public const int ORG_MB = 0x02;
			public const int ORG_FLAGS = 0x02;
			public const int ORG_INPUT = 0x03;
			public const int ORG_OUTPUT = 0x04;
			public const int ORG_PB = 0x05;
			public const int ORG_COUNTER = 0x06;
			public const int ORG_TIMER = 0x07;
			public const int ORG_SYSTEM = 0x08;
			public const int ORG_MEMORY = 0x09;
			public const int ORG_EDB = 0x0A;
			public const int ORG_EPB = 0x0B;

			/// <summary>
			/// 0x8000 lies above every area code, the highest of which is 0x0B, so it sets a bit
			/// the area codes never use. ORG_REQ_IN_BYTES adds no bit.
			/// </summary>
			public const int ORG_REQ_IN_BYTES = 0x0000;
			public const int ORG_REQ_IN_BITS = 0x8000;

			//
			// The return code you get with the S7RequestedItemRetCode function is either zero (if there is no error), or holds one of the following values.
			//
			// Note: Meaning of every error code is related to the PLC you communicate with. If it returns an error, the PLCCode is a hexadecimal code departing from 0x80.
			//
			// The S7RequestGetRetCode and S7RequestedItemRetCode return error codes beginning from -9000 when there is an error.
			//

			public const int REQUEST_TYPE_WRITE = 1;
			public const int REQUEST_TYPE_FETCH = 2;
			public const int REQUEST_TYPE_READ = 3;

			/// <summary>
			/// Same values as the ExtractedDataType enum members, kept as plain ints.
			/// </summary>
			public const int LAST_DATATYPE_NONE = 0;
			public const int LAST_DATATYPE_BITS = 1;
			public const int LAST_DATATYPE_BYTES = 2;
			public const int LAST_DATATYPE_WORDS = 3;
			public const int LAST_DATATYPE_DWORDS = 4;
			//extracted data types

			//
			// BLOCK TYPES
			//
			public const char BLOCK_TYPE_OB = '8';
			public const char BLOCK_TYPE_DB = 'A';
			public const char BLOCK_TYPE_SDB = 'B';
			public const char BLOCK_TYPE_FC = 'C';
			public const char BLOCK_TYPE_SFC = 'D';
			public const char BLOCK_TYPE_FB = 'E';
			public const char BLOCK_TYPE_SFB = 'F';

			/// <summary>
			/// RS_S7RequestExtractedDataType returns this enum directly, so its underlying int
			/// values must keep matching what the native side returns.
			/// </summary>
			public enum ExtractedDataType
			{
				LAST_DATATYPE_NONE = 0,
				LAST_DATATYPE_BITS = 1,
				LAST_DATATYPE_BYTES = 2,
				LAST_DATATYPE_WORDS = 3,
				LAST_DATATYPE_DWORDS = 4			//extracted data types
			}

			public const string S7_GETCOMMSTATEDATA_OPT_ONLY8BITCLOCKS = "ONLY8BITCLOCKCOUNTERS";
			public const string S7_GETCOMMSTATEDATA_OPT_ONLY16BITCLOCKS = "ONLY16BITCLOCKCOUNTERS";

			/// <summary>
			/// Distinct bits 1, 2, 4 and 8, so they can be ORed together: ETHERNET | COMPONENT
			/// gives 5. They are declared long, so passing them to an int parameter needs an
			/// explicit cast.
			/// </summary>
			public const long S7_GETINFO_ETHERNET = 1;
			public const long S7_GETINFO_PROTECTION = 2;
			public const long S7_GETINFO_COMPONENT = 4;
			public const long S7_GETINFO_SYSAREA = 8;

			#endregion

			// Returns Shifted Version number in short format (VV.RR)
			// High 8 bits is Major version, Low 8 bits is Minor version
			// ex. returns 0x0101 which means v1.01
			//     returns 0x0115 which means v1.15
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7GetVersion",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static short RS_S7GetVersion();	

			/// <summary>
			/// Takes the configuration string as a byte array, like RS_S7OpenLink.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7GetSetConfig",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static byte RS_S7GetSetConfig(int Com, byte[] pszConfigString);

			/// <summary>
			/// Session calls return a single byte rather than one of the negative int error codes.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7OpenSession",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static byte RS_S7OpenSession(int Com);

			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7Ready",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static byte RS_S7Ready(int Com);

			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7CloseSession",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static byte RS_S7CloseSession(int Com);

			/// <summary>
			/// pdwLen is passed by reference so the native side can update it; pBuffer receives the
			/// fetched bytes.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7Fetch",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7Fetch(int Com, int dwArea, int dwAddress, ref int pdwLen, byte[] pBuffer);

			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7Write",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7Write(int Com, int dwArea, int dwAddress, int dwLen, byte[] pBuffer);

			/// <summary>
			/// Converts an error code, such as one of the S7_ERR_* values, into text written into
			/// pszBuffer, limited to dwBufferSize bytes.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7ErrorString",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7ErrorString(int ErrorCode, byte[] pszBuffer, int dwBufferSize);

			//
			// S5 READ/WRITE functions are the same with S7's.
			//

			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7Fetch",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S5Fetch(int Com, int dwArea, int dwAddress, ref int pdwLen, byte[] pBuffer);

			/// <summary>
			/// Bound to the RS_S7Write entry point, and RS_S5Fetch to RS_S7Fetch, so S5 and S7
			/// calls reach identical native code.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7Write",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S5Write(int Com, int dwArea, int dwAddress, int dwLen, byte[] pBuffer);

			//
			// The internal S7 routines store data using LoByte HiByte. 
			// The following functions provide you an easy way to convert to 
			// PC order, or vice versa.
			//
			// "PLC to PC", "PC to PLC"
			//
			// Note that PC is an iapx86 family based PC ...
			//
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7TOPLC",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static short RS_S7TOPLC(short w);	

			/// <summary>
			/// Counterpart of RS_S7TOPLC, converting a word from PLC byte order to PC order.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7TOi386",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static short RS_S7TOi386(short w);

			//
			// If you don't want to use above functions, SuperCom also has the following functions.
			//
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7SwapWord",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static short RS_S7SwapWord(short w);	

			/// <summary>
			/// Double-word and double versions of RS_S7SwapWord, for 32-bit and 64-bit values read
			/// from or written to the PLC.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7SwapDWord",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7SwapDWord(int w);
	
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7SwapDouble",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static double RS_S7SwapDouble(double w);

			//
			// Reads block list information.
			// 
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7GetBlocks",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public static extern int RS_S7GetBlocks(int Com, System.IntPtr pBlocks, ref int pdwBlockCount);	
	
			/// <summary>
			/// pBlock must point to unmanaged memory of at least the CTDATA_BLOCK_INFO size;
			/// S7GetBlockInfo allocates it.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7GetBlockInfo",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public static extern int RS_S7GetBlockInfo(int Com, System.IntPtr pBlock, short wBlockNumber);

			/// <summary>
			/// Takes the block type as a short in addition to the number; S7GetBlockInfo2 casts
			/// S7_BLOCKTYPE to short for it.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7GetBlockInfo2",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public static extern int RS_S7GetBlockInfo2(int Com, System.IntPtr pBlock, 
				short wBlockNumber, short BlockType);

			/// <summary>
			/// Lists the PLC's blocks into a new TDBDIRENTRY array sized to the count the native
			/// call reports. On a negative result Blocks is left as the caller passed it and only
			/// the code is returned.
			/// </summary>
			public static int S7GetBlocks(int Com, ref TDBDIRENTRY[] Blocks)
			{
				// nCount is both the capacity handed to the native call (128 entries) and, passed
				// by reference, the number of entries it reports back.
				int				nCount		= 128;
				// 4 bytes per entry, from the Size=4 layout of CTDBDIRENTRY, so the buffer is 128
				// * 4 = 512 bytes.
				int				nSize		= Marshal.SizeOf(typeof(CTDBDIRENTRY));
				
				System.IntPtr intPtr			= Marshal.AllocHGlobal(nCount * nSize);
				int				nRet			= RS_S7GetBlocks(Com, intPtr, ref nCount);
				
				// Only a non-negative native result counts as success.
				if(nRet >= 0)
				{
					Blocks					= new TDBDIRENTRY[nCount];

					for(int i = 0; i < nCount; i++)
					{
						// Entry i starts 4 * i bytes into the buffer; going through ToInt64 keeps
						// the address arithmetic the same on 32-bit and 64-bit processes.
						System.IntPtr		intPtrEntry	= new System.IntPtr(intPtr.ToInt64() + (nSize * i));
						CTDBDIRENTRY		cBlock		= (CTDBDIRENTRY)Marshal.PtrToStructure(intPtrEntry, typeof(CTDBDIRENTRY));

						// Only the first type byte is used; Type2 is not copied. Length is copied
						// raw, still in 32-byte units.
						Blocks[i].BlockType			= (S7_BLOCKTYPE)(cBlock.Type);
						Blocks[i].Length			= cBlock.Length;
					}
				}

				// The unmanaged buffer is freed on both the success and the failure path before
				// the native code is returned.
				Marshal.FreeHGlobal(intPtr);
				return nRet;
			}

			/// <summary>
			/// Reads information for one block number into BlockInfo through a temporary unmanaged
			/// buffer. Fields are copied only when the native call returns non-negative; otherwise
			/// BlockInfo is unchanged.
			/// </summary>
			public static int S7GetBlockInfo(int Com, ref TDATA_BLOCK_INFO BlockInfo, short wBlockNumber)
			{
				int				nSize		= Marshal.SizeOf(typeof(CTDATA_BLOCK_INFO));

				System.IntPtr intPtr			= Marshal.AllocHGlobal(nSize);
				int				nRet			= RS_S7GetBlockInfo(Com, intPtr, wBlockNumber);

				if(nRet >= 0)
				{
					CTDATA_BLOCK_INFO			cBlockInfo	= (CTDATA_BLOCK_INFO)Marshal.PtrToStructure(intPtr, typeof(CTDATA_BLOCK_INFO));

					// Only the first of the two type bytes becomes the managed block type.
					BlockInfo.Type				= (S7_BLOCKTYPE)(cBlockInfo.Type[0]);
					BlockInfo.Number			= cBlockInfo.Number;
					BlockInfo.Length			= cBlockInfo.Length;
					// Name is a fixed 9-byte field, converted to a string by ByteArrayToString.
					BlockInfo.Name				= ByteArrayToString(cBlockInfo.Name);
				}
				
				Marshal.FreeHGlobal(intPtr);
				return nRet;
			}

			/// <summary>
			/// Same as S7GetBlockInfo, but it also tells the native call which block type to look
			/// up, so blocks of different types with the same number can be told apart.
			/// </summary>
			public static int S7GetBlockInfo2(int Com, ref TDATA_BLOCK_INFO BlockInfo, short wBlockNumber, S7_BLOCKTYPE BlockType)
			{
				int				nSize		= Marshal.SizeOf(typeof(CTDATA_BLOCK_INFO));

				System.IntPtr intPtr			= Marshal.AllocHGlobal(nSize);
				int				nRet			= RS_S7GetBlockInfo2(Com, intPtr, wBlockNumber, (short)BlockType);

				if(nRet >= 0)
				{
					CTDATA_BLOCK_INFO			cBlockInfo	= (CTDATA_BLOCK_INFO)Marshal.PtrToStructure(intPtr, typeof(CTDATA_BLOCK_INFO));

					BlockInfo.Type				= (S7_BLOCKTYPE)(cBlockInfo.Type[0]);
					BlockInfo.Number			= cBlockInfo.Number;
					BlockInfo.Length			= cBlockInfo.Length;
					BlockInfo.Name				= ByteArrayToString(cBlockInfo.Name);
				}
				
				Marshal.FreeHGlobal(intPtr);
				return nRet;
			}

			/// <summary>
			/// Pack=1 removes padding so the fields line up byte for byte with the native record: 2
			/// type bytes, two 16-bit values, then 9 name bytes.
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Pack=1, Size=14)]
			public struct CTDATA_BLOCK_INFO
			{
				[MarshalAs (UnmanagedType.ByValArray, SizeConst=2)]	public byte[]	Type;              // block type
				public short															Number;            // actual data block number
				public short															Length;            // length of all data in this block
				[MarshalAs (UnmanagedType.ByValArray, SizeConst=9)]	public byte[]	Name;					// part of block
			}

			/// <summary>
			/// Directory entry with two type bytes and a 16-bit length in 32-byte units; a Length
			/// of 3 stands for 96 bytes.
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Pack=1, Size=4)]
			public struct CTDBDIRENTRY
			{
				public byte	Type;               // block type
				public byte	Type2;               // block type
				public short Length;             // length of data in this block (real length = wLength * 32)
			}

			//
			// You can get error message by calling RS_S7ErrorString.
			//

			public static int S7GetPlcCPUInfo(int Com, ref string strStringVals)
			{
				// A 1024-byte buffer; nSize goes in as its capacity and comes back by reference as
				// the length the native side reports.
				int				nSize			= 1024;
				byte[]			bStringVals		= new byte[nSize];
				
				int				nRet			= RS_S7GetPlcCPUInfo(Com, bStringVals, ref nSize);
		
				// Success needs both a non-negative code and a non-zero reported length. If the
				// native call returns 5 but reports nSize 0, the method returns 5 with an empty
				// string.
				if(nRet >= 0 && nSize > 0)
				{
					strStringVals				= CopyZeroTerminatedBufferToString(bStringVals);
					
					// On success the result is normalised to 0, so positive native codes never
					// reach the caller here.
					nRet						= 0;
				}

				else
				{
					// The out string is always set, even on failure, so callers get an empty
					// string rather than a stale value.
					strStringVals				= "";
				}
			
				return nRet;
			}

			/// <summary>
			/// Start and Stop return int codes, unlike the byte-returning session functions.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7Stop",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7Stop(int Com);

			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7Start",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7Start(int Com);
			/// <summary>
			/// pStatus is filled in by the native side through the reference.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7GetRunStatus",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7GetRunStatus(int Com, ref byte pStatus);
			
			// Retrieves system status lists
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7GetSystemStatusList",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7GetSystemStatusList(int Com, 
					short wId, short wIndex, 
					byte[] pszRetBuffer, ref int pdwRetBufferSize);

			/// <summary>
			/// These info calls share one pattern: a caller-supplied byte buffer plus its size
			/// passed by reference, as S7GetPlcCPUInfo uses for RS_S7GetPlcCPUInfo.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7GetPlcCPUInfo",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7GetPlcCPUInfo(int Com, byte[] pszRetBuffer, ref int pdwRetBufferSize);

			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7GetPlcCPInfo",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7GetPlcCPInfo(int Com, byte[] pszRetBuffer, ref int pdwRetBufferSize);
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7GetPlcOrderCode",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7GetPlcOrderCode(int Com, byte[] pszRetBuffer, ref int pdwRetBufferSize);
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7GetPlcRunStatus",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7GetPlcRunStatus(int Com, ref byte pStatus);
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7GetPlcComponentsInfo",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7GetPlcComponentsInfo(int Com, byte[] pszRetBuffer, ref int pdwRetBufferSize);
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7GetPlcSysAreaInfo",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7GetPlcSysAreaInfo(int Com, byte[] pszRetBuffer, ref int pdwRetBufferSize);
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7GetPlcLEDStates",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7GetPlcLEDStates(int Com, byte[] pszRetBuffer, ref int pdwRetBufferSize);
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7GetPlcCommStatusData",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7GetPlcCommStatusData(int Com, byte[] pszRetBuffer, ref int pdwRetBufferSize);


			/// <summary>
			/// The date and time go in as raw bytes in pszBuffer; RS_S7GetDateTime returns them in
			/// the same buffer-and-size form as the info calls.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7SetDateTime",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7SetDateTime(int Com, byte[] pszBuffer);
	
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7GetDateTime",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7GetDateTime(int Com, byte[] pszRetBuffer, ref int pdwRetBufferSize);

			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7GetCPUProtectionInfo",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7GetCPUProtectionInfo(int Com, byte[] pszRetBuffer, ref int pdwRetBufferSize);

			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7GetEthernetInfo",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7GetEthernetInfo(int Com, byte[] pszRetBuffer, ref int pdwRetBufferSize);

			/// <summary>
			/// Adds dwInfoMask, an int, to the buffer-and-size pattern of the other info calls.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7GetBoardInfoEx",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7GetBoardInfoEx(int Com, byte[] pszRetBuffer, ref int pdwRetBufferSize, int dwInfoMask);

			/// <summary>
			/// The password is passed as a byte array, so the caller must convert it from a string
			/// first.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7SetPassword",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7SetPassword(int Com, byte[] pszPassWord);
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7ClearPassword",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7ClearPassword(int Com);

			
			/// <summary>
			/// Returns an int built from a 16-bit area code and a 16-bit data block number; its
			/// type matches the int dwArea parameters used elsewhere.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7BLOCK_AREA_NR",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7BLOCK_AREA_NR(short wOrgArea, short wDB_Number);
			//
			// These functions are used to request multiple data items in one call.
			// For example, if you want to write and read many data blocks from/into PLC,
			// you may simply call S7RequestCreate for requesting these items. This call will
			// send available millions of items into PLC. Large requsts will be splitted as you may
			// not transmit data more than PDU length.
			//
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7RequestCreate",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static System.IntPtr RS_S7RequestCreate(int Com, int nRequestType);

			/// <summary>
			/// Takes a handle from RS_S7RequestCreate and reports on it as a single byte.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7RequestValid",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static byte RS_S7RequestValid(System.IntPtr pRequest);

			/// <summary>
			/// dwArea takes the ORG_* area codes; pData carries the item's bytes, and the return is
			/// an int code.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7RequestAdd",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7RequestAdd(System.IntPtr pRequest, int dwArea, int dwStartAddr, int dwDataLen, byte[] pData);

			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7RequestedItemsCount",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7RequestedItemsCount(System.IntPtr pRequest);

			/// <summary>
			/// Sends every item added to the handle so far.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7RequestSend",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7RequestSend(System.IntPtr pRequest);

			/// <summary>
			/// Item-level results: RS_S7RequestedItemRetCode returns zero or a code from the -9000
			/// range for the item at index Item.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7RequestSucceededItems",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7RequestSucceededItems(System.IntPtr pRequest);

			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7RequestedItemRetCode",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7RequestedItemRetCode(System.IntPtr pRequest, int Item);

			/// <summary>
			/// Copies the data of item Item into pData, writing at most dwBufferSize bytes.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7RequestExtractData",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7RequestExtractData(System.IntPtr pRequest, 
				int Item, byte[] pData, int dwBufferSize);

			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7RequestExtractedDataType",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static ExtractedDataType RS_S7RequestExtractedDataType(System.IntPtr pRequest);

			/// <summary>
			/// Takes the handle returned by RS_S7RequestCreate and returns nothing, so any failure
			/// is not reported to the caller.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7RequestFree",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static void RS_S7RequestFree(System.IntPtr pRequest);

			/// <summary>
			/// Whole-request codes: RS_S7RequestGetRetCode gives the library code and
			/// RS_S7RequestGetPLCCode gives the PLC's own code.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7RequestGetRetCode",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7RequestGetRetCode(System.IntPtr pRequest);

			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7RequestGetPLCCode",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7RequestGetPLCCode(System.IntPtr pRequest);

			/// <summary>
			/// Returns an event code for the connection as an int; RS_S7GetEventText turns such a
			/// code into text.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7GetEventCode",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7GetEventCode(int Com);

			/// <summary>
			/// Writes the event text into pszBuffer, limited to dwBufLen bytes, and returns
			/// nothing.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7GetEventText",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static void RS_S7GetEventText(int dwEvCode, byte[] pszBuffer, int dwBufLen);


			
			/// <summary>
			/// Takes only a configuration string, with no Com argument, and returns an int;
			/// RS_S7CloseLink takes a Com.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7OpenLink",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7OpenLink(byte[] pszConfigString);

			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_S7CloseLink",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_S7CloseLink(int Com);



			//
			// Doesn't check wait times between each byte and no ACK|NACK check (if exist).
			// SuperCom always waits for first character and continue until last character or timeout !
			//
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_RFC_ReceiveData",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_RFC_ReceiveData(int Com, byte[] pBuffer, int nBufferSize);

			/// <summary>
			/// Sends nCount bytes from pBuffer; the receive counterpart reads into pBuffer up to
			/// nBufferSize bytes.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_RFC_TransmitData",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static int RS_RFC_TransmitData(int Com, byte[] pBuffer, int nCount);

			/// <summary>
			/// Both timeouts come back through the references; RS_RFC_SetTimeOuts takes the same
			/// pair by value.
			/// </summary>
			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_RFC_GetTimeOuts",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static void RS_RFC_GetTimeOuts(int Com, ref int pResponseTimeOut, ref int pWaitOneChar);

			[DllImport("P_S7ISOTCP.DLL", EntryPoint = "RS_RFC_SetTimeOuts",  ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public extern static void RS_RFC_SetTimeOuts(int Com, int tResponseTimeOut, int tWaitOneChar);
		}
	}
}
