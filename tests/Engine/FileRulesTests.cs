/*
 * Tests the file rules of CommonFileOperations and FTPFileOperations against files written into a
 * fresh temporary folder. A COMTRADE configuration text is the shared input. Its second timestamp
 * is the trigger time the readers return, and that time then feeds FormatCFGTime, the UNIX-second
 * conversions and the naming layouts of RenameFile. The remaining checks cover extension filtering
 * with its activity log, lookup of a same-named sibling in a listing, and splitting on runs of
 * whitespace.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FTP_FileExtractionTool;
using Xunit;

namespace Tests.Engine
{
    public class FileRulesTests : IDisposable
    {
        /// <summary>
        /// Of the two timestamp lines in this text, the second one, 07/03/2021,14:05:09.123456, is
        /// the one the readers must return as the trigger.
        /// </summary>
        const string Cfg = "STATION1,RELAY1,1999\n2,1A,1D\n1,VA,A,,V,1.0,0.0,0,-32767,32767,1,1,P\n1,TRIP,,,0\n60\n1\n1000,10\n" +
                           "07/03/2021,14:05:08.000000\n07/03/2021,14:05:09.123456\nASCII\n1\n";
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own random folder.
        /// Dispose then deletes that folder with everything in it.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public FileRulesTests() { Directory.CreateDirectory(dir); }
        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Returns the full path so each call site has a real file to hand to the readers.
        /// </summary>
        string Write(string name, string text)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void Trigger_time_is_read_from_a_cfg_and_from_a_cff()
        {
            string trigger = CommonFileOperations.CFGReader(Write("rec.cfg", Cfg));
            Assert.Equal("07/03/2021,14:05:09.123456", trigger);
            // The date is read day first, so 07/03/2021 becomes 7 March 2021, and the microseconds
            // are dropped, giving 14:05:09. The result is a DateTime string in the current
            // culture, which is why it is compared with ToString.
            Assert.Equal(new DateTime(2021, 3, 7, 14, 5, 9).ToString(), CommonFileOperations.FormatCFGTime(trigger));

            // The CFG section is marked by a file-type header, so CFFReader must find the same
            // trigger inside it even though INF and DAT sections follow.
            string cff = "--- file type: CFG ---\n" + Cfg + "--- file type: INF ---\n[Public Record]\n--- file type: DAT ASCII: 2 ---\n1,0,5,0\n";
            Assert.Equal(trigger, CommonFileOperations.CFFReader(Write("rec.cff", cff)));

            // A count line that can't be parsed makes the reader return an empty string rather
            // than throw.
            Assert.Equal("", CommonFileOperations.CFGReader(Write("bad.cfg", "STATION1,RELAY1,1999\nnot a count\n")));
            Assert.Equal("", CommonFileOperations.FormatCFGTime(""));
            // An out-of-range hour and minute give an empty string, the same as empty input.
            Assert.Equal("", CommonFileOperations.FormatCFGTime("07/03/2021,25:99:00.0"));
            // 1991 records write the date month first with a two-digit year.
            Assert.Equal(new DateTime(1997, 3, 7, 14, 5, 9).ToString(), CommonFileOperations.FormatCFGTime("03/07/97,14:05:09.000"));
        }

        [Fact]
        public void Times_convert_to_and_from_unix_seconds()
        {
            var when = new DateTime(2021, 3, 7, 14, 5, 9);
            long unix = CommonFileOperations.GetUNIXTime(when.ToString());
            // The clock time is counted as if it were UTC, with no local offset. 2021-01-01 is
            // 1609459200; adding 65 days and then 14:05:09 gives 1615125909.
            Assert.Equal(1615125909, unix);
            // GetDatefromUNIXtime undoes the same mapping, so the round trip returns the original
            // wall-clock value.
            Assert.Equal(when, CommonFileOperations.GetDatefromUNIXtime(unix));
            // Unparsable or empty text yields 0 instead of an exception.
            Assert.Equal(0, CommonFileOperations.GetUNIXTime("not a time"));
            Assert.Equal(0, CommonFileOperations.GetUNIXTime(""));
            // CLNS uses yyyyMMdd,HHmmss on a 24-hour clock, so 12:30:45 AM becomes 003045.
            Assert.Equal("20210307,003045", FTPFileOperations.FormatFTPTime("3/7/2021 12:30:45 AM", "CLNS"));
        }

        /// <summary>
        /// IEEE writes a two-digit year (210307) and CLNS a four-digit one (20210307). Both then
        /// append time code, station, device and company, with the record type as the extension.
        /// </summary>
        [Theory]
        [InlineData("IEEE", "210307,140509,-5,ST1,DEV1,ACME.CFG")]
        [InlineData("CLNS", "20210307,140509,-5,ST1,DEV1,ACME.CFG")]
        public void Rename_moves_the_record_into_the_output_folder(string option, string expected)
        {
            string outDir = Directory.CreateDirectory(Path.Combine(dir, "out")).FullName;
            string src = Write("rec.cfg", Cfg);
            Assert.Equal((int)RENAME_LOGIC.RENAME_FILE, CommonFileOperations.DetermineRename(src, option));
            string time = new DateTime(2021, 3, 7, 14, 5, 9).ToString();
            // RenameFile moves the file, so the source is gone afterwards and the returned path
            // exists.
            string moved = CommonFileOperations.RenameFile(src, "rec", "CFG", outDir, time, "-5", "ST1", "DEV1", "ACME", option);
            Assert.True(File.Exists(Path.Combine(outDir, expected)));
            Assert.False(File.Exists(src));
            Assert.True(File.Exists(moved));
            // Option None keeps the name, even for a path that no longer exists.
            Assert.Equal((int)RENAME_LOGIC.KEEP_NAME, CommonFileOperations.DetermineRename(src, "None"));
        }

        [Fact]
        public void Extension_filter_and_sibling_lookup()
        {
            string log = Write("activity.txt", "");
            string[] exts = { "CFG", "DAT" };
            // Matching ignores case, so rec.cfg passes against CFG.
            Assert.Equal(1, CommonFileOperations.EvaluateFileExtension("rec.cfg", log, exts, 0));
            // An unlisted extension is rejected and noted in the log file passed in.
            Assert.Equal(0, CommonFileOperations.EvaluateFileExtension("rec.txt", log, exts, 0));
            Assert.Equal(0, CommonFileOperations.EvaluateFileExtension("README", log, exts, 0));
            // README has no extension; the last argument decides whether such a name passes, with
            // 0 rejecting it and 1 accepting it.
            Assert.Equal(1, CommonFileOperations.EvaluateFileExtension("README", log, exts, 1));
            Assert.Contains("rec.txt does not have an extension", File.ReadAllText(log));

            var listing = new List<string> { "rec.cfg", "rec.DAT", "other.HDR" };
            // Finds the entry with the same base name and the requested extension, ignoring case.
            // Because other.HDR has a different base name, the .HDR lookup returns an empty
            // string.
            Assert.Equal("rec.cfg", CommonFileOperations.CheckFileName("rec.DAT", ".CFG", listing));
            Assert.Equal("", CommonFileOperations.CheckFileName("rec.DAT", ".HDR", listing));
            // Runs of spaces and tabs count as one separator, and leading or trailing blanks
            // produce no empty fields.
            Assert.Equal(new[] { "a", "b", "c" }, CommonFileOperations.ParseLineWMultiSpaces("  a   b\tc "));
        }
    }
}
