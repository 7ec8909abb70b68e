/*
 * Wraps native calls from the enclosing Heidenhain class in managed signatures: string inputs
 * become byte arrays from CopyStringToZeroTerminatedBuffer, fixed-size byte buffers receive the
 * output, and that output goes back to the caller through ref strings. Each wrapper returns the
 * native int code unchanged, and the code treats 0 as success. Most wrappers set their output
 * string only on a 0 code and set it to empty otherwise, but the run-info, override and
 * spindle-speed wrappers convert the buffer whatever the code is. No fields are kept, so every
 * call allocates its own buffers and calls can come in any order.
 */
using System;

namespace SYRAVIO.Comm
{
	public partial class SuperCom
	{
			public partial class PLSV2
			{
				public partial class Heidenhain
				{
					// functions and classes
					// 
					public static string HN_GetVersionString()
					{
						// Splits the 16-bit value into a high byte for the major part and a low
						// byte for the minor part, so 0x0203 gives "2.3". The masks keep each part
						// in 0..255 even when the short is negative.
						short DllVersion=HN_GetVersion();
						byte VersionHelp;
						byte SubVersionHelp=(byte)(DllVersion & 0xFF );
						VersionHelp=(byte)((DllVersion >> 8) & 0xFF );
						return VersionHelp.ToString() + "." + SubVersionHelp.ToString() ;
					}

					/// <summary>
					/// The numbers are set explicitly, so reordering members does not change them,
					/// and the numbering has gaps after 6 and after 17.
					/// </summary>
					public enum HNMemParamId
					{
						HN_MEMID_MARKERSTART	=	0	,
						HN_MEMID_WORDSTART		=	1	,
						HN_MEMID_INPUTSTART		=	2	,
						HN_MEMID_OUTPUTSTART	=	3	,
						HN_MEMID_COUNTERSTART	=	4	,
						HN_MEMID_TIMERSTART		=	5	,
						HN_MEMID_STRINGSTART	=	6   ,
						HN_MEMID_MARKERS		=	10  ,
						HN_MEMID_WORDS			=	11  ,
						HN_MEMID_INPUTS			=	12  ,
						HN_MEMID_OUTPUTS		=	13  ,
						HN_MEMID_COUNTERS		=	14  ,
						HN_MEMID_TIMERS			=	15  ,
						HN_MEMID_STRINGS		=	16	,
						HN_MEMID_STRINGLENGTH	=   17	,
						HN_MEMID_LSV2VERSION	=	20
					} ;

					// license key
					public static int SetLicense(string sSerial)
					{
						// The native call gets the converted byte array and not the .NET string,
						// and its result code goes back to the caller as it is.
						byte[] bSerial = CopyStringToZeroTerminatedBuffer(sSerial);
						return HNSetLicense(bSerial);
					}

					public static int HN_GetTNCVersionEx(int Com, ref string strVersionStrings)
					{
						byte[] buffer = new byte[1024];
						// Starting the buffer with a zero byte means it reads as an empty string
						// if the native call writes nothing into it.
						buffer[0]=0;
						int retval=HNGetTNCVersionEx(Com, buffer);
						// Only a 0 code copies the buffer, and any other code leaves the caller
						// with an empty string.
						if (retval==0)
						{
							strVersionStrings=CopyZeroTerminatedBufferToString(buffer);
						}
						else
						{
							strVersionStrings="";
						}
						return retval;
					}

					public static int HN_GetTNCSIKKey(int Com, ref string strSIKString)
					{
						byte[] buffer = new byte[1024];
						buffer[0]=0;
						int retval=HNGetTNCSIKKey(Com, buffer);
						if (retval==0)
						{
							strSIKString=CopyZeroTerminatedBufferToString(buffer);
						}
						else
						{
							strSIKString="";
						}
						return retval;
					}


					public static int HN_GetTimes(int Com, string strParam, ref string strRetValues)
					{
						byte[] pszParam = CopyStringToZeroTerminatedBuffer(strParam);
						byte[] buffer = new byte[1024];
						buffer[0]=0;
						int retval=HNGetTimes(Com, pszParam, buffer);
						// An empty string comes back both on failure and when the call succeeds
						// with a buffer that still starts with zero, so callers must use the
						// returned code to tell the two apart.
						if (retval==0 && buffer[0]!=0)
						{
							strRetValues=CopyZeroTerminatedBufferToString(buffer);
						}
						else
						{
							strRetValues="";
						}
						return retval;

					}

					public static int HN_GetMachineParameters(int Com, string strWhichParam, ref string strMachineParamStringValues)
					{
						byte[] pszWhichParam = CopyStringToZeroTerminatedBuffer(strWhichParam);
						byte[] buffer = new byte[1024];
						buffer[0]=0;
						int retval=HNGetMachineParameters(Com, pszWhichParam, buffer);
						// Same rule as HN_GetTimes: output is taken only when the code is 0 and
						// the first byte is non-zero.
						if (retval==0 && buffer[0]!=0)
						{
							strMachineParamStringValues=CopyZeroTerminatedBufferToString(buffer);
						}
						else
						{
							strMachineParamStringValues="";
						}
						return retval;

					}

					public static int HN_SetMachineParameters(int Com, int dwMode, string pszSetNameValues)
					{
						byte[] bSetNameValues= CopyStringToZeroTerminatedBuffer(pszSetNameValues);
						// dwMode is passed through unchecked, and the result code is the only
						// feedback.
						int retval=HNSetMachineParameters( Com,  dwMode,  bSetNameValues );
						return retval;
					}


					public static int HN_ActivateAndRun(int Com, string sFilePathName)
					{
						byte[] szFilePathName=CopyStringToZeroTerminatedBuffer(sFilePathName);
						int retval=HNActivateAndRun(Com, szFilePathName);
						return retval;
					}

					public static int HN_Activate(int Com, string sFilePathName)
					{
						byte[] szFilePathName=CopyStringToZeroTerminatedBuffer(sFilePathName);
						int retval=HNActivate(Com, szFilePathName);
						return retval;
					}

					public static int HN_DataGetValue(int Com, string sValName, ref byte cRetType, ref string sRetValBuffer)
					{
						byte[] pszValName=CopyStringToZeroTerminatedBuffer(sValName);
						byte[] tmpbuffer=new byte[256];
						tmpbuffer[0]=0;
						// cRetType is passed by ref straight to the native call, so whatever it
						// writes there reaches the caller even when the string is set to empty.
						// The value buffer here is 256 bytes, not 1024.
						int retval=HNDataGetValue(Com, pszValName, ref cRetType, tmpbuffer);
						if (retval==0 && tmpbuffer[0]!=0)
						{
							sRetValBuffer=CopyZeroTerminatedBufferToString(tmpbuffer);
						}
						else
						{
							sRetValBuffer="";
						}
						return retval;
					}

					public static int HN_DataSetValue(int Com, string sValName, byte cType, string sValBuffer)
					{
						byte[] tmpbuffer = new byte[256];
						tmpbuffer[0]=0;
						byte[] pszValName=CopyStringToZeroTerminatedBuffer(sValName);
						byte[] pszValBuffer=CopyStringToZeroTerminatedBuffer(sValBuffer);
						// Only the name, type and value arrays are sent.
						int retval=HNDataSetValue(Com, pszValName, cType,  pszValBuffer);
						return retval;
					}

					public static int HN_DataSetTypeToName(byte cType, ref string sRetValBuffer)
					{
						byte[] tmpbuffer=new byte[256];
						tmpbuffer[0]=0;
						// Turns a type byte, such as one from HN_DataGetValue, into text using the
						// same 256-byte buffer and the same empty-on-failure rule.
						int retval=HNDataSetTypeToName(cType, tmpbuffer);
						if (retval==0 && tmpbuffer[0]!=0)
						{
							sRetValBuffer=CopyZeroTerminatedBufferToString(tmpbuffer);
						}
						else
						{
							sRetValBuffer="";
						}
						return retval;
					}

					/// <summary>
					/// Each value is cast to int and sent as the request id by HN_GetRunInfoEx, so
					/// the numbers here must match what the native side expects, including the jump
					/// from 45 to 50.
					/// </summary>
					public enum RunInfoRequestType
					{
						HN_LSV2_RUNINFO_AXES_CONFIG				=	20	,
						HN_LSV2_RUNINFO_AXES_POSITION			=	21	,
						HN_LSV2_RUNINFO_CUTTER_LOCATION			=	22	,
						HN_LSV2_RUNINFO_EXECUTION_MODE			=	23	,
						HN_LSV2_RUNINFO_EXECUTION_POINT			=	24	,
						HN_LSV2_RUNINFO_OVERRIDES_INFO			=	25	,
						HN_LSV2_RUNINFO_PROGRAM_STATUS			=	26	,
						HN_LSV2_RUNINFO_FIRST_ERROR				=	27	,
						HN_LSV2_RUNINFO_NEXT_ERROR				=	28	,
						HN_LSV2_RUNINFO_DNC_MODE				=	29	,
                        HN_LSV2_RUNINFO_NC_UPTIME				=	30	,
                        HN_LSV2_RUNINFO_MACHINE_UPTIME			=	31	,
                        HN_LSV2_RUNINFO_MACHINE_RUNNINGTIME		=	32	,
                        HN_LSV2_RUNINFO_PLC_TIME0				=	33	,
                        HN_LSV2_RUNINFO_PLC_TIME1				=	34	,
                        HN_LSV2_RUNINFO_PLC_TIME2				=	35	,
                        HN_LSV2_RUNINFO_PLC_TIME3				=	36	,
                        HN_LSV2_RUNINFO_PLC_TIME4				=	37	,
                        HN_LSV2_RUNINFO_PLC_TIME5				=	38	,
                        HN_LSV2_RUNINFO_PLC_TIME6				=	39	,
                        HN_LSV2_RUNINFO_PLC_TIME7				=	40	,
                        HN_LSV2_RUNINFO_PLC_TIME8				=	41	,
                        HN_LSV2_RUNINFO_PLC_TIME9				=	42	,
                        HN_LSV2_RUNINFO_PLC_TIME10				=	43	,
                        HN_LSV2_RUNINFO_PLC_TIME11				=	44	,
                        HN_LSV2_RUNINFO_PLC_TIME12				=	45	,
						HN_LSV2_RUNINFO_PCCT					=	50	,
						HN_LSV2_RUNINFO_TOOL					=	51
					}

					public static int HN_GetRunInfoEx(int Com, RunInfoRequestType dwRunInfoRequestType, ref string sRetStringBuffer)
					{
						int retval;
						byte[] buffer = new byte[1024]; 
						buffer[0]=0;
						retval=HNGetRunInfoEx( Com,  (int)dwRunInfoRequestType,  buffer);
						// The copy runs whatever retval is, so on a non-zero code the caller still
						// gets whatever the buffer holds, usually an empty string because of the
						// leading zero byte.
						CopyByteArrayToString(ref sRetStringBuffer, buffer);
						return retval;
					}

					public static int HN_GetOverrides(int Com, ref string sRetStringBuffer)
					{
						int retval;
						byte[] buffer = new byte[1024]; 
						buffer[0]=0;
						// Follows the same pattern as HN_GetRunInfoEx: a 1024-byte buffer, an
						// unconditional copy and the raw code returned.
						retval=HNGetOverrides( Com,   buffer);
						CopyByteArrayToString(ref sRetStringBuffer, buffer);
						return retval;
					}
					
					public static int HN_GetSpindleSpeedW(int Com, ref string sRetStringBuffer)
					{
						int retval;
						byte[] buffer = new byte[1024]; 
						buffer[0]=0;
						retval=HNGetSpindleSpeedW( Com,   buffer);
						CopyByteArrayToString(ref sRetStringBuffer, buffer);
						return retval;
					}

					/// <summary>
					/// Differs from HN_GetSpindleSpeedW only in the native function it calls, and
					/// both copy the buffer unconditionally.
					/// </summary>
					public static int HN_GetSpindleSpeedDW(int Com, ref string sRetStringBuffer)
					{
						int retval;
						byte[] buffer = new byte[1024]; 
						buffer[0]=0;
						retval=HNGetSpindleSpeedDW( Com,   buffer);
						CopyByteArrayToString(ref sRetStringBuffer, buffer);
						return retval;
					}


					public static int HN_GetLog(int Com, ref TFDATE pStartDate, ref TFDATE pEndDate, string sFileName, int dwOptions, ref int pdwMaxRun, IntPtr pInfoProc)
					{
						byte[] pszFileName=CopyStringToZeroTerminatedBuffer(sFileName); 
						// The dates, pdwMaxRun and the pInfoProc pointer go through untouched, so
						// any change the native call makes to the ref arguments is visible to the
						// caller.
						return HNGetLog(Com, ref pStartDate, ref pEndDate, pszFileName, dwOptions, ref pdwMaxRun, pInfoProc);
					}

					public static int HN_ExtractToolData(int Com, string strToolPathName, string strToolValuePath, ref string strRetBuffer)
					{
						byte[] buffer = new byte[128];
						byte[] pszToolPathName = CopyStringToZeroTerminatedBuffer(strToolPathName);
						byte[] pszToolValuePath = CopyStringToZeroTerminatedBuffer(strToolValuePath);
						// dwRetBufferSize goes in as the capacity (128) and comes back changed by
						// the native call through ref.
						int dwRetBufferSize = buffer.Length;
						int retval=HNExtractToolData(Com, pszToolPathName, pszToolValuePath, buffer, ref dwRetBufferSize);
						// A result is accepted only if the returned size is below 128. For
						// example, a 0 code with a returned size of 128 or more still gives an
						// empty string.
						if (retval==0 && dwRetBufferSize<buffer.Length)
						{
							strRetBuffer=CopyZeroTerminatedBufferToString(buffer);
						}
						else
						{
							strRetBuffer="";
						}
						return retval;
					}
        
					public static int HN_ExtractToolDataEx(int Com, int dwOptions, string strToolPathName, string strToolValuePath, ref string strRetBuffer)
					{
						byte[] buffer = new byte[128];
						byte[] pszToolPathName = CopyStringToZeroTerminatedBuffer(strToolPathName);
						byte[] pszToolValuePath = CopyStringToZeroTerminatedBuffer(strToolValuePath);
						int dwRetBufferSize = buffer.Length;
						// Same size check as HN_ExtractToolData, with dwOptions passed through as
						// an extra argument.
						int retval=HNExtractToolDataEx(Com, dwOptions, pszToolPathName, pszToolValuePath, buffer, ref dwRetBufferSize);
						if (retval==0 && dwRetBufferSize<buffer.Length)
						{
							strRetBuffer=CopyZeroTerminatedBufferToString(buffer);
						}
						else
						{
							strRetBuffer="";
						}
						return retval;
					}
        
					public static int HN_UpdateToolData(int Com, string strToolPathName, string strToolValuePath, ref string strRetBuffer)
					{
						byte[] buffer = new byte[128];
						byte[] pszToolPathName = CopyStringToZeroTerminatedBuffer(strToolPathName);
						byte[] pszToolValuePath = CopyStringToZeroTerminatedBuffer(strToolValuePath);
						int dwRetBufferSize = buffer.Length;
						// strRetBuffer is an input here: its current value is written into the
						// buffer before the call, so the caller must set it first. After the call
						// it is overwritten with the result or with an empty string.
						CopyStringToByteArray(ref buffer, strRetBuffer, false);
						int retval=HNUpdateToolData(Com, pszToolPathName, pszToolValuePath, buffer, ref dwRetBufferSize);
						// Uses the same acceptance rule as the extract methods: code 0 and a
						// returned size under 128.
						if (retval==0 && dwRetBufferSize<buffer.Length)
						{
							strRetBuffer=CopyZeroTerminatedBufferToString(buffer);
						}
						else
						{
							strRetBuffer="";
						}
						return retval;
					}
				}
			}
	}
}
