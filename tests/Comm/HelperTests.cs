/*
 * Checks SuperCom's bit, word, buffer and settings-string helpers against fixed inputs, one group
 * of helpers per test. The expected values pin down byte order, sign handling and where strings
 * are cut off.
 */
using SYRAVIO.Comm;
using Xunit;

namespace Tests.Comm
{
    public class HelperTests
    {
        [Fact]
        public void Words_and_bytes_pack_and_unpack()
        {
            // The low byte is the first argument: MakeWord(0x34, 0x12) gives 0x1234, and MakeDWord
            // takes the low word first in the same way.
            Assert.Equal(0x1234u, SuperCom.MakeWord(0x34, 0x12));
            Assert.Equal(0xABCD1234u, SuperCom.MakeDWord(0x1234, 0xABCD));
            Assert.Equal(0x34, SuperCom.LoByte(0x1234));
            Assert.Equal(0x12, SuperCom.HiByte(0x1234));
            Assert.Equal(0x1234u, SuperCom.LoWord(0xABCD1234));
            Assert.Equal(0xABCDu, SuperCom.HiWord(0xABCD1234));
            // HIWORD of the int 0x80000000 gives 0x8000 and not a negative value, and LOWORD(-1)
            // gives 0xFFFF, so both take their half without sign extension.
            Assert.Equal(0x8000, SuperCom.HIWORD(unchecked((int)0x80000000)));
            Assert.Equal(0xFFFF, SuperCom.LOWORD(-1));
            // BitsSet is true only when every bit of the mask is set: 0x30 holds 0x20, but 0x10
            // lacks the 0x20 half of 0x30.
            Assert.True(SuperCom.BitsSet(0x30, 0x20));
            Assert.False(SuperCom.BitsSet(0x10, 0x30));
            Assert.True(SuperCom.BitsSet((int)(OnCommEventCode.SCOMM_EV_CTS | OnCommEventCode.SCOMM_EV_RING), OnCommEventCode.SCOMM_EV_RING));
            Assert.Equal(0x0F, SuperCom.ClearBits(0xFF, 0xF0));
            // 0x8000 | 0x7FFF is 0xFFFF, which reads back as -1 in a short.
            Assert.Equal((short)-1, SuperCom.SetBits(unchecked((short)0x8000), (short)0x7FFF));
            Assert.True(SuperCom.IsZMODEM(SuperCom.PROTOCOL_ZMODEM_SAFE));
            Assert.False(SuperCom.IsZMODEM(SuperCom.PROTOCOL_XMODEM));
            Assert.True(SuperCom.IsExtXMODEM(SuperCom.PROTOCOL_XMODEM_8K));
            Assert.False(SuperCom.IsExtXMODEM(SuperCom.PROTOCOL_HEIDENHAIN));
        }

        [Fact]
        public void Strings_bytes_and_hex_convert()
        {
            Assert.Equal("1FA000", SuperCom.ByteToHexString(new byte[] { 0x1F, 0xA0, 0 }));
            Assert.Equal("", SuperCom.ByteToHexString(null));

            byte[] z = SuperCom.CopyStringToZeroTerminatedBuffer("COM3");
            Assert.Equal(new byte[] { (byte)'C', (byte)'O', (byte)'M', (byte)'3', 0 }, z);
            // Reading stops at the first zero, so the trailing 88 after it is dropped.
            Assert.Equal("COM3", SuperCom.CopyZeroTerminatedBufferToString(new byte[] { 67, 79, 77, 51, 0, 88 }));

            byte[] small = new byte[3];
            // A string longer than the buffer is not truncated into it: all three bytes stay zero.
            SuperCom.CopyStringToByteArray(ref small, "TOOLONG");
            Assert.Equal(new byte[3], small);

            byte[] file = SuperCom.StringToFileAnsiBuffer("a.txt");
            // A file name always becomes a 512-byte zero-padded buffer, whatever its length.
            Assert.Equal(512, file.Length);
            Assert.Equal("a.txt", SuperCom.CopyZeroTerminatedBufferToString(file));

            byte[] a = SuperCom.StringToByteArray("abc"), b = { 97, 98, 99 }, c = { 97, 98 };
            Assert.True(SuperCom.CompareBuffer(ref a, ref b));
            Assert.False(SuperCom.CompareBuffer(ref a, ref c));
            Assert.Equal("abc", SuperCom.ByteArrayToString(b));
        }

        [Fact]
        public void GetStrVal_finds_a_key_in_a_settings_string()
        {
            // IP and ip match without regard to case, and IPX= must not match the key IP, so the
            // key must be followed directly by '='.
            string s = "IPX=9;ip=10.0.0.1;Port=502=x";
            Assert.Equal("10.0.0.1", SuperCom.GetStrVal(s, "IP"));
            // A key given with its own '=' still matches. The value 502=x yields 502, so the value
            // ends at the next '=' as well as at ';'.
            Assert.Equal("502", SuperCom.GetStrVal(s, "port="));
            Assert.Equal("", SuperCom.GetStrVal(s, "Baud"));
        }
    }
}
