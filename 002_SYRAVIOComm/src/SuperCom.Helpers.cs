/*
 * Wraps calls into the communication library's native entry points and gives them plain C# inputs
 * and results. Config, transfer-queue and controller queries each fill a fresh request structure
 * with flag values, make one call, and turn either the return code or a field read back from the
 * structure into a bool, number or string. Text moves to and from those calls as zero-terminated
 * byte buffers, which the string-copy helpers here build and read. The IP-address and IP-options
 * queries write a key=value request into the same buffer that then receives the reply. Bulk reads
 * and writes are cut into blocks of at most 32000 bytes, and return codes are split apart with the
 * word and bit helpers. The static fields at the end hold process-wide settings, two of which
 * control GetCallBackPtr.
 */
using System;
using System.Threading;
using System.Text;

using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SYRAVIO.Comm
{

    public partial class SuperCom
    {
        // NOTE: StdCall is __stdcall
        //---------------------------------------------------------------------------
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetShortPathName(string lpszLongPath, StringBuilder lpszShortPath, int cchBuffer); 
        //---------------------------------------------------------------------------
        public static string GetShortPath(string longPath)
        {
            // Asks the kernel32 import for the short (8.3) form of the path, using a 255-character
            // buffer; the result is whatever text the buffer holds after the call.
            StringBuilder shortPath = new StringBuilder(255);
            GetShortPathName(longPath, shortPath, 255);
            return shortPath.ToString();
        }
        //---------------------------------------------------------------------------
        public static string GetShortPathName(string strPathName)
        {
            // Only the directory part is shortened; the file name is appended unchanged after a
            // backslash. For C:\Long Folder\My File.txt the result is the short form of C:\Long
            // Folder followed by \My File.txt.
            string sDir = System.IO.Path.GetDirectoryName(strPathName);
            string sName = GetShortPath(sDir);
            sName += "\\";
            sName += System.IO.Path.GetFileName(strPathName);
            return sName;
        }
        //-------------------------------------------------------------------

        public bool CAPI_INFO_OK(int nSGreenStatusVal)
        {
            // Any value of 3 or less counts as OK, negative values included; 4 and above do not.
            if (nSGreenStatusVal <= 3)
                return true;
            else
                return false;      
        }

        //---------------------------------------------------------------------------
        public int CIP_TO_MASK(int BIT_TO_SET)
        {
            // Turns a bit number into a single-bit mask, e.g. 4 gives 16 (binary 10000). C# uses
            // only the low five bits of the shift count for an int, so 32 gives 1 again.
            return 1 << BIT_TO_SET;
        }
        
        //---------------------------------------------------------------------------
        public static string ComGetVersionString()
        {
            // The version is packed into 16 bits, with the major number in the high byte and the
            // minor number in the low byte. For example, 0x0A03 gives "10.3" and 0x0105 gives
            // "1.5", because the minor number is printed without padding.
            Int16 iVer = ComGetVersion();

            Byte iVMin = (Byte)(iVer & 0xff);
            Byte iVMaj = (Byte)((iVer >> 8) & 0xff);

            return (iVMaj.ToString() + "." + iVMin.ToString());
        }

        /// <summary>
        /// Passes the license serial to the library.
        /// </summary>
        /// <param name="sSerial">String containing license serial</param>
        /// <returns></returns>
        public static int SetLicense(string sSerial)
        {
            // The serial is handed over as a zero-terminated ASCII array sized to the text plus
            // its terminator; the library's return code is passed back unchanged.
            byte[] byName = SuperCom.CopyStringToZeroTerminatedBuffer(sSerial);
            return SuperCom.ComLicense(byName);
        }
        //---------------------------------------------------------------------------
        public static int GetComType(int Com)
        {
            // The result stays 0xff for a channel outside 0..254 and for a config call that does
            // not return TRUE, so those cases look the same as a real type value of 0xff.
            int ComType = 0xff;

            if ((Com >= 0) && (Com <= 254))
            {
                TRS232PARAM Param = new TRS232PARAM();
                // Flag value 512 goes into wFlags before the call; ComType is taken from the
                // structure only when the call reports TRUE.
                Param.wFlags = 512;
                if (TRUE == ComGetSetConfig(Com, ref Param))
                    ComType = Param.ComType;
            }
            return ComType;
        }

        //---------------------------------------------------------------------------
        public static bool IsTCPServerListen(int Com)
        {
            // The listening state comes only from the call returning TRUE for the listen-status
            // request; no field of Param is read afterwards.
            bool bIsListening = false;

            if ((Com >= 0) && (Com <= 254))
            {
                TSOCKETPARAMS Param = new TSOCKETPARAMS();
                Param.szIP = new byte[64];
                Param.wFlags = 64; // GCP_LISTENSTATUS
                if (TRUE == ComGetSetConfig(Com, ref Param))
                    bIsListening = true;
            }
            return bIsListening;

        }

        //---------------------------------------------------------------------------
        public static IntPtr GetCallBackPtr(int CommId,
                                            int SComEventType,
                                            IntPtr hWnd,
                                            IntPtr intUserEventProc)
        {
            // The library's delegate wrapper is used only when delegate use is on and a window
            // handle is given. ExtraBitsForDelegates is OR'ed into the event type first; with its
            // default of 0, the event type passes through unchanged.
            if ((bUseSComDelegate) && (hWnd != IntPtr.Zero))
            {
                return ComDelegate(CommId, SComEventType | ExtraBitsForDelegates, hWnd, intUserEventProc);
            }
            else
            {
                // Without a window handle, or with delegate use switched off, the caller's
                // procedure pointer is returned exactly as it came in.
                return intUserEventProc;
            }
        }

        //---------------------------------------------------------------------------
        public static void ThreadDelay(int ms)
        {
            // Thread.Sleep throws for a negative delay other than -1 (Infinite) and when the
            // sleeping thread is interrupted. Both exceptions are swallowed here, so the method
            // just returns early.
            try
            {
                System.Threading.Thread.Sleep(ms);
            }
            catch 
            { 
                // ignore all exceptions 
            }
        }// ThreadDelay()

        /// <summary>
        /// Receive chars. Reads in blocks of up to 32000 bytes until count bytes are read
        /// or nothing more arrives in time.
        /// </summary>
        /// <param name="Com">Source channel.</param>
        /// <param name="buffer">Buffer where to save characters</param>
        /// <param name="offset">Start position</param>
        /// <param name="OneChTimeOut">Time to wait for each character.</param>
        /// <param name="count">Number of characters to read.</param>
        /// <returns>Number of received characters</returns>
        public static int ReadBuffer(int Com, byte[] buffer, int offset, int OneChTimeOut, int count)
        {
            // One scratch array of count bytes is reused for every block. Each block is read into
            // its start and then copied to the caller's buffer at the advancing offset.
            byte[] buf = new byte[count];
            // n starts at 1 only so that the loop is entered. After each read, x grows by the
            // bytes received, and the loop ends once count bytes have arrived or a read returns 0
            // bytes. For example, count 70000 reads blocks of 32000, 32000 and 6000 when every
            // block fills.
            int r, x = 0;
            // r == 0 ==> don't read anything
            for (short n = 1; ((count - x) > 0) && (n > 0); x += n)
            {
                short tmpCount;
                // Blocks are capped at 32000 so the length fits the short parameter, whose maximum
                // is 32767.
                if ((count - x) > 32000)
                    tmpCount = 32000;
                else
                    tmpCount = (short)(count - x);

                // n is set by the call to the number of bytes actually received for this block,
                // which can be fewer than tmpCount.
                RS_RXPInTime(Com, buf, tmpCount, OneChTimeOut, ref n);

                for (r = 0; r < n; r++)
                {
                    // offset is a local copy, so advancing it does not change the caller's value.
                    // buffer must have room for count bytes from the starting offset.
                    buffer[offset++] = buf[r];
                }
            }
            // The total is below count when a block stops short; 0 means nothing arrived.
            return x;
        }

        /// <summary>
        /// Send Chars. This function will send the specified bytes
        /// </summary>
        /// <param name="Com">Destination channel.</param>
        /// <param name="buffer">Buffer where characters are</param>
        /// <param name="offset">Start position to write</param>
        /// <param name="OneChTimeOut">Time to wait for each character.</param>
        /// <param name="count">Number of chars to write.</param>
        /// <returns>Number of characters written</returns>
        public static int WriteBuffer(int Com, byte[] buffer, int offset, int OneChTimeOut, int count)
        {
            int x = 0;
            short tmpCount;
            // After each send, x and offset both move on by n, the count the call reports as sent,
            // so a partial send resumes from the first unsent byte. A send of 0 ends the loop. For
            // example, count 40000 sends 32000 and then 8000 when both blocks go through whole.
            for (short n = 1; ((count - x) > 0) && (n > 0); x += n, offset += n)
            {
                if ((count - x) > 32000)
                    tmpCount = 32000;
                else
                    tmpCount = (short)(count - x);

                // Each block is copied into a new array of exactly tmpCount bytes because the send
                // call takes the block from index 0.
                byte[] buf = new byte[tmpCount];
                for (int i = 0; i < tmpCount; i++)
                {
                    buf[i] = buffer[offset + i];
                }
                RS_TXPInTime(Com, buf, tmpCount, OneChTimeOut, ref n);
            }
            // This is the number of bytes reported as sent, which is less than count if a send
            // stopped early.
            return x;
        }

        //-------------------------------------------------------------------
        public static bool SCOM_DP_FAILED(int retcode)
        {
            // The return code holds a start value in its low word and an end value in its high
            // word, and it counts as failed if either word is zero. For example, 0x00050003 is OK
            // with start 3 and end 5, while 0x00000003 fails.
            if ((LOWORD(retcode) == 0) || (HIWORD(retcode) == 0))
                return true;
            else
                return false;
        }

        /// <summary>
        /// This is the exact negation of SCOM_DP_FAILED, so both words must be nonzero.
        /// </summary>
        public static bool SCOM_DP_OK(int retcode)
        {
            return !SCOM_DP_FAILED(retcode);
        }

        public static int SCOM_DP_START_WHICH(int retcode)
        {
            return LOWORD(retcode);
        }

        public static int SCOM_DP_END_WHICH(int retcode)
        {
            return HIWORD(retcode);
        }

        //-------------------------------------------------------------------
        public static byte TRUE
        {
            // These are bytes 1 and 0, compared against the library's integer return codes, as in
            // TRUE == ComGetSetConfig(...).
            get { return 1; }
        }
        //-------------------------------------------------------------------
        public static byte FALSE
        {
            get { return 0; }
        }
        
        //-------------------------------------------------------------------
        public static void TFQ_Clear(int Com)
        {
            // dwFlags in a fresh QUEUEDATA selects the queue action; the call's return value is
            // not used for a clear.
            QUEUEDATA QData = new QUEUEDATA();
            QData.dwFlags = 8; // QUEUE_CLEAR
            RS_GetSetTFQ(Com, ref QData);
        }

        //-------------------------------------------------------------------
        public static int TFQ_QueueCount(int Com)
        {
            // The overload taking a pointer is called with IntPtr.Zero instead of a structure, and
            // its return value is passed back as the count.
            return RS_GetSetTFQ(Com, IntPtr.Zero);
        }

        //-------------------------------------------------------------------
        public static long TFQ_QueueFileSize(int Com)
        {
            QUEUEDATA QData = new QUEUEDATA();
            // TotalFileSize is read after the call whatever the call returned.
            QData.dwFlags = 128; // QUEUE_GETFILESIZE
            RS_GetSetTFQ(Com, ref QData);
            return QData.TotalFileSize;
        }
        //-------------------------------------------------------------------
        public static int TFQ_GetErrorCode(int Com)
        {
            QUEUEDATA QData = new QUEUEDATA();
            QData.dwFlags = 2; // QUEUE_GETDATA;
            // dwAt is set to 1 for the get-data request. The error code is read only when the call
            // returns exactly 1; otherwise the result is 0, so 0 also covers a failed query.
            QData.dwAt = 1;
            if (1 == RS_GetSetTFQ(Com, ref QData))
                return QData.XData.nErrorCode;
            else
                return 0;
        }
        //-------------------------------------------------------------------
        public static string TFQ_GetFileName(int Com)
        {
            QUEUEDATA QData = new QUEUEDATA();
            QData.dwFlags = 2; // QUEUE_GETDATA;
            QData.dwAt = 1;
            // The file name is read from the returned pointer as an ANSI string; "" comes back
            // when the call does not return 1.
            if (1 == RS_GetSetTFQ(Com, ref QData))
                return Marshal.PtrToStringAnsi(QData.XData.pFileName);
            else
                return "";
        }
        //-------------------------------------------------------------------
        public static bool TFQ_Stop(int Com)
        {
            QUEUEDATA QData = new QUEUEDATA();
            QData.dwFlags = 16; // QUEUE_STOP
            // dwRes1 is 0 here and 1 in TFQ_TriggerStop, which is the only difference between the
            // two stop requests. Both report true only when the call returns exactly 1.
            QData.dwRes1 = 0;
            return (1 == RS_GetSetTFQ(Com, ref QData));
        }
        //-------------------------------------------------------------------
        public static bool TFQ_TriggerStop(int Com)
        {
            QUEUEDATA QData = new QUEUEDATA();
            QData.dwFlags = 16; // QUEUE_STOP
            QData.dwRes1 = 1;
            return (1 == RS_GetSetTFQ(Com, ref QData));
        }
        //-------------------------------------------------------------------
        public static bool TFQ_StopStatus(int Com)
        {
            bool bRetVal;
            QUEUEDATA QData = new QUEUEDATA();
            // The result is true only when the call returns exactly 1; TFQ_Status below follows
            // the same rule with flag 512.
            QData.dwFlags = 528; // QUEUE_GETSTOPSTATUS
            bRetVal = (1 == RS_GetSetTFQ(Com, ref QData));
            return bRetVal;
        }
        //-------------------------------------------------------------------
        public static bool TFQ_Status(int Com)
        {
            bool bRetVal;
            QUEUEDATA QData = new QUEUEDATA();
            QData.dwFlags = 512; // QUEUE_GETSTATUS;
            bRetVal = (1 == RS_GetSetTFQ(Com, ref QData));
            return bRetVal;
        }
        //-------------------------------------------------------------------
        public static bool CompareBuffer(ref byte[] buf1, ref byte[] buf2)
        {
            // The arrays are equal only when they have the same length and the same bytes in
            // order, so two empty arrays are equal. GetLength(0) on a one-dimensional array is its
            // Length.
            int bLen1 = buf1.GetLength(0);
            int bLen2 = buf2.GetLength(0);
            if (bLen1 != bLen2)
                return false;
            for (int i = 0; i < bLen1; i++)
                if (buf1[i] != buf2[i])
                    return false;
            return true;
        }
        //-------------------------------------------------------------------
        private static void h_CopyStringToByteArray(Encoding enc, ref byte[] Buffer, string s)
        {
            int i, pos;
            // Buffer must be strictly longer than the encoded text so the zero terminator fits;
            // "COM1" in ASCII needs at least 5 bytes. If it is not long enough, the buffer is left
            // untouched and no error is raised. Bytes after the terminator keep their earlier
            // values.
            byte[] b = enc.GetBytes(s);
            pos = b.Length;
            if (Buffer.Length > pos)
            {
                for (i = 0; i < pos; i++)
                    Buffer[i] = b[i];
                Buffer[pos] = 0;
            }
        }

        //-------------------------------------------------------------------

        public static void CopyStringToByteArray(System.Text.Encoding enc, ref byte[] Buffer, string s)
        {
            h_CopyStringToByteArray(enc, ref Buffer, s);
        }//CopyStringToByteArray()

        //-------------------------------------------------------------------

        public static void CopyStringToByteArray(ref byte[] Buffer, string s)
        {
            // ASCII encoding turns each character outside 0..127 into a single '?' byte.
            h_CopyStringToByteArray(System.Text.Encoding.ASCII, ref Buffer, s);
        }
        //-------------------------------------------------------------------

        public static void CopyFileNameToByteArray(Encoding enc, ref byte[] Buffer, String sFileName)
        {
            h_CopyStringToByteArray(enc, ref Buffer, sFileName);
        }

        /// <summary>
        /// Copies a string into a zero terminated ASCII byte array.
        /// </summary>
        /// <param name="Buffer">Destination byte array</param>
        /// <param name="s">String containing text to copy</param>
        /// <param name="bAllocDestination">True will allocate Buffer to receive 's', False will copy into the existing Buffer</param>
        public static void CopyStringToByteArray(ref byte[] Buffer, string s, bool bAllocDestination)
        {
            int i, pos;
            byte[] b = System.Text.Encoding.ASCII.GetBytes(s);
            pos = b.Length;
            // With allocation on, a null or too-short Buffer is replaced by a new array of exactly
            // the text length plus one, while a long-enough buffer is reused. With allocation off,
            // Buffer must already hold the whole text.
            if (bAllocDestination)
            {
                if (Buffer == null)
                    Buffer = new byte[pos + 1];
                else if (Buffer.Length < (pos + 1))
                    Buffer = new byte[pos + 1];
            }
            for (i = 0; i < pos; i++)
                Buffer[i] = b[i];

            // The terminator is written only when there is room, so an array exactly as long as
            // the text ends without one.
            if (Buffer.Length > pos)
                Buffer[pos] = 0;
        }

        //-------------------------------------------------------------------
        public static void CopyByteArrayToString(ref string s, byte[] Buffer)
        {
            int i;
            // Reads up to the first zero byte and maps each byte straight to the char with the
            // same code. Buffer must contain a zero, or indexing runs off the end and throws
            // IndexOutOfRangeException. A buffer starting with zero gives "".
            s = "";
            for (i = 0; Buffer[i] != 0; i++)
                s = s + Convert.ToChar(Buffer[i]);
        }
        //-------------------------------------------------------------------

        public static byte[] CopyStringToZeroTerminatedBuffer(string s)
        {
            byte[] byStr = null;
            // Passing null forces an exact-size allocation, e.g. "abc" becomes {0x61, 0x62, 0x63,
            // 0}.
            CopyStringToByteArray(ref byStr, s, true);
            return byStr;
        }

        //-------------------------------------------------------------------

        public static string CopyZeroTerminatedBufferToString(byte[] Buffer)
        {
            // Stops at the first zero byte, unlike ByteArrayToString, which decodes the whole
            // array.
            string sStr = "";
            CopyByteArrayToString(ref sStr, Buffer);
            return sStr;
        }

        //-------------------------------------------------------------------
        public static byte[] StringToByteArray(Encoding enc, string strval)
        {
            // No zero terminator is added here, so the array is exactly the encoded text.
            return enc.GetBytes(strval);
        }

        public static byte[] StringToByteArray(string strval)
        {
            return System.Text.Encoding.ASCII.GetBytes(strval);
        }

        //-------------------------------------------------------------------
        public static string ByteArrayToString(byte[] ba)
        {
            // Every byte is decoded, zeros included, so trailing zero padding ends up as '\0'
            // characters in the string.
            return System.Text.Encoding.ASCII.GetString(ba);
        }

        //-------------------------------------------------------------------

        /// <summary>
        /// Convert a String to a zero terminated ASCII buffer of 512 bytes.
        /// </summary>
        public static byte[] StringToFileAnsiBuffer(string strFilePathName)
        {
            // The new array starts all zero. A name of up to 511 ASCII bytes is copied with its
            // terminator. A longer name does not fit and is not copied, so the buffer stays all
            // zero and reads as an empty string.
            byte[] Buffer = new byte[512];
            Encoding enc = System.Text.Encoding.ASCII;

            if (strFilePathName.Length > 0)
                CopyFileNameToByteArray(enc, ref Buffer, strFilePathName);
            else
                Buffer[0] = 0;

            return Buffer;
        }

        //-------------------------------------------------------------------
        private static readonly char[] hex_a = "0123456789ABCDEF".ToCharArray();
        public static string ByteToHexString(byte[] ba)
        {
            if (ba == null || ba.Length == 0)
                return String.Empty;

            int len = ba.Length;
            // Each byte takes two characters, so the array is twice the input length; i<<1 is 2i
            // and (i<<1)|1 is 2i+1.
            char[] str_c = new char[len << 1];
            for (int i = 0; i < len; i++)
            {
                byte b = ba[i];
                // The high nibble comes first, in uppercase, so {0x1F, 0xA0} gives "1FA0".
                str_c[i<<1] = hex_a[b >> 4];
                str_c[(i<<1) | 1] = hex_a[b & 0x0f];
            }
            return new String(str_c);
        }

        //-------------------------------------------------------------------
        public static string GetStrVal(String str, String sKey)
        {
            // Splits a semicolon-separated list of key=value entries.
            String[] s = str.Split(';');
            int nMax = s.Length;

            // A key without '=' gets one appended, so "Speed" matches only entries beginning
            // "Speed=", not "SpeedMax=".
            if (sKey.IndexOf("=") == -1)
                sKey += "=";

            for (int nCount = 0; nCount < nMax; nCount++)
            {
                // The entry has to start with the key, so a key that ends another entry's key
                // does not match it.
                if (s[nCount].TrimStart().StartsWith(sKey, StringComparison.OrdinalIgnoreCase))
                { 
                    // Returns the text between the first and second '=' of the first matching
                    // entry. For example, "A=1; speed=9600" with key "Speed" gives "9600". Leading
                    // spaces are trimmed only for matching, and a value containing '=' is cut at
                    // that point.
                    string [] sa = s[nCount].Split('=');
                    return sa[1];
                }
            }//for()
            
            // "" is returned when no entry matches.
            return "";
        }//GetStrVal()
        //-------------------------------------------------------------------
        // -----------------------------------------------------------------
        [CLSCompliant(false)]
        public static uint MakeWord(byte low, byte high)
        {
            // The high byte is shifted into bits 8..15, e.g. MakeWord(0x34, 0x12) = 0x1234.
            uint wValue = ((uint)high << 8) | (uint)low;
            return wValue;
        }

        [CLSCompliant(false)]
        public static uint MakeDWord(ushort low, ushort high)
        {
            // For example, MakeDWord(0x5678, 0x1234) = 0x12345678.
            uint uiValue = ((uint)high << 16) | (uint)low;
            return uiValue;
        }

        [CLSCompliant(false)]
        public static byte LoByte(ushort wVal)
        {
            byte byVal;

            // For example, LoByte(0x1234) = 0x34 and HiByte(0x1234) = 0x12.
            byVal = (byte)(wVal & 0xFF);
            return byVal;
        }

        [CLSCompliant(false)]
        public static byte HiByte(ushort wVal)
        {
            byte byVal;

            byVal = (byte)((int)(wVal >> 8) & 0xFF);
            return byVal;
        }

        [CLSCompliant(false)]
        public static uint LoWord(uint dwVal)
        {
            uint iVal;

            // For example, LoWord(0x12345678) = 0x5678; HiWord shifts an unsigned value, so it
            // gives 0x1234 without sign extension.
            iVal = dwVal & 0xFFFF;
            return iVal;
        }

        [CLSCompliant(false)]
        public static uint HiWord(uint dwVal)
        {
            uint iVal;

            iVal = dwVal >> 16;
            return iVal;
        }

        [CLSCompliant(false)]
        public static uint ToUINT(int n)
        {
            // The bit pattern is kept in the default unchecked context, so -1 becomes 4294967295.
            uint uiVal = (uint)n;
            return uiVal;
        }

        // -----------------------------------------------------------------
        public static bool ToBoolean(byte b)
        {
            // Any nonzero byte is true; ToBool below behaves identically.
            if (b == 0)
                return false;
            else
                return true;
        }

        public static bool ToBool(byte b)
        {
            if (b == 0)
                return false;
            else
                return true;
        }

        // -----------------------------------------------------------------

        public static bool BitsSet(OnCommEventCode v, OnCommEventCode bits)
        { return BitsSet((int)v, (int)bits); }
        /// <summary>
        /// The enum overloads convert to int and defer to the Int32 version below.
        /// </summary>
        public static bool BitsSet(Int32 v, OnCommEventCode bits)
        { return BitsSet(v, (int)bits); }

        public static bool BitsSet(SNGStatus v, SNGStatus bits)
        { return BitsSet((int)v, (int)bits); }
        public static bool BitsSet(Int32 v, SNGStatus bits)
        { return BitsSet(v, (int)bits); }
        
        public static bool BitsSet(Int32 v, Int32 bits)
        {
            uint newbits = (uint)bits;
            uint oldv = (uint)v;

            // True only when every bit of bits is also set in v; extra bits in v do not matter,
            // and bits of 0 is always true. For example, v=1011b with bits=0011b gives true, but
            // bits=0110b gives false.
            if ((newbits & oldv) == newbits)
                return true;
            else
                return false;
        }

        // -----------------------------------------------------------------
        public static Int32 SetBits(Int32 v, Int32 bits)
        {
            uint newbits = (uint)bits;
            uint oldv = (uint)v;
            // ORs the requested bits in and keeps the existing ones; the uint round trip returns
            // the same bit pattern as an int.
            oldv |= newbits;
            return (int)oldv;
        }
        [CLSCompliant(false)]
        public static uint SetBits(uint v, uint bits)
        {
            uint oldv = v;
            oldv |= bits;
            return (uint)oldv;
        }

        // -----------------------------------------------------------------
        public static Int32 ClearBits(Int32 v, Int32 bits)
        {
            uint newbits = (uint)bits;
            uint oldv = (uint)v;
            // For example, ClearBits(0x0F, 0x05) = 0x0A.
            oldv &= ~newbits;
            return (int)oldv;
        }

        // -----------------------------------------------------------------
        // -------- S16 --------------
        public static Int16 SetBits(Int16 v, Int16 bits)
        {
            ushort newbits = (ushort)bits;
            ushort oldv = (ushort)v;
            oldv |= newbits;
            return (Int16)oldv;
        }
        [CLSCompliant(false)]
        public static ushort SetBits(ushort v, ushort bits)
        {
            ushort oldv = (ushort)(v | bits);
            return (ushort)oldv;
        }
        // -----------------------------------------------------------------
        public static Int16 ClearBits(Int16 v, Int16 bits)
        {
            ushort newbits = (ushort)bits;
            ushort oldv = (ushort)v;
            // ~ on a ushort yields an int, so the result is cast back to ushort before masking;
            // ClearBits(0x00FF, 0x000F) = 0x00F0.
            oldv &= (ushort)~newbits;
            return (Int16)oldv;
        }
        // -----------------------------------------------------------------
        public static Int32 LOWORD(Int32 v)
        {
            // For example, LOWORD(0x00050003) = 3.
            return (Int32)(v & 0xFFFF);
        }

        public static Int32 HIWORD(Int32 v)
        {
            // The shift is done on a uint, so no sign bits come in: HIWORD(-1) is 65535, not -1,
            // and HIWORD(0x00050003) is 5.
            return (Int32)((uint)(unchecked((int)(0xFFFF0000)) & v) >> 16);
        }

        // -----------------------------------------------------------------
        public static bool IsZMODEM(int p)
        {
            if ((p == PROTOCOL_ZMODEM) || (p == PROTOCOL_ZMODEM_SAFE))
                return true;
            else
                return false;
        }

        // -----------------------------------------------------------------
        public static bool IsExtXMODEM(int p)
        {
            // The range check includes both EXMODEM_START and EXMODEM_END.
            if ((p >= EXMODEM_START) && (p <= EXMODEM_END))
                return true;
            else
                return false;
        }

        // -----------------------------------------------------------------
        public static string [] GetAllIPAddresses(int Com, int nFlags)
        {
            uint mask = (uint)nFlags;
            string[] listOfIP = new string[0];
            // An out-of-range channel yields an empty array, not null.
            if ((Com >= 0) && (Com <= 254))
            {
                TSOCKETPARAMS TCPExtData = new TSOCKETPARAMS();
                // wFlags is picked by whether ComValid reports TRUE for the channel.
                if (SuperCom.ComValid(Com) == SuperCom.TRUE)
                    TCPExtData.wFlags = -32768;  //(16 bit:0x8000 GCP_READ IS NET_CONNECTED!
                else
                    TCPExtData.wFlags = -32512; // GCP_OPTIONSTATUS Same as ComGetSetConfig()
                TCPExtData.ComType= 22; // NET_TCPEXT Needed because this may be overuled by Com 
                TCPExtData.dwFlagsEx = 2; // GCP_EX_GET_GCPEXTGETDATA
                // One 1024-byte buffer carries the request in and receives the reply.
                byte[] lpParam2 = new byte[1024];
                
                // {3:x2} writes the mask as lowercase hex with at least two digits, so 5 gives
                // "05" and 0x1A0 gives "1a0". The request reads
                // SET_CFGSTRBUFSIZE=1024;GET_ALLIP_FLAGS=05; with those two names' values as keys.
                string strFormat = "{0}={1};{2}={3:x2};";
                string strIP = String.Format(strFormat, 
                        new object[] { 
                            SuperCom.SET_CFGSTRBUFSIZE, 
                            lpParam2.Length, 
                            SuperCom.GET_ALLIP_FLAGS, 
                            mask 
                        });
                SuperCom.CopyStringToByteArray(ref lpParam2, strIP);
                if (SuperCom.TRUE == SuperCom.ComGetSetConfigEx(Com, ref TCPExtData, lpParam2))
                {
                    strIP = SuperCom.CopyZeroTerminatedBufferToString(lpParam2);
                    // The reply is read up to its first zero and split on ';' with empty pieces
                    // dropped, so "a;b;" gives two entries. If the call is not TRUE, the empty
                    // array is returned.
                    listOfIP = strIP.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                }
            }
            return listOfIP;
        }


        // -----------------------------------------------------------------
        public static int GetConnectionTime(int Com)
        {
            if ((Com >= 0) && (Com <= 254))
            {
                TSOCKETPARAMS TCPExtData = new TSOCKETPARAMS();
                TCPExtData.szIP = new byte[64];
                // 0x8204 exceeds the positive range of short, so the unchecked cast keeps the bit
                // pattern, giving -32252.
                TCPExtData.wFlags = unchecked((short)0x8204);  // GCP_IOSTATUS
                TCPExtData.ComType = 22; // NET_TCPEXT Needed because this may be overuled by Com 
                TCPExtData.dwFlagsEx = 1; // GCP_EX_GET_TIMESTATUS
                // The time is read from dwConnectTime only on a nonzero return; otherwise 0 comes
                // back, the same as an out-of-range channel.
                if (0 != SuperCom.ComGetSetConfigEx(Com, ref TCPExtData, IntPtr.Zero))
                    return TCPExtData.dwConnectTime;
            }
            return 0;
        } // GetConnectionTime()

        // -----------------------------------------------------------------

        public static bool GetTCPNoDelay(int Com)
        {
            // Only a channel that ComValid reports as 1 is queried; any other channel gives false,
            // the same as "off".
            if (SuperCom.ComValid(Com) == 1) 
            {
                TSOCKETPARAMS TCPExtData = new TSOCKETPARAMS();
                TCPExtData.wFlags = unchecked((short)0x8000);  //-32768; // GCP_READ
                TCPExtData.dwFlagsEx = 16; // GCP_EX_GET_FLAGSSTATUS
                // dwFlagsEx carries the request in and is read back after the call; bit 0x800 set
                // there means no-delay is on.
                if ((0 != SuperCom.ComGetSetConfigEx(Com, ref TCPExtData, IntPtr.Zero))
                    && ((TCPExtData.dwFlagsEx & 0x00000800) != 0))
                    return true;
            }
            return false;

        }//GetTCPNoDelay() 
        // -----------------------------------------------------------------

        public static bool SetTCPNoDelay(int Com, bool bOnOff)
        {
            if (SuperCom.ComValid(Com) == 1)
            {
                TSOCKETPARAMS TCPExtData = new TSOCKETPARAMS();
                TCPExtData.wFlags = unchecked((short)0x8000);  // GCP_READ
                // The same 0x800 bit is combined with 0x20, and dwRes1 carries on or off as 1 or
                // 0.
                TCPExtData.dwFlagsEx = 0x0800 | 0x0020; 
                if (bOnOff == false)
                    TCPExtData.dwRes1 = 0;
                else
                    TCPExtData.dwRes1 = 1;
                SuperCom.ComGetSetConfigEx(Com, ref TCPExtData, IntPtr.Zero);
                // The set call's result is not used; the state is read back instead. So true means
                // no-delay is on afterwards, and a successful switch-off returns false.
                return SuperCom.GetTCPNoDelay(Com);
            }
            return false;
        }//SetTCPNoDelay() 

        // -----------------------------------------------------------------

        public static string GetIPOptionsString(int Com)
        {
            // The request text SET_CFGSTRBUFSIZE=1024; states the buffer size, and the same buffer
            // receives the reply.
            int strSize = 1024;
            byte[]  sBuffer = new byte[strSize];
            string sParam;
            TSOCKETPARAMS TCPExtData = new TSOCKETPARAMS();
            TCPExtData.wFlags = unchecked((short)0x8000); // GCP_READ 
            TCPExtData.dwFlagsEx = 0x0004 | 0x0010;
            sParam = SET_CFGSTRBUFSIZE + '=' + strSize.ToString() + ';'; // "STRBUFSIZE=xx;"
            SuperCom.CopyStringToByteArray(ref sBuffer, sParam);
			// Only a return of exactly 1 is accepted; the reply is read up to its first zero byte.
			int iRes = SuperCom.ComGetSetConfigEx(Com, ref TCPExtData, sBuffer);
            if ( iRes == 1) 
                return SuperCom.CopyZeroTerminatedBufferToString(sBuffer);
            else
                return "";
        }//GetIPOptionsString()

        // -----------------------------------------------------------------
        public static int GetControllerCount()
        {
            TCOMPRESENTDATAEX pExtData = new TCOMPRESENTDATAEX();
            pExtData.dwFlags = 0x10;
            // The return value of the presence query with flag 0x10 is passed back as the count.
            return ComPortPresentEx(0, 10, IntPtr.Zero, ref pExtData);
        }//GetControllerCount()

        // -----------------------------------------------------------------
        public static int GetControllerBChannels(int ControllerId)
        {
            TCOMPRESENTDATAEX pExtData = new TCOMPRESENTDATAEX();
            pExtData.dwFlags = 0x20;
            // Differs from GetControllerCount only in the flag and in passing the controller id as
            // the first argument.
            return ComPortPresentEx(ControllerId, 10, IntPtr.Zero, ref pExtData);
        }//GetControllerBChannels()
       
        // -----------------------------------------------------------------
        public static int GetControllerBChannelsConnected(int ControllerId)
        {
            TCOMPRESENTDATAEX pExtData = new TCOMPRESENTDATAEX();
            pExtData.dwFlags = 0x40;
            // Same as GetControllerBChannels except for flag 0x40.
            return ComPortPresentEx(ControllerId, 10, IntPtr.Zero, ref pExtData);
        }//GetControllerBChannelsConnected()

        /// <summary>
        /// These fields are public and static, so any code in the process can change them and every
        /// SuperCom call sees the same values.
        /// </summary>
        public static IntPtr Form_Handle = IntPtr.Zero;
        /// <summary>
        /// Read by GetCallBackPtr; together with a window handle, true routes callbacks through the
        /// delegate wrapper.
        /// </summary>
        public static bool bUseSComDelegate = true;
        public static int nInvoked = 0;
        /// <summary>
        /// OR'ed into the event type by GetCallBackPtr before the delegate wrapper is called.
        /// </summary>
        public static int ExtraBitsForDelegates = 0;
        public static object GlobalLock = new object();
    }
}
