using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using SYRAVIO.Comm;
using SYRAVIO.Comm.IO.Ports;
using Xunit;

namespace Tests.Comm
{
    // A pty pair from Debian's socat: COM7 and COM8 are its two ends, named by the stand-in's
    // settings SYRAVIO_COM7 and SYRAVIO_COM8.
    public sealed class PtyPair : IDisposable
    {
        /// <summary>
        /// Kept so that Dispose can stop the process; both ptys disappear when it exits.
        /// </summary>
        readonly Process socat;

        public PtyPair()
        {
            // A fresh random folder per run, so the two link names cannot clash with a leftover
            // pair.
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pty-" + Path.GetRandomFileName())).FullName;
            string a = Path.Combine(dir, "ttyA"), b = Path.Combine(dir, "ttyB");
            // raw and echo=0 pass bytes through unchanged and unechoed. Each end is reachable
            // through a symlink at a known path, because the real pty names are only chosen at
            // start.
            socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={a} pty,raw,echo=0,link={b}") { UseShellExecute = false });
            // Waits at most 100 × 50 ms = 5 s for socat to create both links. If they are still
            // missing, the tests fail later when they open the ports.
            for (int i = 0; i < 100 && !(File.Exists(a) && File.Exists(b)); i++)
                Thread.Sleep(50);
            Environment.SetEnvironmentVariable("SYRAVIO_COM7", a);
            Environment.SetEnvironmentVariable("SYRAVIO_COM8", b);
        }

        public void Dispose()
        {
            // Kill is skipped if socat has already exited, for example because it was not found or
            // failed. WaitForExit then returns at once.
            if (!socat.HasExited) socat.Kill();
            socat.WaitForExit();
        }
    }

    /// <summary>
    /// xUnit builds one PtyPair for all tests in this class and disposes it after the last one, so
    /// the tests share the same pair.
    /// </summary>
    public class SerialTests : IClassFixture<PtyPair>
    {
        /// <summary>
        /// Polls up to 200 × 25 ms = 5 s and returns quietly on timeout. The assertion that follows
        /// is what reports a failure.
        /// </summary>
        static void Until(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++)
                Thread.Sleep(25);
        }

        [Fact]
        public void SerialPort_writes_a_line_that_the_other_end_reads_with_DataReceived()
        {
            var a = new SerialPort("COM7", 19200, Parity.Even, 7, StopBits.One);
            var b = new SerialPort("COM8", 19200, Parity.Even, 7, StopBits.One) { ReadTimeout = 2000 };
            // Before it is opened, COM7 is listed as available; after Open it is no longer listed
            // (checked below), so the list holds only free ports.
            Assert.Contains("COM7", a.GetPortNames());
            int received = 0;
            // DataReceived is raised on another thread, so the count is bumped with Interlocked.
            b.DataReceived += (s, e) => { if (e.EventType == SerialData.Chars) Interlocked.Increment(ref received); };
            a.Open();
            b.Open();
            try
            {
                Assert.True(a.IsOpen);
                Assert.DoesNotContain("COM7", a.GetPortNames());
                a.WriteLine("hello relay");
                Until(() => received > 0);
                Assert.True(received > 0);
                // ReadLine hands back the text without the line ending that WriteLine added.
                Assert.Equal("hello relay", b.ReadLine());
                b.Write(new byte[] { 1, 2, 3 }, 0, 3);
                var buf = new byte[3];
                a.ReadTimeout = 2000;
                Assert.Equal(3, a.Read(buf, 0, 3));
                Assert.Equal(new byte[] { 1, 2, 3 }, buf);
                // With nothing sent from b, a 100 ms timeout ends in TimeoutException rather than
                // a value.
                Assert.Throws<TimeoutException>(() => { a.ReadTimeout = 100; a.ReadByte(); });

                a.DtrEnable = false;
                a.RtsEnable = true;
                Assert.False(a.DtrEnable);
                Assert.True(a.RtsEnable);
                a.BreakState = true;
                Assert.True(a.BreakState);
                a.BreakState = false;
                // b was built with 19200 and reads that rate back while open.
                Assert.Equal(19200, b.BaudRate);
            }
            finally
            {
                a.Close();
                b.Close();
            }
            Assert.False(a.IsOpen);
            // Once closed, reading throws InvalidOperationException instead of timing out.
            Assert.Throws<InvalidOperationException>(() => a.ReadByte());
        }

        // Opens both ports, runs the body, and closes them again.
        static void WithPorts(TSCom a, TSCom b, Action body)
        {
            // Ports are set open before the body runs and set closed in finally, so a failing
            // assertion still releases the ptys.
            a.PortOpen = true;
            b.PortOpen = true;
            try { body(); }
            finally
            {
                a.PortOpen = false;
                b.PortOpen = false;
            }
        }

        [Fact]
        public void TSCom_reads_and_writes_through_its_buffers_and_stream()
        {
            var a = new TSCom(6, IntPtr.Zero);
            var b = new TSCom(7, IntPtr.Zero);
            WithPorts(a, b, () =>
            {
                Assert.True(a.PortOpen && b.PortOpen);
                a.OutputString = "RS\r";
                Until(() => b.InBufferCount >= 3);
                // InputString returns all three bytes at once, carriage return included.
                Assert.Equal("RS\r", b.InputString);

                byte[] data = Encoding.ASCII.GetBytes("<packet>");
                b.Stream.Write(data, 0, data.Length);
                Until(() => a.InBufferCount >= data.Length);
                var got = new byte[data.Length];
                Assert.Equal(data.Length, a.Stream.Read(got, 0, got.Length));
                Assert.Equal(data, got);
                // The stream returns -1 when the input buffer is empty instead of waiting for
                // data.
                Assert.Equal(-1, a.Stream.ReadByte());

                b.Stream.Write(data, 0, 2);
                Until(() => a.InBufferCount >= 2);
                // Flush on the stream does not discard received input: both bytes are still
                // counted afterwards.
                a.Stream.Flush();
                Assert.Equal(2, a.InBufferCount);
            });
        }

        [Fact]
        public void Event_handlers_follow_their_port_as_it_connects_and_disconnects()
        {
            var a = new TSCom(6, IntPtr.Zero);
            var b = new TSCom(7, IntPtr.Zero);
            WithPorts(a, b, () =>
            {
                int seen = 0, added = 0;
                // The handler watches port 6 (COM7), so text written by b on COM8 raises it.
                var ev = new EventOnComm(6, IntPtr.Zero, e => Interlocked.Increment(ref seen));
                b.OutputString = "1";
                Until(() => seen > 0);
                Assert.True(seen > 0);

                // Port 7 stays connected while port 6's handler is disconnected.
                ev.DisConnectEvent();
                seen = 0;
                b.OutputString = "2";
                // The "1" sent earlier was never read, so with "2" a holds two bytes. That shows
                // the data arrived even though no event was counted.
                Until(() => a.InBufferCount >= 2);
                // Extra time, so that a late event would still be seen before the count is
                // checked.
                Thread.Sleep(200);
                Assert.Equal(0, seen);

                // A handler added to an instance made without one is hooked, not dropped.
                var late = new EventOnComm(6, IntPtr.Zero, null);
                late.OnComm += e => Interlocked.Increment(ref added);
                b.OutputString = "3";
                Until(() => added > 0);
                Assert.True(added > 0);
                late.DisConnectEvent();
            });

            // Adding a handler to port 255, which no port opened, must not throw.
            new EventOnConnect(255, IntPtr.Zero, null).OnConnect += e => { };

            int packets = 0;
            var dp = new EventOnDataPacket(6, IntPtr.Zero, e => packets++);
            dp.ReConnectEvent();
            // After ReConnectEvent, a packet passed to CallUserDataPacketProc reaches the handler
            // exactly once.
            dp.CallUserDataPacketProc(OnDataPacketEventCode.SCOMM_DATAPACKET_OK, new byte[1], 1);
            Assert.Equal(1, packets);

            int plugs = 0;
            var p1 = new EventOnPlug(0, IntPtr.Zero, e => plugs++);
            var p2 = new EventOnPlug(0, IntPtr.Zero, e => { });
            p1.DisConnectEvent();
            p1.ReConnectEvent();
            // Calls p2's native callback the way the library would. plugs ends at 1, so p1's
            // handler, disconnected and connected again, is reached once and not twice.
            var raise = (SuperCom.PPLUGINFOPROC)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(p2.UserEventProc, typeof(SuperCom.PPLUGINFOPROC));
            raise(1, IntPtr.Zero, 0);
            Assert.Equal(1, plugs);
            // Keeps p2, and so the delegate behind its function pointer, alive until the raw call
            // above has returned.
            GC.KeepAlive(p2);
        }

        [Fact]
        public void A_file_goes_across_the_pty_pair_with_xmodem()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "xmodem-" + Path.GetRandomFileName())).FullName;
            string src = Path.Combine(dir, "record.DAT"), dst = Path.Combine(dir, "copy.DAT");
            // 1024 bytes of i*7 modulo 256 give a non-uniform pattern, so a shifted or repeated
            // block would not compare equal.
            var content = Enumerable.Range(0, 1024).Select(i => (byte)(i * 7)).ToArray();
            File.WriteAllBytes(src, content);
            var sender = new TSCom(6, IntPtr.Zero) { Protocol = Protocol.PROTOCOL_XMODEMCRC, FileName = src };
            var receiver = new TSCom(7, IntPtr.Zero) { Protocol = Protocol.PROTOCOL_XMODEMCRC, FileName = dst };
            WithPorts(sender, receiver, () =>
            {
                // The receiver is armed before the sender starts, so it is already waiting when
                // the first block arrives.
                receiver.FileReceive = true;
                sender.FileTransmit = true;
                // The transfer is finished when both flags have dropped back to false.
                Until(() => !sender.FileTransmit && !receiver.FileReceive);
                Assert.False(receiver.FileReceive);
                Assert.Equal(0, sender.FileError);
                Assert.Equal(content, File.ReadAllBytes(dst));

                // Other protocols are not available in the stand-in.
                sender.Protocol = Protocol.PROTOCOL_ZMODEM;
                sender.FileTransmit = true;
                // A refused protocol does not start at all: FileTransmit reads back false
                // immediately.
                Assert.False(sender.FileTransmit);
            });
        }

        [Fact]
        public void T9bit_sends_a_packet_to_the_other_end()
        {
            var b = new TSCom(7, IntPtr.Zero);
            WithPorts(new TSCom(6, IntPtr.Zero), b, () =>
            {
                // Uses port id 6 (COM7), which WithPorts has opened. TXPacket9Bit reports the four
                // bytes it sent.
                var t9 = new T9BIT(6);
                byte[] packet = { 0x31, 0x10, 0x20, 0x30 };
                Assert.Equal(4, t9.TXPacket9Bit(packet, packet.Length, 100));
                Assert.True(t9.WaitTXBuffer() >= 0);
                Until(() => b.InBufferCount >= 4);
                // The receiving end sees the same four bytes in the same order.
                Assert.Equal(packet, b.Input);
            });
        }

        [Fact]
        public void S7_and_heidenhain_answer_as_the_unlicensed_library()
        {
            // The connection string is the library's semicolon-separated Key=value form, read with
            // GetStrVal.
            var s7 = new TSComS7(20, IntPtr.Zero, "IP=127.0.0.1;Port=102;");
            s7.S7Connect = true;
            Assert.False(s7.S7Connected);
            // Without a licence the connect attempt sets OpenResult to 14 and leaves the port
            // closed.
            Assert.Equal(14, s7.OpenResult);
            Assert.False(s7.PortOpen);

            // SetLicense returns 0 for any key, yet the next call still fails with a non-zero
            // result and clears the version string to "".
            Assert.Equal(0, SuperCom.PLSV2.Heidenhain.SetLicense("ANY-SERIAL"));
            string version = "old";
            Assert.NotEqual(0, SuperCom.PLSV2.Heidenhain.HN_GetTNCVersionEx(0, ref version));
            Assert.Equal("", version);
        }

        [Fact]
        public void Port_names_map_to_ids_and_a_missing_port_does_not_open()
        {
            // A name maps to its number minus one: COM12 gives CommId 11. A port built without a
            // name gets 0.
            Assert.Equal(11, new SerialPort("COM12").SCom.CommId);
            Assert.Equal(0, new SerialPort().SCom.CommId);
            Environment.SetEnvironmentVariable("SYRAVIO_COM30", "/nonexistent/tty");
            var missing = new SerialPort("COM30");
            // Open on a path that does not exist does not throw; the port just stays closed, and
            // writing to it throws InvalidOperationException.
            missing.Open();
            Assert.False(missing.IsOpen);
            Assert.DoesNotContain("COM30", missing.GetPortNames());
            Assert.Throws<InvalidOperationException>(() => missing.Write("x"));
        }
    }
}
