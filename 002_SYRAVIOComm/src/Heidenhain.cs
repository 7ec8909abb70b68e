using System;
using System.Runtime.InteropServices;
namespace SYRAVIO.Comm
{

public partial class SuperCom
{
    /// <summary>PLSV2  is a CNC communication library for NC Heidenhain  protocol LSV2.</summary>
    public partial class PLSV2
    {
        /// <summary> Classe de Comunicação com o NC via Protoloco Heidenhain LSV2.</summary>
        public partial class Heidenhain
        {
            #region Constantes
            /// <summary>
            /// Zero means success for library calls that return an int status. It appears under two
            /// names, so callers can compare against either.
            /// </summary>
            public const int HN_ERR_NONE = 0; //no Error
            /// <summary>
            /// This is an alias of HN_ERR_NONE. The value must stay 0 so that both names keep
            /// meaning success.
            /// </summary>
            public const int HN_NO_ERROR = 0;

            /// <summary>
            /// Negative codes in this block come from the local library side. They never overlap
            /// the positive TNC_ERR_ codes below.
            /// </summary>
            public const int HN_ERR_NO_RESPONSE = -1; // no response from TNC
            /// <summary>
            /// This differs from HN_ERR_NO_RESPONSE. Here the control answered, but the reply could
            /// not be used.
            /// </summary>
            public const int HN_ERR_RESPONSE = -2; // invalid tnc response 
            /// <summary>
            /// This is returned when a transfer would replace a file that may not be replaced.
            /// </summary>
            public const int HN_ERR_CANNOT_OVERWRITE = -5; // not possible to overwrite a file 

            /* TNC specific errors */
            public const int HN_ERR_NO_MEMORY = -10;
            /// <summary>
            /// This ends a file search loop. Treat it as the normal end of a listing, not as a
            /// failure.
            /// </summary>
            public const int HN_ERR_NO_MORE_FILES = -11;
            /// <summary>
            /// This is one of the control-side results mapped to negative library codes. It is kept
            /// separate from TNC_ERR_FILE_DOES_NOT_EXISTS, which is the raw positive code.
            /// </summary>
            public const int HN_ERR_FILE_NOT_FOUND = -12;
            /// <summary>
            /// This is a read failure while a file is being transferred or opened.
            /// </summary>
            public const int HN_ERR_FILE_READ = -13;
            /// <summary>
            /// This is a write failure while a file is being transferred.
            /// </summary>
            public const int HN_ERR_FILE_WRITE = -14;
            /// <summary>
            /// The connected control or DLL does not offer the requested service.
            /// </summary>
            public const int HN_ERR_NOT_SUPPORTED = -15;
            /// <summary>
            /// The file exists but holds no data.
            /// </summary>
            public const int HN_ERR_FILE_EMPTY = -16;
            /// <summary>
            /// The control does not tell apart a missing entry and a protected one, so both give
            /// this single code.
            /// </summary>
            public const int HN_ERR_NOT_FOUND_OR_PROTECTED = -17;
            /// <summary>
            /// A directory must be empty before HN_RemoveDir can delete it.
            /// </summary>
            public const int HN_ERR_DIR_NOT_EMPTY = -18;
            /// <summary>
            /// No index is available for the requested entry.
            /// </summary>
            public const int HN_ERR_NO_INDEX = -19;
            /// <summary>
            /// This is a generic user-level error code.
            /// </summary>
            public const int HN_ERR_USER = -20;
            /// <summary>
            /// A parameter passed to a library call was rejected.
            /// </summary>
            public const int HN_ERR_WRONG_PARAM = -21;

            /// <summary>
            /// The tool-table codes form their own block starting at -60, separate from the file
            /// and connection codes.
            /// </summary>
            public const int HN_ERR_TOOL_INVTABLE = -60;
            /// <summary>
            /// The tool file given to a tool-data call could not be found.
            /// </summary>
            public const int HN_ERR_TOOL_FILENOTFOUND = -61;
            /// <summary>
            /// The tool file was found, but the requested entry is not in it.
            /// </summary>
            public const int HN_ERR_TOOL_ENTRY_NOT_FOUND = -62;
            /// <summary>
            /// The requested entry exists but its content could not be used.
            /// </summary>
            public const int HN_ERR_TOOL_ENTRY_INVALID = -63;


            /// <summary>
            /// Positive codes are errors reported by the control itself, as opposed to the negative
            /// library codes above. The numbering has gaps, so do not loop over it as a range.
            /// </summary>
            public const int TNC_ERR_BAD_DATA_FORMAT = 20;
            /// <summary>
            /// A data packet arrived at a point in the exchange where it was not expected.
            /// </summary>
            public const int TNC_ERR_UNEXPECTED_DATA_PACKET = 21;
            /// <summary>
            /// The packet type was not recognised by the control.
            /// </summary>
            public const int TNC_ERR_UKNOWN_DATA_PACKET = 22;
            /// <summary>
            /// The service needs a privilege the session lacks. Master Mode and the login area
            /// decide this.
            /// </summary>
            public const int TNC_ERR_NO_PRIVILEGE = 23;
            /// <summary>
            /// A parameter in the request was not expected by the control.
            /// </summary>
            public const int TNC_ERR_UNEXPECTED_PARAMETER = 24;
            /// <summary>
            /// Login to the FILE area was refused because of the key.
            /// </summary>
            public const int TNC_ERR_FILE_BAD_LOGIN_KEY = 30;
            /// <summary>
            /// The control rejected the file name syntax.
            /// </summary>
            public const int TNC_ERR_BAD_FILE_NAME = 31;
            /// <summary>
            /// The named file is not present on the control.
            /// </summary>
            public const int TNC_ERR_FILE_DOES_NOT_EXISTS = 32;
            /// <summary>
            /// The control could not open the file.
            /// </summary>
            public const int TNC_ERR_OPEN_FILE = 33;
            /// <summary>
            /// The target file already exists on the control.
            /// </summary>
            public const int TNC_ERR_FILE_EXISTS = 34;
            /// <summary>
            /// The control considers the file damaged or invalid.
            /// </summary>
            public const int TNC_ERR_BAD_FILE = 35;
            /// <summary>
            /// The control refused to delete the file.
            /// </summary>
            public const int TNC_ERR_FILE_NO_DELETE = 36;
            /// <summary>
            /// The control refused to create the file.
            /// </summary>
            public const int TNC_ERR_FILE_NO_CREATE = 37;
            /// <summary>
            /// The file attribute could not be changed.
            /// </summary>
            public const int TNC_ERR_FILE_NO_CHANGE_ATTRIBUTE = 38;
            /// <summary>
            /// The requested machine parameter does not exist on this control.
            /// </summary>
            public const int TNC_ERR_MACHINE_PARAM_NOTFOUND = 40;
            /// <summary>
            /// File access is not possible at this moment.
            /// </summary>
            public const int TNC_ERR_FILE_ACCESS_NOT_POSSIBLE = 45;
            /// <summary>
            /// The directory change was refused.
            /// </summary>
            public const int TNC_ERR_FILE_NO_CHANGE_DIR = 47;
            /// <summary>
            /// The rename was refused.
            /// </summary>
            public const int TNC_ERR_FILE_NO_RENAME = 48;
            /// <summary>
            /// Login to the requested area is not possible.
            /// </summary>
            public const int TNC_ERR_LOGIN_NOTPOSSIBLE = 49;
            /// <summary>
            /// Either a parameter or the file format was rejected. The control does not say which
            /// one.
            /// </summary>
            public const int TNC_ERR_PARAMETER_OR_FILEFORMAT = 50;
            /// <summary>
            /// A memory address outside the allowed ranges was used by a read or write call.
            /// </summary>
            public const int TNC_ERR_ILLEGAL_ADDRESS = 52;
            /// <summary>
            /// The target directory is not present.
            /// </summary>
            public const int TNC_ERR_DIRECTORY_DOES_NOT_EXISTS = 55;
            /// <summary>
            /// The control is in an operating mode that does not allow the service.
            /// </summary>
            public const int TNC_ERR_WRONG_OPERATING_MODE = 56;
            /// <summary>
            /// This marks that the control's error list is exhausted. It is not a failure in
            /// itself.
            /// </summary>
            public const int TNC_ERR_NO_MORE_ERRORS = 57;
            /// <summary>
            /// A parameter value is outside its allowed range.
            /// </summary>
            public const int TNC_ERR_PARAMETER_OUTOFRANGE = 72;
            /// <summary>
            /// The requested configuration entry is not available.
            /// </summary>
            public const int TNC_ERR_UNAVAILABLE_CONFIG_ENTRY = 79;

            /* HN_ATTR_INDEX_.. return constants for file attribute indexes */
            public const byte HN_ATTR_INDEX_READONLY = 0; /* read only */
            /// <summary>
            /// These are bit positions, not masks. Pass them to HN_ChangeFileAttr as AttrBitIndex.
            /// Position 3 has no constant here.
            /// </summary>
            public const byte HN_ATTR_INDEX_HIDDEN = 1;   /* hidden */
            /// <summary>
            /// The index equals log2 of the matching mask. For example, index 2 gives 1 &lt;&lt; 2
            /// = 0x0004 = HN_ATTR_SYSTEM.
            /// </summary>
            public const byte HN_ATTR_INDEX_SYSTEM = 2;	/* system */
            /// <summary>
            /// Index 4 gives 1 &lt;&lt; 4 = 0x0010, which matches HN_ATTR_DIR.
            /// </summary>
            public const byte HN_ATTR_INDEX_DIR = 4;		/* subdirectory */
            /// <summary>
            /// Index 5 gives 1 &lt;&lt; 5 = 0x0020, which matches HN_ATTR_ARCHIVE.
            /// </summary>
            public const byte HN_ATTR_INDEX_ARCHIVE = 5;  /* file has been modified since last backup */

            /* HN_ATTR_.. return constants for file attributes */
            public const int HN_ATTR_READONLY = 0x0001; /* read only */
            /// <summary>
            /// These are masks for testing the attribute word returned by HN_FileAttr or
            /// HN_FileExists. Combine them with OR and test them with AND. For example, hidden and
            /// read only gives 0x0003.
            /// </summary>
            public const int HN_ATTR_HIDDEN = 0x0002;   /* hidden */
            /// <summary>
            /// Bit 0x0008 has no constant in this block.
            /// </summary>
            public const int HN_ATTR_SYSTEM = 0x0004;   /* system */
            /// <summary>
            /// Test this bit to tell a subdirectory from a file when walking a listing.
            /// </summary>
            public const int HN_ATTR_DIR = 0x0010;      /* subdirectory */
            /// <summary>
            /// This mask is bit 5. It matches index HN_ATTR_INDEX_ARCHIVE.
            /// </summary>
            public const int HN_ATTR_ARCHIVE = 0x0020;  /* file has been modified since last backup */



            /// <summary>
            /// This is 256 bytes.
            /// </summary>
            public const int HN_MAXTELEGRAM = 0x0100; /* length of HNTelegram */
            /// <summary>
            /// This is the size of the buffer to pass to the TNC version calls.
            /// </summary>
            public const int HN_MAXVERSION = 16; /* length of HNVersion */
            /// <summary>
            /// This is 256 bytes. It matches the error text buffer that HN_GetLastError expects, so
            /// allocate at least this much for pszErrorText.
            /// </summary>
            public const int HN_MAXERROR = 0x0100; /* length of BTERROR */
            /// <summary>
            /// This is the maximum length of a TNC password.
            /// </summary>
            public const int HN_MAXPASSWORD = 16; /* length of TNC password */
            /// <summary>
            /// Every TNC command is exactly 4 characters long.
            /// </summary>
            public const int HN_CMD_LENGTH = 4; /* length of TNC command */

            /// <summary>
            /// These are the area names in text form, used with HN_LogIn, HN_LogOut and HN_Logged.
            /// They must be converted to a byte array before the call. The HN_AREA_VAL_ bit values
            /// below are the numeric counterparts.
            /// </summary>
            public const string AREA_INSPECT = "INSPECT";
            /// <summary>
            /// The FILE area is the one needed for file transfer and management calls.
            /// </summary>
            public const string AREA_FILE = "FILE";
            /// <summary>
            /// This is the name for the DATA area.
            /// </summary>
            public const string AREA_DATA = "DATA";
            /// <summary>
            /// This is the name for the PLCDEBUG area.
            /// </summary>
            public const string AREA_PLCDEBUG = "PLCDEBUG";
            /// <summary>
            /// This is the name for the DIAGNOSTICS area.
            /// </summary>
            public const string AREA_DIAGNOSTICS = "DIAGNOSTICS";
            /// <summary>
            /// This is the name for the DNC area.
            /// </summary>
            public const string AREA_DNC = "DNC";
            /// <summary>
            /// This is the name for the DSP area.
            /// </summary>
            public const string AREA_DSP = "DSP";


            /* HN_AREA_VAL_.. values used for some functions to specify on which areas action should be done
            (a combination of them is also possible)
            */
            public const int HN_AREA_VAL_INSPECT = 0x00000001;/* inspect file data - not applicable for file writing. */
            /// <summary>
            /// Each area value is a separate bit, so areas combine with OR. For example, FILE |
            /// DATA = 0x00000002 | 0x00000004 = 0x00000006.
            /// </summary>
            public const int HN_AREA_VAL_FILE = 0x00000002;   /* file */
            /// <summary>
            /// This bit matches AREA_DATA.
            /// </summary>
            public const int HN_AREA_VAL_DATA = 0x00000004;   /* data */
            /// <summary>
            /// This bit matches AREA_PLCDEBUG.
            /// </summary>
            public const int HN_AREA_VAL_PLCDEBUG = 0x00000008; /* PLC */
            /// <summary>
            /// This bit matches AREA_DIAGNOSTICS.
            /// </summary>
            public const int HN_AREA_VAL_DIAGNOSTICS = 0x00000010; /* diagnostics */
            /// <summary>
            /// This bit matches AREA_DNC.
            /// </summary>
            public const int HN_AREA_VAL_DNC = 0x00000020;    /* DNC */
            /// <summary>
            /// This is the highest area bit defined. All seven areas together give 0x0000007F.
            /// </summary>
            public const int HN_AREA_VAL_DSP = 0x00000040;    /* DSP */


            /*--- HN_GetSetMasterFlag()  paramter ---------------------*/
            public const string HN_SET_MASTER = "IsMASTER";  /* get/set master mode. */
            /// <summary>
            /// These names are setting keys passed as text. The spelling must match exactly what
            /// the DLL expects.
            /// </summary>
            public const string HN_SET_OPTIMIZE_BUFFER = "IsML";  /* get/set optimized buffer sizes. */
            /// <summary>
            /// This key takes an HN_BUFFERSIZE_ code, not a byte count.
            /// </summary>
            public const string HN_SET_BUFFER = "SetBuf";   /* get/set buffer size used for communication. */
            /// <summary>
            /// This key sets the timeout for a reply.
            /// </summary>
            public const string HN_SET_TO_REPLY = "TOReply"; /* get/set timeout to respone. */
            /// <summary>
            /// This key sets the file mode used for transfers.
            /// </summary>
            public const string HN_SET_FILE_MODE = "FMODE";  /* get/set the file mode used for file transfers */
            /// <summary>
            /// This key sets the flag that stops settings from being overridden.
            /// </summary>
            public const string HN_SET_DONT_OVERRIDE_SETTINGS = "DontOverride"; /* get/set the override settings flag */
            /// <summary>
            /// This key is used with the LoginMode values just below.
            /// </summary>
            public const string HN_SET_LOGIN_MODE = "LoginMode";/* get/set login mode always or no if already logged in. */
            /// <summary>
            /// The numeric and text forms of the login mode go in pairs: 0 pairs with ALWAYS and 1
            /// pairs with IFNOT.
            /// </summary>
            public const int HN_SET_LOGIN_VAL_ALWAYS = 0; /* allways do a login. */
            /// <summary>
            /// IFNOT skips the login when the area is already logged in. Because of that, the
            /// logout count can differ from the number of HN_LogIn calls made.
            /// </summary>
            public const int HN_SET_LOGIN_VAL_IFNOT = 1; /* login if not logged in. */
            /// <summary>
            /// This is the text form of HN_SET_LOGIN_VAL_ALWAYS.
            /// </summary>
            public const string HN_SET_LOGIN_VAL_T_ALWAYS = "ALWAYS";
            /// <summary>
            /// This is the text form of HN_SET_LOGIN_VAL_IFNOT.
            /// </summary>
            public const string HN_SET_LOGIN_VAL_T_IFNOT = "IFNOT";

            /*--- HN_SetBufferSize()/ HN_SET_BUFFER  parameter -------------------- */
            public const int HN_BUFFERSIZE_512 = 1;     /* 512  Byte buffer size  */
            /// <summary>
            /// These are small codes, not byte counts. Passing 1024 directly would not mean 1024
            /// bytes. Code 2 means 1024 bytes.
            /// </summary>
            public const int HN_BUFFERSIZE_1024 = 2;    /* 1024 Byte buffer size  */
            /// <summary>
            /// Code 3 means 2048 bytes. Check that the control type supports this size before using
            /// it.
            /// </summary>
            public const int HN_BUFFERSIZE_2048 = 3;    /* 2048 Byte buffer size  */
            /// <summary>
            /// Code 4 means 3072 bytes. The steps are not powers of two.
            /// </summary>
            public const int HN_BUFFERSIZE_3072 = 4;    /* 3072 Byte buffer size  */
            /// <summary>
            /// Code 5 means 4096 bytes. This is the largest fixed size offered here.
            /// </summary>
            public const int HN_BUFFERSIZE_4096 = 5;    /* 4096 Byte buffer size  */
            /// <summary>
            /// The value 255 lets the system choose the size instead of using a fixed code.
            /// </summary>
            public const int HN_BUFFERSIZE_BEST = 255;  /* best size dedpended of iTNC System. */

            /* flags are used for HN_SetTNCStatus */
            public const int HN_ST_ENABLE_M_CR = 0x00000001; /* screen is active */
            /// <summary>
            /// These are single-bit masks for the status word of HN_GetTNCStatus and
            /// HN_SetTNCStatus. Test a bit with AND. Bits 0x00000400 and 0x00002000 have no
            /// constant here.
            /// </summary>
            public const int HN_ST_ENABLE_MPXX = 0x00000002; /* executing any PLC code */
            /// <summary>
            /// This is marked as not used.
            /// </summary>
            public const int HN_ST_ENABLE_MP_TC = 0x00000004; /* nt used */
            /// <summary>
            /// This is marked as not used.
            /// </summary>
            public const int HN_ST_ENABLE_M_LB = 0x00000008; /*; not used */
            /// <summary>
            /// This bit enables the X-Port.
            /// </summary>
            public const int HN_ST_ENABLE_X_PC = 0x00000010; /*; enable X-Port */
            /// <summary>
            /// This bit is reset by the control.
            /// </summary>
            public const int HN_ST_ENABLE_M_RI = 0x00000020; /*; reset by iTNC  */
            /// <summary>
            /// This bit is set while a test run is active.
            /// </summary>
            public const int HN_ST_ENABLE_M_TD = 0x00000040; /*; test run activ */
            /// <summary>
            /// This bit is set while the machine is running.
            /// </summary>
            public const int HN_ST_ENABLE_M_AD = 0x00000080; /*; machine running */
            /// <summary>
            /// This bit is set when the machine is in an error state.
            /// </summary>
            public const int HN_ST_ENABLE_M_DS = 0x00000100; /*; machine error/error state  */
            /// <summary>
            /// This bit is set when an external stop is active.
            /// </summary>
            public const int HN_ST_ENABLE_M_EV = 0x00000200; /*; external Stop activated  */
            /// <summary>
            /// This bit is set when the program is stopped.
            /// </summary>
            public const int HN_ST_ENABLE_M_PC = 0x00000800; /*; programm stopped */
            /// <summary>
            /// This bit is set when the machine has control of the program.
            /// </summary>
            public const int HN_ST_ENABLE_M_DV = 0x00001000; /*; machine has control of program */
            /// <summary>
            /// This is the resetting flag of the control.
            /// </summary>
            public const int HN_ST_ENABLE_PAL_C = 0x00004000; /*; iTNC resetting flag */
            /// <summary>
            /// This is the highest flag defined here. All listed bits together give 0x0000DBFF.
            /// </summary>
            public const int HN_ST_ENABLE_M_SC = 0x00008000; /*; machine has control of spindle */

            /* flags for HN_DataSetValue */
            public const int HN_SF_OVERWRITE = 0x00000001;  /* overwrite allowed. */

            /* flags for HN_SendFile */
            public const int HN_FLAG_SMP_PERSISTENT = 0;       /* store table into flash. */
            /// <summary>
            /// PERSISTENT is 0, so it cannot be detected by testing with AND. The absence of the
            /// other bits is what selects flash storage.
            /// </summary>
            public const int HN_FLAG_SMP_TEMPORARY = 0x00000001;  /* store sample temporary into ram. */
            /// <summary>
            /// This flag can be combined with the others using OR. For example, TEMPORARY |
            /// PERSISTENT_ON_RESET = 0x00000003.
            /// </summary>
            public const int HN_FLAG_SMP_PERSISTENT_ON_RESET = 0x00000002; /* store sample persistent after reset. */

            /* flags for HNGetLog */
            public const int HN_GL_ZERO_OPTIONS = 0x00010000; /* removes unused spaces. recomended ! */
            /// <summary>
            /// These option bits sit above the low 16 bits, so they combine with OR without
            /// overlapping. For example, both together give 0x00030000.
            /// </summary>
            public const int HN_GL_FORMAT_FIELDS = 0x00020000; /* formats the fieldds so your are able to extract the field
                                    very easy. */

            /* default constant for tool.t functions */
            public const int DEF_TOOL_T_MAX_LINE_LENGTH = 0x00000800; /* maximum lenbgth of a line. */
            /// <summary>
            /// 0x80 is 128 bytes. This is the buffer size for a single extracted value.
            /// </summary>
            public const int DEF_TOOL_T_MAX_ENTRY_LENGTH = 0x00000080; /* maximum buffer for a value. */

            /* option fpr HNToolEx */
            public const int OPT_HNTOOL_RETURN_BUFFER_AS_IS = 0x00000001; /* if set the extracted line is returned without any change */
            #endregion
            #region Funções
            #region HN_LIB 

            /// <summary>The function returns the version of the communications functions (DLL). This version number is the one times 100. 
            /// This is e.g. 113 for version 1.13. The DLL always returns a higher number than the SDK for Windows has 
            /// when own communications functions are developed.</summary>
            /// <remarks>Only if the version number returned allows sufficient functionality should additional functions of the interface be used. Otherwise a faulty response can occur on the contrl.</remarks>
            /// <returns>version number</returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern short HN_GetVersion();

            /// <summary>Master Mode is required for certain services (transferring machine parameters, for example). 
            /// If Master Mode is switched off, no transfers or changes to the machine parameters, for example, can be carried out.
            /// Only a single HEIDENHAIN Master is possible on the LSV2.</summary>
            /// <param name="Com">Communication handle (refer to HN_SetLicense)</param>
            /// <param name="bIsMaster">Master flag (refer to HN_SetLicense)</param>
            /// <returns>True, if the operation has been carried out successfully. Otherwise - FALSE</returns>
            /// <remarks>Transfers of machine parameters and tables from the control to the iTNC are exceptions to this. 
            /// Master Mode is not necessary for these services because the control must evaluate the data in any case.</remarks>
            [DllImport("P_LSV2HN.DLL")]
            public static extern byte HN_GetSetMasterFlag(int Com, byte bIsMaster);
            #endregion

            #region Functions used like MFC of irseh.c for examples see API - Reference page 16

            /// <summary>The license number is unique for the license of the main computer and is checked by the DLL, 
            /// and can be obtained from the HEIDENHAIN TNC support distributor.</summary>
            /// <param name="Com">Communication handle required for all subsequent LSV-2 communications actions. Assigns the desired communications interface to this handle. Up to 16 interfaces may be declared and used.
            /// <para>The structure of the handle is defined in the header file as 'HANDLE'.</para></param>
            /// <param name="lpszCOMName">License number for the machine, formatted as in the following example. The beginning of the license number is vital. After the last character, a blank or other characters may be added.
            /// <para>When a DLL dated after 27-May-96 and a valid license number are used, the communications handle (eg. _asm mov ebx, com_nr , 'HN_CALL',...</para></param>
            /// <returns>Com interger handle. ? is possible to longjmp from here on License fail, see documentation for further information.</returns>
            [DllImport("P_LSV2HN.DLL", EntryPoint = "HN_SetLicense")]
            public static extern int HNSetLicense(byte[] lpszCOMName);

            /// <summary>Sets the parameters of the protocol manager.</summary>
            /// <param name="Com"></param>
            /// <param name="pszHNConfig">Parameters that define the actions of the protocol manager, such as whether a master is aiming to connect to the control, buffer size, timeout, etc.</param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_SetConfig(int Com, byte[] pszHNConfig);

            /// <summary>Each calculator used at the serial interface can transfer data using various buffer sizes. 
            /// This function sets the buffer size for data transfer. Dependant to NC type buffer size must be set with suitable size, 
            /// for example the iTNC 530 supports only 1024 or less.</summary>
            /// <param name="Com"></param>
            /// <param name="dwBufferSizeVal">Buffer size to be used for data transfer between NC and PC. Types in this SDK.</param>
            /// <returns>0 = No Error. Otherwise, an error code is returned. If an error occurs, a call of the function HN_AbortConnection, for example should follow.</returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_SetBufferSize(int Com, int dwBufferSizeVal);

            /// <summary>Some types of PCs (for instance laptops) close existing interfaces immediately if not utilized. In these cases this function prevents the PC 
            /// from closing the communications interface. If the function HN_Alive not supported, the program closes interface communication link.</summary>
            /// <param name="Com"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_Alive(int Com);

            /// <summary>Supplies a text describing the last error, Alert: This function must be called after every service, except HN_WriteMarker, HN_WriteWord, to know if any error occurs.
            /// In case of error, execute HN_GetLastError function, it will return all available error info, refer to pag 141 and table of errors with short description on page 134 on the SDK, 
            /// pay attention to Szenariens list on pg135 as well, more error reported on last column of table on page 142</summary>
            /// <param name="Com"></param>
            /// <param name="pszErrorText">Buffer to a 256 long array of bytes (maximum length of error message)</param>
            /// <param name="pwErrorLen">Length of the error message.</param>
            /// <returns>0=No Error, Otherwise, an error code is returned in pszErrorText.</returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_GetLastError(int Com, byte[] pszErrorText, ref short pwErrorLen);

            /// <summary>Allows an area on the control to be addressed. This is independent from the file management system on the control.
            /// When an area is being addressed, only the specified functions of the control can be accessed.</summary>
            /// <param name="Com"></param>
            /// <param name="pszArea"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_LogIn(int Com, byte[] pszArea);

            /// <summary>
            /// This command is used to leave a certain area of the control or temporarily change to another area. 
            /// If an area has been logged in several times, the corresponding number of logouts must also be made to actually leave the area.
            /// </summary>
            /// <param name="Com"></param>
            /// <param name="pszArea"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_LogOut(int Com, byte[] pszArea);

            /// <summary>All areas logged in are deregistered. Previously logged in areas are reactivated in the order they were logged in.</summary>
            /// <param name="Com"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_LogOutAll(int Com);

            /// <summary>Determines whether a particular area has been logged in.</summary>
            /// <param name="Com"></param>
            /// <param name="pszArea"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_Logged(int Com, byte[] pszArea);

            /// <summary>Determines the version number of the TNC software.</summary>
            /// <param name="Com"></param>
            /// <param name="pszVersion"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_GetTNCVersion(int Com, byte[] pszVersion);

            /// <summary>Determines the version number and variant information of the TNC software.</summary>
            /// <param name="Com"></param>
            /// <param name="pszVersion"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL", EntryPoint = "HN_GetTNCVersionEx")]
            public static extern int HNGetTNCVersionEx(int Com, byte[] pszVersion);

            /// <summary>Determines the hardware and software configuration of the control.</summary>
            /// <param name="Com"></param>
            /// <param name="pszSIKString">Character string with the following contents: 
            /// <para>&lt;number of SIK bytes&gt; 2 bytes</para>
            /// <para>&lt;SIK byte 0&gt; &lt;.. SIK byte&gt; number of SIK bytes</para>
            /// <para>&lt;number of records&gt; 2 bytes</para>
            /// For each record</para>
            /// <para>&lt;hardware classification&gt; 2 bytes</para>
            /// <para>&lt;hardware subclassification&gt; 2 bytes </para>
            /// <para>&lt;hardware version&gt; 2 bytes</para>
            /// <para>wVal &lt; 0x00ff ASIC Version</para>
            /// <para>wVal&gt; = 0x00ff Hardware Revision = wVal - 0x00ff</para>
            /// </param>
            /// Description of SIK_Return data, in omodore for example
            /// The ITNC 530 DLL get the  software and Hardware Information. The SCS_GetItem function from the KIS library get those information from HN_GetTNCSIKKey 
            /// Swap Bytes = HN_SwapWord to Convert to Intel format.
            /// 0215 2900 9B02 0103 0B02 010E 0802 010C
            /// 0215         Swap to 1502 = 336° bytes SIK returned next
            /// 2900         Swap to 0029 =  41  Records recieved
            /// 9B02         Swap to 029B = 667 = Hardware Classification   
            /// 0103                        = Hardware Subclassification  
            /// 0B02         Swap to 020B = 523 = Hardware version 
            /// 010E               
            /// 0802         Swap to 0208 = 520  
            /// 010C 
            /// 00FF         
            /// 0200         
            /// 3E01      
            /// 1E01 97D3   Swap to 97D3E11E = 2549659422  = KeyCode Number 
            /// 0102        Swap to 0201 = 513  
            /// 81D3E11E                =  Crypted KeyCode  
            /// 0472 
            /// 0101 
            /// </returns>
            [DllImport("P_LSV2HN.DLL", EntryPoint = "HN_GetTNCSIKKey")]
            public static extern int HNGetTNCSIKKey(int Com, byte[] pszSIKString);

            /// <summary>Retrieves information about the memory size available on the control.</summary>
            /// <param name="Com"></param>
            /// <param name="MemParamId"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_UseMemInfo(int Com, HNMemParamId MemParamId);

            /// <summary>Determines various statuses of the control.</summary>
            /// <param name="Com"></param>
            /// <param name="pdwTNCStatus"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_GetTNCStatus(int Com, ref int pdwTNCStatus);

            /// <summary>Sets various statuses on the control. Currently it's not used on this class.</summary>
            /// <remarks>The following status bits should not be modified: M_CR, M_RI, M_EV, M_MC, M_SC, M_MP_TC, M_MP, M_LB, M_TD, M_AD, MPMAN, PLC_ST, PLCSOFT</remarks>
            /// <param name="Com"></param>
            /// <param name="dwTNCStatus"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_SetTNCStatus(int Com, int dwTNCStatus);

            /// <summary>Queries the run time of the control for the current program.</summary>
            /// <param name="Com"></param>
            /// <param name="pszParam"></param>
            /// <param name="pszRetBuffer"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL", EntryPoint = "HN_GetTimes")]
            public static extern int HNGetTimes(int Com, byte[] pszParam, byte[] pszRetBuffer);

            /// <summary>Queries any values of the machine parameters.
            /// <para>It is possible to</para>
            /// Query a specified number of any parameters of various parameter lists
            /// Query all parameters from one or more parameters lists
            /// Query all existing machine parameters
            /// </summary>
            /// <param name="Com"></param>
            /// <param name="pszWhichParam">Parameters to be queried, formatted as follows</param>
            /// <param name="pszMachineParamStringValues">Contents of pszMachineParamStringValues 
            /// First specifier to read mode:'X' Specifies that the values, which are requested is read by value, the normal mode 
            /// For 1. o 2. : Query all machine parameters. Optionally you can use ',' to 
            /// terminate the list at any specified time Example 'X"1","2","," 
            /// All following values are optional if the first is'X ' and depened from requested data
            /// For 3. 4. and 5. Query all elements of List
            /// Optionally use the <pre>",|;"</pre> char to terminate the list of the requested data
            /// for 6.Which Parameters List will be report  
            /// <para>H = List of Machine Parameters evaluated by iTNC. More Info search for IntMPList</para>
            /// <para>♀ = Memory file name for iTNC. More Info search for MemAllPara</para>
            /// <para>o = List of later Machine Parameters evaluated by iTNC. More Info search for ExtMPList</para>
            /// For 3. List of Parameters to report
            /// For 4. Index of parameter identified on before, Numeric 4 Bytes <para>[4 bytes numeric value]</para>
            /// For 5  Amount of parameter identified on before, Numeric 4 Bytes <para>[4 bytes numerical amount value]</para>
            /// <para>Name of the Parameter List, maximum of 15 characters</para>
            /// <para>Name of the Parameter, maximum of 15 characters</para>
            /// </param>
            /// <returns>List of the required machine Parameters of the iTNC. THe Parameters are format as follow:
            /// (If requested just report values or translation index = X!)
            /// X = Machine Parameters as returned by the iTNC
            /// ( @3 =Index / @4= Amount / [15 bytes optional txt capital letter] (90 As, X = Machine Paramater; Parameterlist=Name of the List; Parameter=Requested Parameter)
            /// Example: "0,1,2□;F1(MP2612,);H1(MP5200,,,PrgMgr[9]);" , the syntax is X,@1,@2;@ListName[@Parameter] , 
            /// ";" is a important delimiter on this cystem, "a_XYZ_b_" delimiter is the free bytes available for use, @=byte, XYZ the test, F1 and H1 means 
            /// formated list on this case, for X= just reports the parameter values, with value access by index
            /// </returns>
            [DllImport("P_LSV2HN.DLL", EntryPoint = "HN_GetMachineParameters")]
            public static extern int HNGetMachineParameters(int Com, byte[] pszWhichParam, byte[] pszMachineParamStringValues);

            /// <summary>Sets any values of all writable machine parameters.</summary>
            /// <param name="Com"></param>
            /// <param name="dwMode"></param>
            /// <param name="pszSetNameValues">Parameters to be set, formatted as follows</param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL", EntryPoint = "HN_SetMachineParameters")]
            public static extern int HNSetMachineParameters(int Com, int dwMode, byte[] pszSetNameValues);

            /// <summary>Retrieves the set path.</summary>
            /// <param name="Com"></param>
            /// <param name="pszCurrentDir"></param>
            /// <param name="pdwFreeSpace"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_GetCurrentDir(int Com, byte[] pszCurrentDir, ref int pdwFreeSpace);

            /// <summary>Sets a path.</summary>
            /// <param name="Com"></param>
            /// <param name="pszTNCPath"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_ChangeDir(int Com, byte[] pszTNCPath);

            /// <summary>Creates a new directory.</summary>
            /// <param name="Com"></param>
            /// <param name="pszTNCPath"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_MakeDir(int Com, byte[] pszTNCPath);

            /// <summary>Creates a new directory.</summary>
            /// <param name="Com"></param>
            /// <param name="pszTNCPath"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL", EntryPoint = "HN_MakeDir")]
            public static extern int HN_CreateDir(int Com, byte[] pszTNCPath);

            /// <summary>Deletes a directory. The directory must be empty.</summary>
            /// <param name="Com"></param>
            /// <param name="pszTNCPath"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_RemoveDir(int Com, byte[] pszTNCPath);

            /// <summary>Determines if a file exists.</summary>
            /// <param name="Com"></param>
            /// <param name="pszFileName"></param>
            /// <param name="pdwFileSize"></param>
            /// <param name="pdwAttr"></param>
            /// <param name="pDate"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_FileExists(int Com, byte[] pszFileName, ref int pdwFileSize, ref int pdwAttr, ref TFDATE pDate);

            /// <summary>Deletes a file.</summary>
            /// <param name="Com"></param>
            /// <param name="pszFileName"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_DeleteFile(int Com, byte[] pszFileName);

            /// <summary>Renames a file.</summary>
            /// <param name="Com"></param>
            /// <param name="pszFromFileName"></param>
            /// <param name="pszToFileName"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_RenameFile(int Com, byte[] pszFromFileName, byte[] pszToFileName);

            /// <summary>Copies a file in a second memory area.</summary>
            /// <param name="Com"></param>
            /// <param name="pszFromFileName"></param>
            /// <param name="pszToFileName"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_CopyFile(int Com, byte[] pszFromFileName, byte[] pszToFileName);


            /// <summary>Sets the modification time of a file.</summary>
            /// <param name="Com"></param>
            /// <param name="pszFileName"></param>
            /// <param name="pDate"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_SetFileTime(int Com, byte[] pszFileName, ref TFDATE pDate);

            /// <summary>Sets file attributes.</summary>
            /// <param name="Com"></param>
            /// <param name="pszFileName"></param>
            /// <param name="AttrBitIndex"></param>
            /// <param name="bSetOrClear"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_ChangeFileAttr(int Com, byte[] pszFileName, byte AttrBitIndex, byte bSetOrClear);

            /// <summary>Searches for files with a filename format on the control.</summary>
            /// <param name="Com"></param>
            /// <param name="pDir"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_FileFirst(int Com, ref System.IntPtr pDir);

            /// <summary>Continues the search for files with a filename format on the control.</summary>
            /// <param name="Com"></param>
            /// <param name="pDir"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_FileNext(int Com, ref System.IntPtr pDir);

            /// <summary>Determines the number of files with a filename format on the control.</summary>
            /// <param name="Com"></param>
            /// <param name="pDir"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_FileCount(int Com, ref System.IntPtr pDir);

            /// <summary>Determines the name of files on the control.</summary>
            /// <param name="Com"></param>
            /// <param name="pDir"></param>
            /// <param name="dwIndex"></param>
            /// <param name="pszFileName"></param>
            /// <param name="dwBufferLen"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_FileName(int Com, ref System.IntPtr pDir, int dwIndex, byte[] pszFileName, int dwBufferLen);

            /// <summary>Determines the file atribute if $MDI the dFileOffset is position of 
            /// the program counter, default begining is 4672 (0x1230), if else file dependent</summary>
            /// <remarks>
            ///  HN_ATTR_INDEX_... enthält Konstanten zum Zugriff auf die File-Attribute;
            ///  HN_ATTR_... enthält die Binärwerte für die einzelnen File-Atribute:
            ///  HN_ATTR_READONLY =  0x0001 // Read only 
            ///  HN_ATTR_HIDDEN    =  0x0002 // Hidden 
            ///  HN_ATTR_SYSTEM   =  0x0004 // System:
            ///  HN_ATTR_POSIT     =  0x0008 // Program: Position value executed
            ///  HN_ATTR_ARCHIVE  =  0x0020 // Dir: Is subdirectory  
            ///  // file-attribute == 0 ==> file not closed!
            ///  // Example: If File is hidden and readonly, it returns (HN_ATTR_READONLY + HN_ATTR_HIDDEN);
            /// 
            /// </remarks>
            /// <param name="Com"></param>
            /// <param name="pDir"></param>
            /// <param name="dwIndex"></param>
            /// <param name="pdwAttr"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_FileAttr(int Com, ref System.IntPtr pDir, int dwIndex, ref int pdwAttr);


            /// <summary>Determines the filesize on the control.</summary>
            /// <param name="Com"></param>
            /// <param name="pDir"></param>
            /// <param name="dwIndex"></param>
            /// <param name="pdwFileSize"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_FileSize(int Com, ref System.IntPtr pDir, int dwIndex, ref int pdwFileSize);

            /// <summary>Determines the modification time on the control.</summary>
            /// <remarks>
            /// typedef struct tfdate 
            /// {
            ///   unsigned day : 5;    // bits 0-4  days 1-31 
            ///   unsigned mon : 4;    // bits 5-8  month 1-12 
            ///   unsigned year : 7;  // bits 9-15 years from 1980 
            ///   unsigned hour : 5;   // bits 16-20 hours 0-23 
            ///   unsigned min : 6;   // bits 21-26 minutes 0-59 
            ///   unsigned rsv:   5;  // bit 27-32 always 0 
            /// } TFDATE;
            /// </remarks>
            /// <param name="Com"></param>
            /// <param name="pDir"></param>
            /// <param name="dwIndex"></param>
            /// <param name="pDate"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_FileTime(int Com, ref System.IntPtr pDir, int dwIndex, ref TFDATE pDate);

            /// <summary>Closes a file directory.</summary>
            /// <param name="Com"></param>
            /// <param name="pDir"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_FileClose(int Com, ref System.IntPtr pDir);

            /// <summary>Transfers a file from the main computer file system to the control.</summary>
            /// <param name="Com"></param>
            /// <param name="pszSourceFileName"></param>
            /// <param name="pszDestFileName"></param>
            /// <param name="InfoProc"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_SendFile(int Com, byte[] pszSourceFileName, byte[] pszDestFileName, System.IntPtr InfoProc);

            /// <summary>Transfers a file from the main computer file system to the control.</summary>
            /// <param name="Com"></param>
            /// <param name="pszSourceFileName"></param>
            /// <param name="pszDestFileName"></param>
            /// <param name="InfoProc"></param>
            /// <param name="dwFlags"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_SendFileEx(int Com, byte[] pszSourceFileName, byte[] pszDestFileName, System.IntPtr InfoProc, int dwFlags);

            /// <summary>Transfers a file from the control to the main computer file system.</summary>
            /// <param name="Com"></param>
            /// <param name="pszSourceFileName"></param>
            /// <param name="pszDestFileName"></param>
            /// <param name="InfoProc"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_ReceiveFile(int Com, byte[] pszSourceFileName, byte[] pszDestFileName, System.IntPtr InfoProc);


            /// <summary>Reads the memory area of the current segment.</summary>
            /// <remarks>
            ///Address Space 	NC 									PLC 
            ///INDIRECT	1000h..13FFh 	Indirect Parameters1 1000.., 1001.. 	13FFh Bit Area 	0h..FFh
            ///DIRECT 		2000h..205Fh 	Local QS Register 2000.., 2001.. 	201Fh PLC Flags PC
            ///0h
            ///MARKER 	2400h..25FFF 1		Flags (M Parameter)2400h,2401h,2402h. 	2581h
            ///WORD 		2600h..261F 	Word (W Parameter) 	2600h, 2602h, 2604h. 	25FFh PLC Word Registers PW
            ///INPUT 		3000h..3FFF 	Inputs (I Parameter) 	3000h, 3001h..
            ///3FFFh Input Byte PIE
            ///OUTPUT 	7000h..7FFF 	Outputs (O Parameter) 	7000h, 7001h.. 	7FFFh Output Byte PA
            /// 
            ///</remarks>
            /// <param name="Com"></param>
            /// <param name="dwAddress"></param>
            /// <param name="pRetBuffer"></param>
            /// <param name="pdwLen"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_ReadMemory(int Com, int dwAddress, byte[] pRetBuffer, ref int pdwLen);

            /// <summary>Writes into the memory area of the current segment.</summary>
            /// <param name="Com"></param>
            /// <param name="dwAddress"></param>
            /// <param name="pRetBuffer"></param>
            /// <param name="dwLen"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_WriteMemory(int Com, int dwAddress, byte[] pRetBuffer, int dwLen);

            /// <summary>Reads the memory area of the current segment.</summary>
            /// <param name="Com"></param>
            /// <param name="dwAddress"></param>
            /// <param name="pRetBuffer"></param>
            /// <param name="pdwLen"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_ReadMemoryEx(int Com, int dwAddress, byte[] pRetBuffer, ref int pdwLen);

            /// <summary>Writes into the memory area of the current segment.</summary>
            /// <param name="Com"></param>
            /// <param name="dwAddress"></param>
            /// <param name="pRetBuffer"></param>
            /// <param name="dwLen"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_WriteMemoryEx(int Com, int dwAddress, byte[] pRetBuffer, int dwLen);

            /// <summary>Is used to read data (bit format) from the PLC memory or from any other area. It can thus be used also for areas that are not included in the table (such as the PLC memory beyond byte 9100, for instance). If the NC check sum has changed (for areas other 
            /// than PLC or INSPECT), an error is returned (&quot;NC_CYCLE_CHANGE&quot;).</summary>
            /// <param name="Com"></param>
            /// <param name="dwFromMarker"></param>
            /// <param name="pRetBuffer"></param>
            /// <param name="pdwElements"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_ReadMarkers(int Com, int dwFromMarker, byte[] pRetBuffer, ref int pdwElements);

            /// <summary>Is used to read data (bit format) from the PLC memory or from any other area. It can thus be used also for areas that are not included in the table (such as the PLC memory beyond byte 9100, for instance). If the NC check sum has changed (for areas other 
            /// than PLC or INSPECT), an error is returned (&quot;NC_CYCLE_CHANGE&quot;).</summary>
            /// <param name="Com"></param>
            /// <param name="dwFromByte"></param>
            /// <param name="pRetBuffer"></param>
            /// <param name="pdwElements"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_ReadBytes(int Com, int dwFromByte, byte[] pRetBuffer, ref int pdwElements);

            /// <summary>Is used to read data (word format) from the PLC memory or from any other area. It can thus be used
            /// also for areas that are not included in the table (such as the PLC memory beyond byte 8812, for instance). 
            /// </summary>
            /// <param name="Com"></param>
            /// <param name="dwFromWord"></param>
            /// <param name="pRetBuffer"></param>
            /// <param name="pdwElements"></param>
            /// <returns>Is used to read data (word format) from the PLC memory or from any other area. It can thus be used
            /// also for areas that are not included in the table (such as the PLC memory beyond byte 8812, for instance). 
            /// If the NC check sum has changed (for areas other than PLC or INSPECT), an error is returned (&quot;NC_CYCLE_CHANGE&quot;).</returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_ReadWords(int Com, int dwFromWord, short[] pRetBuffer, ref int pdwElements);

            /// <summary>Is used to read data (dword format) from the PLC memory or from any other area. It can thus be 
            /// used also for areas that are not included in the table (such as the PLC memory beyond byte 9100, for instance). 
            /// </summary>
            /// <param name="Com"></param>
            /// <param name="dwFromDWord"></param>
            /// <param name="pRetBuffer"></param>
            /// <param name="pdwElements"></param>
            /// <returns>Is used to read data (dword format) from the PLC memory or from any other area. It can thus be 
            /// used also for areas that are not included in the table (such as the PLC memory beyond byte 9100, for instance). 
            /// If the NC check sum has changed (for areas other than PLC or INSPECT), an error is returned (&quot;NC_CYCLE_CHANGE&quot;).</returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_ReadDWords(int Com, int dwFromDWord, int[] pRetBuffer, ref int pdwElements);

            /// <summary>Is used to read data (boolean format) from the PLC memory or from any other area. It can thus be 
            /// used also for areas that are not included in the table (such as the PLC memory beyond byte 9100, for instance).
            /// </summary>
            /// <param name="Com"></param>
            /// <param name="dwFromInput"></param>
            /// <param name="pRetBuffer"></param>
            /// <param name="pdwElements"></param>
            /// <returns>Is used to read data (boolean format) from the PLC memory or from any other area. It can thus be 
            /// used also for areas that are not included in the table (such as the PLC memory beyond byte 9100, for instance).
            /// If the NC check sum has changed (for areas other than PLC or INSPECT), an error is returned (&quot;NC_CYCLE_CHANGE&quot;).</returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_ReadInputs(int Com, int dwFromInput, byte[] pRetBuffer, ref int pdwElements);

            /// <summary>Is used to read data (boolean format) from the PLC memory or from any other area. It can thus be 
            /// used also for areas that are not included in the table (such as the PLC memory beyond byte 9100, for instance). 
            /// </summary>
            /// <param name="Com"></param>
            /// <param name="dwFromOutput"></param>
            /// <param name="pRetBuffer"></param>
            /// <param name="pdwElements"></param>
            /// <returns>Is used to read data (boolean format) from the PLC memory or from any other area. It can thus be 
            /// used also for areas that are not included in the table (such as the PLC memory beyond byte 9100, for instance). 
            /// If the NC check sum has changed (for areas other than PLC or INSPECT), an error is returned (&quot;NC_CYCLE_CHANGE&quot;).</returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_ReadOutputs(int Com, int dwFromOutput, byte[] pRetBuffer, ref int pdwElements);

            /// <summary>Is used to read data (double format) from the PLC memory or from any other area. It can thus be
            /// used also for areas that are not included in the table (such as the PLC memory beyond byte 9100, for instance).
            /// </summary>
            /// <param name="Com"></param>
            /// <param name="dwFromOffset"></param>
            /// <param name="pRetBuffer"></param>
            /// <param name="pdwElements"></param>
            /// <returns>Is used to read data (double format) from the PLC memory or from any other area. It can thus be
            /// used also for areas that are not included in the table (such as the PLC memory beyond byte 9100, for instance).
            /// If the NC check sum has changed (for areas other than PLC or INSPECT), an error is returned (&quot;NC_CYCLE_CHANGE&quot;).</returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_ReadDouble64(int Com, int dwFromOffset, double[] pRetBuffer, ref int pdwElements);

            /// <summary>Used to read the timer status before (pdwElements = 0) and after PLC modules are run. Each of the read
            /// timers is returned with its double-word value (32 bit) in the array pRetBuffer. Each of these values may have the
            /// following meanings:</summary>
            /// <param name="Com"></param>
            /// <param name="dwFromOffset"></param>
            /// <param name="pRetBuffer"></param>
            /// <param name="pdwElements"></param>
            /// <returns>When the value of a timer is read (and the data buffer is filled) for the first time, the function
            /// returns a value of -1 (FFFFFFFFH) for each timer. After a second read (after the last value), each timer is now
            /// returned with an actual value (depending on the above list). Since the value of a timer increases by a fixed value
            /// with the processing of each PLC module (e.g. &lt; 10 milliseconds for one module) but remains constant, e.g. while a
            /// module is processed, 2 consecutive reads (after the last only) are always necessary to read meaningful values.
            /// The timer can then be addressed by reading data from the memory (byte 4821 for instance, i.e. m4821). CAUTION:
            /// This function does not provide correct timer values under MS-DOS (due to scheduling problems)!</returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_ReadTimers(int Com, int dwFromOffset, int[] pRetBuffer, ref int pdwElements);

            /// <summary>Used to read a previously defined PLC byte string. A PLC byte string can be defined using the
            /// MOVBANZP PLC command. The function first returns the length of the byte string to be returned (pdwElement=0).
            /// The next time it is called, it returns the contents of the string.</summary>
            /// <param name="Com"></param>
            /// <param name="dwStringNo"></param>
            /// <param name="pRetBuffer"></param>
            /// <param name="pdwCount"></param>
            /// <returns>For this function to be usable, a previous PLC processing run is necessary (since this function must check the
            /// NC check sum in order to recognize any errors). If the NC check sum has changed (for areas other than PLC or
            /// INSPECT), an error is returned (&quot;NC_CYCLE_CHANGE&quot;). The function sets the &quot;HN_POS_BYTES&quot; and &quot;HN_POS_BOOLEANS&quot; bits of the status
            /// word (HN_GetError()).</returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_ReadString(int Com, int dwStringNo, int[] pRetBuffer, ref int pdwCount);


            /// <summary>Is used to write PLC markers from an external source. This function is always allowed</summary>
            /// <param name="Com"></param>
            /// <param name="dwFromMarker"></param>
            /// <param name="pRetBuffer"></param>
            /// <param name="dwElements"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL", EntryPoint = "HN_WriteMarkers", CallingConvention = CallingConvention.StdCall)]
            public static extern int WriteMarkers(int Com, int dwFromMarker, byte[] pRetBuffer, int dwElements);

            /// <summary>Is used to write PLC bytes from an external source. This function is only allowed for bytes from 8100 to
            /// 8800. This function always clears the &quot;Change due to PLC write access&quot; bit (external access bit 22).</summary>
            /// <param name="Com"></param>
            /// <param name="dwFromByte"></param>
            /// <param name="pRetBuffer"></param>
            /// <param name="dwElements"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_WriteBytes(int Com, int dwFromByte, byte[] pRetBuffer, int dwElements);

            /// <summary>Is used to write words in the PLC memory from an external source. This function is only allowed for
            /// words from 8100 to 8780. This function always clears the &quot;Change due to PLC write access&quot; bit (external access
            /// bit 22)</summary>
            /// <param name="Com"></param>
            /// <param name="dwFromWord"></param>
            /// <param name="pRetBuffer"></param>
            /// <param name="pdwElements"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_WriteWords(int Com, int dwFromWord, short[] pRetBuffer, ref int pdwElements);

            /// <summary>Is used to write dwords in the PLC memory from an external source. This function is only allowed for
            /// dwords from 8100 to 8776. This function always clears the &quot;Change due to PLC write access&quot; bit (external access
            /// bit 22).</summary>
            /// <param name="Com"></param>
            /// <param name="dwFromDWord"></param>
            /// <param name="pRetBuffer"></param>
            /// <param name="dwElements"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_WriteDWords(int Com, int dwFromDWord, int[] pRetBuffer, int dwElements);

            /// <summary>Is used to write doubles (64 bit) in the PLC memory from an external source. This function is only
            /// allowed for offset from 8100 to 8768. This function always clears the &quot;Change due to PLC write access&quot; bit
            /// (external access bit 22).</summary>
            /// <param name="Com"></param>
            /// <param name="dwFromOffset"></param>
            /// <param name="pRetBuffer"></param>
            /// <param name="dwElements"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_WriteDouble64(int Com, int dwFromOffset, double[] pRetBuffer, int dwElements);

            /// <summary>Determines the date and time on the control.</summary>
            /// <param name="Com"></param>
            /// <param name="pDate"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_GetTNCDateTime(int Com, ref TFDATE pDate);

            /// <summary>Sets the date and time on the control.</summary>
            /// <param name="Com"></param>
            /// <param name="pDate"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_SetTNCDateTime(int Com, ref TFDATE pDate);

            /// <summary>Converts a response from iTNC to an error code and a description text.
            /// The pre-condition for this is that the response is valid.</summary>
            /// <param name="pszResponse"></param>
            /// <param name="wResponseLen"></param>
            /// <param name="pszErrorText"></param>
            /// <param name="pwErrorTextLen"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_ErrorFromResponse(byte[] pszResponse, int wResponseLen, byte[] pszErrorText, ref int pwErrorTextLen);

            /// <summary>Usede to convert Intel formated data to Motorola format</summary>
            /// <param name="wVal"></param>
            /// <returns>In the Intel format the lower, in the Motorola format the higher byte is sent first. If HN_SwapWord
            /// is not used, your software may not run on the Intel architecture!</returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern short HN_SwapWord(short wVal);

            /// <summary>Usede to invert a double word. Intel → Motorola</summary>
            /// <param name="dwVal"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_SwapDWord(int dwVal);

            /// <summary>Usede to invert a 64 bit double value. Intel → Motorola</summary>
            /// <param name="dVal"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern double HN_SwapDouble64(double dVal);

            /// <summary>Activates and runs the specified NC program.</summary>
            /// <param name="Com"></param>
            /// <param name="szFilePathName"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL", EntryPoint = "HN_ActivateAndRun")]
            public static extern int HNActivateAndRun(int Com, byte[] szFilePathName);

            /// <summary>Activates the specified NC program, thus rendering it fit to run.</summary>
            /// <param name="Com"></param>
            /// <param name="szFilePathName"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL", EntryPoint = "HN_Activate")]
            public static extern int HNActivate(int Com, byte[] szFilePathName);

            /// <summary>Runs the NC program previously activated (using HN_Activate or HN_ActivateRun)</summary>
            /// <param name="Com"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_RunActivated(int Com);

             /// <summary>Start the part program execution</summary>
            /// <param name="Com"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_NCStart(int Com);

            /// <summary>Stop the part program execution</summary>
            /// <param name="Com"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_NCStop(int Com);

            /// <summary>Start the PLC program execution</summary>
            /// <param name="Com"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_PLCStart(int Com);

            /// <summary>Stop the PLC program execution</summary>
            /// <param name="Com"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL")]
            public static extern int HN_PLCStop(int Com);

            /// <summary>Reads a value from the TNC.</summary>
            /// <param name="Com"></param>
            /// <param name="pszValName"></param>
            /// <param name="pcRetType"></param>
            /// <param name="pszRetValBuffer256"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL", EntryPoint = "HN_DataGetValue")]
            public static extern int HNDataGetValue(int Com, byte[] pszValName, ref byte pcRetType, byte[] pszRetValBuffer256);

            /// <summary>Writes a value to the TNC. HN_DataGetValue may be used to find out valid value names.</summary>
            /// <param name="Com"></param>
            /// <param name="pszValName"></param>
            /// <param name="cType"></param>
            /// <param name="pszValBuffer256"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL", EntryPoint = "HN_DataSetValue")]
            public static extern int HNDataSetValue(int Com, byte[] pszValName, byte cType, byte[] pszValBuffer256);

            /// <summary>Determines the description that matches the specified LSV2 format character (see the above table), or
            /// the data type ID that is used in the registration of variables.</summary>
            /// <param name="cType"></param>
            /// <param name="pszValBuffer256"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL", EntryPoint = "HN_DataSetTypeToName")]
            public static extern int HNDataSetTypeToName(byte cType, byte[] pszValBuffer256);

            /// <summary>Queries the operating status of the control.</summary>
            /// <param name="Com"></param>
            /// <param name="dwRunInfoRequestType"></param>
            /// <param name="pszRetBuffer"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL", EntryPoint = "HN_GetRunInfoEx")]
            public static extern int HNGetRunInfoEx(int Com, int dwRunInfoRequestType, byte[] pszRetBuffer);

            /// <summary>Interrogates the override controls of the feed rate and spindle speed.</summary>
            /// <param name="Com"></param>
            /// <param name="pszRetBuffer"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL", EntryPoint = "HN_GetOverrides")]
            public static extern int HNGetOverrides(int Com, byte[] pszRetBuffer);

            /// <summary>Reads the RPM and the direction of rotation of the main spindle.</summary>
            /// <remarks>Negative range means left turn, positive range right turn.</remarks>
            /// <param name="Com"></param>
            /// <param name="pszRetBuffer"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL", EntryPoint = "HN_GetSpindleSpeedW")]
            public static extern int HNGetSpindleSpeedW(int Com, byte[] pszRetBuffer);

            /// <summary>Reads the RPM and the direction of rotation of the main spindle in data format.</summary>
            /// <param name="Com"></param>
            /// <param name="pszRetBuffer"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL", EntryPoint = "HN_GetSpindleSpeedDW")]
            public static extern int HNGetSpindleSpeedDW(int Com, byte[] pszRetBuffer);

            /// <summary>Reads the contents of the LOG file.</summary>
            /// <param name="Com"></param>
            /// <param name="pStartDate"></param>
            /// <param name="pEndDate"></param>
            /// <param name="pszFileName"></param>
            /// <param name="dwOptions"></param>
            /// <param name="pdwMaxRun"></param>
            /// <param name="pInfoProc"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL", EntryPoint = "HN_GetLog")]
            public static extern int HNGetLog(int Com, ref TFDATE pStartDate, ref TFDATE pEndDate, byte[] pszFileName, int dwOptions, ref int pdwMaxRun, System.IntPtr pInfoProc);

            /// <summary>Searches a tool file for a specific tool table, extracts the tool data and writes the result to a temporary
            /// file named &quot;iTNCToolData.dat&quot;</summary>
            /// <param name="Com"></param>
            /// <param name="pszToolPathName"></param>
            /// <param name="pszToolValuePath"></param>
            /// <param name="pszRetBuffer"></param>
            /// <param name="lpdwRetCount"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL", EntryPoint = "HN_ExtractToolData")]
            public static extern int HNExtractToolData(int Com, byte[] pszToolPathName, byte[] pszToolValuePath, byte[] pszRetBuffer, ref int lpdwRetCount);

            /// <summary>Searches a tool file for a specific tool table, extracts the tool data and writes the result to a temporary
            /// file named &quot;iTNCToolData.dat&quot;</summary>
            /// <param name="Com"></param>
            /// <param name="dwOptions"></param>
            /// <param name="pszToolPathName"></param>
            /// <param name="pszToolValuePath"></param>
            /// <param name="pszRetBuffer"></param>
            /// <param name="lpdwRetCount"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL", EntryPoint = "HN_ExtractToolDataEx")]
            public static extern int HNExtractToolDataEx(int Com, int dwOptions, byte[] pszToolPathName, byte[] pszToolValuePath, byte[] pszRetBuffer, ref int lpdwRetCount);

            /// <summary>Writes a single value for a tool description to a TOOL.T or KINEMATICS file.</summary>
            /// <param name="Com"></param>
            /// <param name="pszToolPathName"></param>
            /// <param name="pszToolValuePath"></param>
            /// <param name="pszRetBuffer"></param>
            /// <param name="lpdwRetCount"></param>
            /// <returns></returns>
            [DllImport("P_LSV2HN.DLL", EntryPoint = "HN_UpdateToolData")]
            public static extern int HNUpdateToolData(int Com, byte[] pszToolPathName, byte[] pszToolValuePath, byte[] pszRetBuffer, ref int lpdwRetCount);
            #endregion Functions used like MFC of irseh.c for examples
            #endregion
        }
    }
}
}
