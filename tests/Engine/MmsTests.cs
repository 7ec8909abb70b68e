/*
 * Runs MMS task rows through the engine with the current culture set to German, so every DateTime
 * string in the rows and in the expected names is day first with dots. Records and a data model
 * are laid out under mms in the work folder, in paths named by the address 127.0.0.1. The four
 * rows differ in naming option, extension list and driver, and the last one uses localhost.
 * Afterwards the test checks the output folders, the advanced row times, the progress tracker, the
 * activity messages and the node logs that the ABB and Test drivers write.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests.Engine
{
    public class MmsTests
    {
        [Fact]
        public void Mms_lines_collect_records_and_run_their_node_drivers()
        {
            // A machine whose culture writes dates day first, with dots.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            // The original culture is restored in finally, so later tests keep their own
            // formatting.
            try { Run(); }
            finally { CultureInfo.CurrentCulture = culture; }
        }

        static void Run()
        {
            // A stand-in relay: its file store under mms/ADDRESS and its data model beside it.
            string work = Records.NewFolder(), store = Directory.CreateDirectory(Path.Combine(work, "mms", "127.0.0.1", "COMTRADE")).FullName;
            string out1 = Directory.CreateDirectory(Path.Combine(work, "out1")).FullName, out2 = Directory.CreateDirectory(Path.Combine(work, "out2")).FullName;
            string out3 = Directory.CreateDirectory(Path.Combine(work, "out3")).FullName;
            // The header's LogPath sends the node logs here.
            string logs = Directory.CreateDirectory(Path.Combine(work, "logs")).FullName;
            DateTime rec = new DateTime(2021, 3, 7, 14, 5, 9), zip = new DateTime(2021, 3, 9, 11, 0, 0), newest = new DateTime(2021, 3, 10, 12, 0, 0);
            Records.Write(store, "rec1", "07/03/2021,14:05:09.123456", rec.AddMinutes(1));
            Records.Write(store, "old1", "01/06/2019,10:00:00.000000", new DateTime(2019, 6, 1));
            Records.Zip(Path.Combine(store, "zip1.ZIP"), "rec2", "09/03/2021,11:00:00.000", zip.AddMinutes(1));
            // This ZIP is dated 2019, before the since time, so neither it nor the record inside
            // it is collected.
            Records.Zip(Path.Combine(store, "zip0.ZIP"), "rec0", "01/06/2019,10:00:00.000", new DateTime(2019, 6, 1));
            Records.Other(Path.Combine(store, "notes.TXT"), "notes", newest);
            // Each model line holds a node path, two descriptive columns and a value. Only the
            // path and the value reach the Test driver's log.
            File.WriteAllText(Path.Combine(work, "mms", "127.0.0.1.txt"),
                "AA1J1A1LD0/DRPRDRE1.RcdMade.stVal,ST,BOOLEAN,true\n" +
                "AA1J1A1LD0/DRPRDRE1.FltNum.stVal,ST,INTEGER,3\n" +
                "AA1J1A1LD0/LLN0.Mod.stVal,ST,INTEGER,1\n" +
                "AA1J1A1LD0/LLN0.Mod.q,ST,BIT_STRING,0000\n");

            string since = new DateTime(2020, 1, 1).ToString();
            string[] after = Records.Run(work,
                "TimeCode=-5\nStation=ST1\nCompany=ACME\nLogPath=" + logs + "\n" +
                $"MMS,127.0.0.1,102,,,RELAY1,,{out1},/COMTRADE,{since},*,IEEE,TRIG,,,ABB/Hitachi-650/670\n" +
                $"MMS,127.0.0.1,102,,,RELAY2,,{out2},/COMTRADE,{since},CFG|DAT|HDR|INF|ZIP|TXT,CLNS,SAVE,,,Test\n" +
                $"MMS,127.0.0.1,102,,,RELAY4,,{out3},/COMTRADE,{since},CFG|DAT,,TRIG,,,None\n" +
                $"MMS,localhost,102,,,RELAY3,,{out2},/COMTRADE,{since},*,IEEE,TRIG,,,None\n");

            // RELAY1 and RELAY2 collect the same set of records, named under the IEEE and CLNS
            // layouts with the header's -5, ST1 and ACME.
            foreach (var (dir, format, device) in new[] { (out1, Records.Ieee, "RELAY1"), (out2, Records.Clns, "RELAY2") })
            {
                string tail = ",-5,ST1," + device + ",ACME";
                Records.AssertHolds(dir, Records.Renamed(rec, format, tail, Records.Record)
                    .Concat(Records.Renamed(zip, format, tail, ".CFG", ".DAT")).Concat(Records.Renamed(newest, format, tail, ".TXT")));
            }
            // Both rows advance to the newest file time, which is the TXT file's.
            Assert.Equal(newest.ToString(), after[4].Split(',')[9]);
            Assert.Equal(newest.ToString(), after[5].Split(',')[9]);
            // Records kept under their own names still advance the line's time.
            Records.AssertHolds(out3, new[] { "rec1.CFG", "rec1.DAT" });
            // RELAY4's list excludes the later ZIP and TXT files, so its time stops at rec, the
            // trigger time of rec1.
            Assert.Equal(rec.ToString(), after[6].Split(',')[9]);
            // The localhost row fails to connect, so its time stays at since.
            Assert.Equal(since, after[7].Split(',')[9]);
            Assert.Equal(new[] { "Running,RELAY1,11,7", "Running,RELAY2,11,7", "Running,RELAY4,11,2", "Complete,RELAY3,N/A,N/A" },
                         File.ReadAllLines(Path.Combine(work, "ProgressTracker.txt")));

            // The ABB driver reads the disturbance report and sets the trigger flag; Test dumps the model.
            string activity = File.ReadAllText(Path.Combine(work, "ActivityLog.txt"));
            // The ABB driver logs the prefix of the node paths as the technical key, reports the
            // true RcdMade flag, and logs a read failure for RcdStr, which the model doesn't
            // contain.
            Assert.Contains("Technical key: AA1J1A1", activity);
            Assert.Contains("Relay has made a disturbance record.", activity);
            Assert.Contains("Failed to read AA1J1A1LD0/DRPRDRE1.RcdStr.stVal", activity);
            Assert.Contains("Exception throw on attempt to connect to device via MMS", activity);
            // Node logs are named by device, 61850_Nodes and company, and Single requires exactly
            // one log per driver.
            string abbLog = Directory.GetFiles(logs, "*RELAY1,61850_Nodes,ACME.LOG").Single();
            Assert.Contains("AA1J1A1LD0/DRPRDRE1.FltNum.stVal,3", File.ReadAllLines(abbLog));
            // The Test driver's log name starts with today's yyMMdd. Its first line is skipped,
            // and each later line keeps only the path and value from the model.
            string model = Directory.GetFiles(logs, DateTime.Now.ToString("yyMMdd") + ",*RELAY2,61850_Nodes,ACME.LOG").Single();
            Assert.Equal(new[] { "AA1J1A1LD0/DRPRDRE1.RcdMade.stVal,true", "AA1J1A1LD0/DRPRDRE1.FltNum.stVal,3", "AA1J1A1LD0/LLN0.Mod.stVal,1", "AA1J1A1LD0/LLN0.Mod.q,0000" },
                         File.ReadAllLines(model).Skip(1));
        }
    }
}
