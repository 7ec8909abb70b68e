/*
 * Runs the engine end to end against two local servers started from the same Python script, with
 * last argument 0 and 1, which serve the FTP and FTPS rows. A third row points at
 * Records.ClosedPort. The task text holds header defaults and three rows. The lines returned by
 * Records.Run are read as the task file after the run: rows start at index 4, and field 9 holds
 * each row's time. The test then checks the renamed records in each output folder, the advanced
 * row times, the progress tracker and the activity log.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests.Engine
{
    public class FtpTests
    {
        /// <summary>
        /// The script is looked up beside the test binaries, under Servers.
        /// </summary>
        static readonly string Script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Servers", "ftp_server.py");

        [Fact]
        public void Ftp_and_ftps_lines_collect_new_records_renamed_into_their_output_folders()
        {
            string work = Records.NewFolder(), srv = Directory.CreateDirectory(Path.Combine(work, "srv", "COMTRADE")).FullName;
            string out1 = Directory.CreateDirectory(Path.Combine(work, "out1")).FullName, out2 = Directory.CreateDirectory(Path.Combine(work, "out2")).FullName;
            // These are the times each record should be named by; each record file is stamped one
            // minute after its trigger time.
            DateTime rec = new DateTime(2021, 3, 7, 14, 5, 9), cff = new DateTime(2021, 3, 8, 10, 0, 0), zip = new DateTime(2021, 3, 9, 11, 0, 0), newest = new DateTime(2021, 3, 10, 12, 0, 0);
            Records.Write(srv, "rec1", "07/03/2021,14:05:09.123456", rec.AddMinutes(1));
            // Dated 2019, before the since time, so neither row may collect it.
            Records.Write(srv, "old1", "01/06/2019,10:00:00.000000", new DateTime(2019, 6, 1));
            Records.Cff(Path.Combine(srv, "cff1.CFF"), "08/03/2021,10:00:00.000", cff.AddMinutes(1));
            Records.Zip(Path.Combine(srv, "zip1.ZIP"), "rec2", "09/03/2021,11:00:00.000", zip.AddMinutes(1));
            Records.Other(Path.Combine(srv, "notes.TXT"), "notes", newest);
            // This file has no extension; only the * row collects it, and it arrives as .TLR.
            Records.Other(Path.Combine(srv, "NOEXT"), "trailer", newest.AddMinutes(-1));

            using (var ftp = new Server("/usr/bin/python3", $"\"{Script}\" \"{Path.Combine(work, "srv")}\" user secret 0"))
            using (var ftps = new Server("/usr/bin/python3", $"\"{Script}\" \"{Path.Combine(work, "srv")}\" user secret 1"))
            {
                string since = new DateTime(2020, 1, 1).ToString();
                // /MISSING|/COMTRADE lists two remote folders. The absent one is logged and the
                // next one is still polled.
                string[] after = Records.Run(work,
                    "TimeCode=-5\nStation=ST1\nCompany=ACME\nOutputPath=" + out1 + "\n" +
                    $"FTP,127.0.0.1,{ftp.Port},,,RELAY1,,,/MISSING|/COMTRADE,{since},*,IEEE,TRIG,user,secret,None\n" +
                    $"FTPS,127.0.0.1,{ftps.Port},-4,ST2,RELAY2,ACME,{out2},/COMTRADE,{since},CFG|DAT|HDR|INF|CFF|ZIP|TXT,CLNS,SAVE,user,secret,None\n" +
                    $"FTP,127.0.0.1,{Records.ClosedPort()},,,RELAY3,,,/COMTRADE,{since},*,IEEE,TRIG,user,secret,None\n");

                // The first row inherits -5, ST1 and ACME from the header, while the second
                // supplies -4 and ST2 itself.
                string ieee = ",-5,ST1,RELAY1,ACME", clns = ",-4,ST2,RELAY2,ACME";
                Records.AssertHolds(out1, Records.Renamed(rec, Records.Ieee, ieee, Records.Record)
                    .Concat(Records.Renamed(cff, Records.Ieee, ieee, ".CFF")).Concat(Records.Renamed(zip, Records.Ieee, ieee, ".CFG", ".DAT"))
                    .Concat(Records.Renamed(newest, Records.Ieee, ieee, ".TXT")).Concat(Records.Renamed(newest.AddMinutes(-1), Records.Ieee, ieee, ".TLR")));
                // The second row's extension list cannot match the extensionless file, so out2 has
                // no .TLR record.
                Records.AssertHolds(out2, Records.Renamed(rec, Records.Clns, clns, Records.Record)
                    .Concat(Records.Renamed(cff, Records.Clns, clns, ".CFF")).Concat(Records.Renamed(zip, Records.Clns, clns, ".CFG", ".DAT"))
                    .Concat(Records.Renamed(newest, Records.Clns, clns, ".TXT")));

                // Both working rows advance to the newest file time seen, which is the TXT file's.
                // The failed row keeps its since time.
                Assert.Equal(newest.ToString(), after[4].Split(',')[9]);
                Assert.Equal(newest.ToString(), after[5].Split(',')[9]);
                Assert.Equal(since, after[6].Split(',')[9]);
                // The row whose connection failed reports Complete with N/A counts.
                Assert.Equal(new[] { "Running,RELAY1,12,9", "Running,RELAY2,12,8", "Complete,RELAY3,N/A,N/A" },
                             File.ReadAllLines(Path.Combine(work, "ProgressTracker.txt")));
                string log = File.ReadAllText(Path.Combine(work, "ActivityLog.txt"));
                Assert.Contains("Failed to connect to: ftp://127.0.0.1/MISSING", log);
                // A task summary file is written into the working folder.
                Assert.Contains("TaskSummary", string.Join(",", Directory.GetFiles(work)));
            }
        }
    }
}
