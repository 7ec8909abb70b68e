using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using FTP_FileExtractionTool;
using Xunit;

namespace Tests.Engine
{
    public class Be1AndGeminiTests
    {
        [Fact]
        public void A_be1_line_stops_at_the_comm_librarys_licence_and_collects_nothing()
        {
            string work = Records.NewFolder(), outDir = Directory.CreateDirectory(Path.Combine(work, "out")).FullName;
            string since = new DateTime(2020, 1, 1).ToString();
            // The trailing \n makes this a single task line; the value since is placed so that
            // after the run it can be read back as field 9.
            string[] after = Records.Run(work, $"BE1,127.0.0.1,{Records.ClosedPort()},-5,ST1,RELAY5,ACME,{outDir},/,{since},*,IEEE,TRIG,,secret,None\n");

            Assert.Contains("SuperCom software not licensed. See ComLicense", File.ReadAllText(Path.Combine(work, "ActivityLog.txt")));
            Assert.Empty(Directory.GetFiles(outDir));
            // Nothing was collected, so the task line keeps its previous time rather than moving
            // it forward.
            Assert.Equal(since, after[0].Split(',')[9]);
            // The tracker still records the device as complete, with zero for both counts.
            Assert.Equal(new[] { "Complete,RELAY5,0,0" }, File.ReadAllLines(Path.Combine(work, "ProgressTracker.txt")));
        }

        [Fact]
        public void The_number_of_events_is_read_from_a_be1_rs_reply()
        {
            // The count is taken from the TOTAL RECORDS line: 12 here, and 0 when that line says
            // 0.
            Assert.Equal(12, SCXMODOperations.GetNumberOfEvents("BE1-951 RX DATABASE\r\nSEQUENCE OF EVENTS\r\nTOTAL RECORDS: 12 (MAX 255)\r\n>"));
            Assert.Equal(0, SCXMODOperations.GetNumberOfEvents("BE1-951 RX DATABASE\r\nTOTAL RECORDS: 0 (MAX 255)\r\n>"));
            // The same line in a reply that does not start with BE1 gives 0, so only a BE1 reply
            // is read.
            Assert.Equal(0, SCXMODOperations.GetNumberOfEvents("SEL-351 RX DATABASE\r\nTOTAL RECORDS: 12 (MAX 255)\r\n>"));
        }

        [Fact]
        public void Gemini_event_history_is_fetched_over_tcp_and_its_last_time_parsed()
        {
            // Port 0 makes the system choose a free port, which is read back below.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            string received = "";
            // A plain stand-in of the device: it reads the login and the history request, then
            // answers with its event lines.
            var device = new Thread(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    var buffer = new byte[256];
                    // Reads until the client has sent quit, so the reply comes only after the
                    // whole login and request have arrived.
                    while (!received.Contains("quit\r"))
                        received += Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
                    // The history is returned only for the expected CR-separated user, password
                    // and his 1 sequence; anything else gets Access denied.
                    byte[] reply = Encoding.ASCII.GetBytes(received.Contains("\radmin\rsecret\rhis 1\r")
                        ? "Event history\r\n  1  01/03/21 10:15:30.125  TRIP  Overcurrent phase A\r\n  2  02/03/21 11:20:45.500  CLOSE Breaker 52A\r\n  3  03/03/21 12:00:00.000  ALARM a b c d e f g h i j k l m n o p q r s t u v\r\nshort 1/2 3:4\r\n"
                        : "Access denied\r\n");
                    stream.Write(reply, 0, reply.Length);
                }
            });
            device.Start();

            string work = Records.NewFolder(), log = Path.Combine(work, "ActivityLog.txt"), cwd = Directory.GetCurrentDirectory();
            File.WriteAllText(log, "");
            // TCPConnect writes newfile.txt into the current folder, so the folder is switched to
            // work and restored in finally.
            Directory.SetCurrentDirectory(work);
            try
            {
                var gemini = new TCPConnection("127.0.0.1", "admin", "secret", port, log);
                string file = gemini.TCPConnect();
                // Joining the device thread makes sure the whole reply has been written before the
                // file is checked.
                device.Join();
                Assert.Equal(Path.Combine(work, "newfile.txt"), Path.GetFullPath(file));
                Assert.Contains("CLOSE Breaker 52A", File.ReadAllText(file));
                // The last full event line gives 03/03/21 12:00:00.000; the trailing short line is
                // not taken as an event.
                Assert.Equal("03/03/21 12:00:00.000", gemini.ParseFile(file));
                Assert.Contains("Successfully connected to: 127.0.0.1:" + port + " via TCP", File.ReadAllText(log));

                var closed = new TCPConnection("127.0.0.1", "admin", "secret", Records.ClosedPort(), log);
                // A refused connection comes out of TCPConnect as a SocketException.
                Assert.Throws<SocketException>(() => closed.TCPConnect());
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
                listener.Stop();
            }
        }
    }
}
