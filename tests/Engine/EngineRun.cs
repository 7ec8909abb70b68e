/*
 * Builds what engine runs need: COMTRADE record sets as separate files, as one combined file or
 * zipped, each with a chosen last-write time. It also provides temporary folders, a port with
 * nothing listening, a runner for a task file, and a helper process that reports its port. Run
 * switches the working folder to work for the run and switches it back afterwards, because the
 * engine writes its logs there.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using FTP_FileExtractionTool;
using Xunit;

namespace Tests.Engine
{
    // COMTRADE records and folders for the engine's runs.
    static class Records
    {
        /// <summary>
        /// Ieee gives a 6-digit date (210305,140709), while Clns gives an 8-digit year
        /// (20210305,140709).
        /// </summary>
        public const string Ieee = "yyMMdd,HHmmss", Clns = "yyyyMMdd,HHmmss";
        public static readonly string[] Record = { ".CFG", ".DAT", ".HDR", ".INF" };

        // The names that files renamed with this time get: date,time, then the rest of the name.
        public static IEnumerable<string> Renamed(DateTime time, string format, string rest, params string[] extensions)
        {
            // For example, time 2021-03-05 14:07:09 with Ieee, rest _R and .CFG gives
            // 210305,140709_R.CFG.
            return extensions.Select(e => time.ToString(format) + rest + e);
        }

        public static void AssertHolds(string dir, IEnumerable<string> names)
        {
            // Both sides are sorted, so order does not matter; but any extra or missing file in
            // dir fails.
            Assert.Equal(names.OrderBy(n => n), Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n));
        }

        public static string Cfg(string trigger)
        {
            // A COMTRADE configuration: station and device with revision year, two channels (1A,
            // 1D), one analog and one digital line, 60 Hz, one rate of 1000 samples per second up
            // to sample 10. The trigger text fills both the first-sample and the trigger timestamp
            // lines, then ASCII data with a time factor of 1.
            return "STATION1,RELAY1,1999\r\n2,1A,1D\r\n1,VA,A,,V,1.0,0.0,0,-32767,32767,1,1,P\r\n1,TRIP,,,0\r\n60\r\n1\r\n1000,10\r\n" +
                   trigger + "\r\n" + trigger + "\r\nASCII\r\n1\r\n";
        }

        public static void Write(string dir, string name, string trigger, DateTime modified)
        {
            File.WriteAllText(Path.Combine(dir, name + ".CFG"), Cfg(trigger));
            File.WriteAllText(Path.Combine(dir, name + ".DAT"), "1,0,100,0\r\n");
            File.WriteAllText(Path.Combine(dir, name + ".HDR"), "header\r\n");
            File.WriteAllText(Path.Combine(dir, name + ".INF"), "[Public Record]\r\n");
            // The times are set after all four files are written, since writing a file would
            // change its last-write time again.
            foreach (string ext in new[] { ".CFG", ".DAT", ".HDR", ".INF" })
                File.SetLastWriteTimeUtc(Path.Combine(dir, name + ext), modified);
        }

        public static void Other(string path, string text, DateTime modified)
        {
            File.WriteAllText(path, text);
            File.SetLastWriteTimeUtc(path, modified);
        }

        public static void Cff(string path, string trigger, DateTime modified)
        {
            // A single-file record holding the CFG text and an ASCII DAT section, each under its
            // own --- file type --- marker line.
            Other(path, "--- file type: CFG ---\r\n" + Cfg(trigger) + "--- file type: DAT ASCII: 1 ---\r\n1,0,100,0\r\n", modified);
        }

        public static void Zip(string path, string name, string trigger, DateTime modified)
        {
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                // The zip holds only CFG and DAT entries, without HDR or INF.
                using (var w = new StreamWriter(zip.CreateEntry(name + ".CFG").Open())) w.Write(Cfg(trigger));
                using (var w = new StreamWriter(zip.CreateEntry(name + ".DAT").Open())) w.Write("1,0,100,0\r\n");
            }
            // Set after the archive is closed, since closing it writes the file again.
            File.SetLastWriteTimeUtc(path, modified);
        }

        public static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "engine-" + Path.GetRandomFileName())).FullName;
        }

        public static int ClosedPort()
        {
            // Binds a free port and releases it at once, giving a port where a connection attempt
            // is expected to be refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // Runs the task file as the start does once the activation check has passed, from the
        // given working folder, and returns the task file's lines afterwards.
        public static string[] Run(string work, string task)
        {
            string taskFile = Path.Combine(work, "task.txt");
            File.WriteAllText(taskFile, task);
            string cwd = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(work);
            // Attempt number 0 is passed, and the task file's lines are read back after the
            // working folder has been restored.
            try { BaseClass.RunTask(taskFile, 0); }
            finally { Directory.SetCurrentDirectory(cwd); }
            return File.ReadAllLines(taskFile);
        }
    }

    // A server process that prints its port on its first line and runs until disposed.
    sealed class Server : IDisposable
    {
        readonly Process process;
        public readonly int Port;

        public Server(string program, string arguments)
        {
            process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Standard error is drained into an empty handler, so a chatty child cannot block on a
            // full pipe.
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            // Blocks until the child prints its first line, which must be the port number or
            // int.Parse throws.
            Port = int.Parse(process.StandardOutput.ReadLine());
        }

        public void Dispose()
        {
            // Kill is skipped if the process has already ended; WaitForExit then returns at once.
            if (!process.HasExited) process.Kill();
            process.WaitForExit();
        }
    }
}
