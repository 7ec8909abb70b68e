/*
 * Runs SFTP rows against a local SSH server that a shell script starts with one user and password.
 * A leading * on the first row's remote path makes it collect from a sub-folder as well. The
 * second row's wrong password must fail without stopping the run. A second task file then runs
 * through BaseClass.RunTask from the work folder to check the file limit and the counters written
 * to the health log.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests.Engine
{
    public class SftpTests
    {
        static readonly string Script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Servers", "sftp_server.sh");

        [Fact]
        public void Sftp_lines_collect_records_recursively_and_a_wrong_password_fails()
        {
            string work = Records.NewFolder(), srv = Directory.CreateDirectory(Path.Combine(work, "srv")).FullName;
            string sub = Directory.CreateDirectory(Path.Combine(srv, "sub")).FullName, outDir = Directory.CreateDirectory(Path.Combine(work, "out")).FullName;
            DateTime rec = new DateTime(2021, 3, 7, 14, 5, 9), cff = new DateTime(2021, 3, 8, 10, 0, 0), zip = new DateTime(2021, 3, 9, 11, 0, 0), sub3 = new DateTime(2021, 3, 11, 9, 30, 0), txt = new DateTime(2021, 3, 10, 12, 0, 0);
            Records.Write(srv, "rec1", "07/03/2021,14:05:09.123456", rec.AddMinutes(1));
            Records.Write(srv, "old1", "01/06/2019,10:00:00.000000", new DateTime(2019, 6, 1));
            // This record sits one level down and carries the latest trigger, so collecting it
            // also sets the row's new time.
            Records.Write(sub, "rec3", "11/03/2021,09:30:00.000000", sub3.AddMinutes(1));
            Records.Cff(Path.Combine(srv, "cff1.CFF"), "08/03/2021,10:00:00.000", cff.AddMinutes(1));
            Records.Zip(Path.Combine(srv, "zip1.ZIP"), "rec2", "09/03/2021,11:00:00.000", zip.AddMinutes(1));
            Records.Other(Path.Combine(srv, "notes.TXT"), "notes", txt);

            using (var sshd = new Server("/bin/bash", $"\"{Script}\" enginesftp secret"))
            {
                string since = new DateTime(2020, 1, 1).ToString();
                // Field 8 is the server root as an absolute local path with a leading *.
                string[] after = Records.Run(work,
                    "TimeCode=-5\nStation=ST1\nCompany=ACME\nOutputPath=" + outDir + "\n" +
                    $"SFTP,127.0.0.1,{sshd.Port},,,RELAY1,,,*{srv},{since},CFG|DAT|HDR|INF|CFF|ZIP|TXT,IEEE,TRIG,enginesftp,secret,None\n" +
                    $"SFTP,127.0.0.1,{sshd.Port},,,RELAY2,,,{srv},{since},*,IEEE,TRIG,enginesftp,wrong,None\n");

                string tail = ",-5,ST1,RELAY1,ACME";
                // rec3 from the sub-folder lands in the same output folder as the others.
                Records.AssertHolds(outDir, Records.Renamed(rec, Records.Ieee, tail, Records.Record)
                    .Concat(Records.Renamed(sub3, Records.Ieee, tail, Records.Record)).Concat(Records.Renamed(cff, Records.Ieee, tail, ".CFF"))
                    .Concat(Records.Renamed(zip, Records.Ieee, tail, ".CFG", ".DAT")).Concat(Records.Renamed(txt, Records.Ieee, tail, ".TXT")));
                // The new time is sub3, which is later than the TXT file's time.
                Assert.Equal(sub3.ToString(), after[4].Split(',')[9]);
                Assert.Equal(since, after[5].Split(',')[9]);
                // The wrong password leaves RELAY2 Complete with N/A counts and an SFTP exception
                // in the activity log.
                Assert.Equal(new[] { "Running,RELAY1,15,12", "Complete,RELAY2,N/A,N/A" }, File.ReadAllLines(Path.Combine(work, "ProgressTracker.txt")));
                Assert.Contains("Exception encountered in SFTP connection", File.ReadAllText(Path.Combine(work, "ActivityLog.txt")));

                // A command-line run keeps the health log; the file limit stops after that many
                // listed files, and the counters report the files of the last month.
                string few = Directory.CreateDirectory(Path.Combine(work, "few")).FullName;
                Records.Other(Path.Combine(few, "a.TXT"), "a", txt);
                Records.Other(Path.Combine(few, "b.TXT"), "b", txt);
                // Dated yesterday, so it is the only file inside the last month; a and b carry the
                // 2021 time.
                Records.Other(Path.Combine(few, "c.TXT"), "c", DateTime.UtcNow.AddDays(-1));
                string outFew = Directory.CreateDirectory(Path.Combine(work, "outfew")).FullName;
                // This row fills in the time code, station and company itself, with only TXT
                // accepted.
                File.WriteAllText(Path.Combine(work, "task.txt"), "FileLimit=2\nCounters=1\n" +
                    $"SFTP,127.0.0.1,{sshd.Port},-5,ST1,RELAY4,ACME,{outFew},{few},{since},TXT,IEEE,TRIG,enginesftp,secret,None\n");
                string cwd = Directory.GetCurrentDirectory();
                // The health log is read back from work, so the current directory points there
                // during the run and is restored in finally.
                Directory.SetCurrentDirectory(work);
                try { FTP_FileExtractionTool.BaseClass.RunTask(Path.Combine(work, "task.txt"), 1); }
                finally { Directory.SetCurrentDirectory(cwd); }
                // The limit of 2 lets only two of the three TXT files reach the output.
                Assert.Equal(2, Directory.GetFiles(outFew).Length);
                string health = File.ReadAllText(Path.Combine(work, "HealthLog.txt"));
                Assert.Contains(",Files Polled: 2", health);
                Assert.Contains(",Files Evaluated In Last Month: 1", health);
                // All three files were evaluated even though only two were polled.
                Assert.Contains(",Files Evaluated: 3", health);
            }
        }
    }
}
