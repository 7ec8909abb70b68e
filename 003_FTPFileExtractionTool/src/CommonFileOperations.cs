using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace FTP_FileExtractionTool
{
    public enum RENAME_LOGIC
    {
        KEEP_NAME = 0,
        RENAME_FILE = 1
    }

    /// <summary>
    /// File and time rules shared by every connection type. Times travel as text in the form that
    /// DateTime.ToString() gives on this machine, which is also the form of task field [9].
    /// </summary>
    internal class CommonFileOperations
    {
        private static readonly DateTime epoch = new DateTime(1970, 1, 1);

        public static string[] ParseLineWMultiSpaces(string line)
        {
            return line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Returns 1 when the file's extension is in the task line's list, or when the list is '*'.
        /// </summary>
        public static int EvaluateFileExtension(string file, string activityLog, string[] extensionList, int isStar)
        {
            if (isStar == 1)
                return 1;
            string extension = GetExtension(file).ToUpper();
            if (file.Contains('.') && extensionList.Any(e => e.Trim().ToUpper() == extension))
                return 1;
            MaintainLog.AddToLog(file + " does not have an extension that matches one of the extensions listed in the task file, this file will not be downloaded.", activityLog);
            return 0;
        }

        /// <summary>
        /// Seconds since 1970 of a time in this machine's DateTime text form; 0 when it can't be read.
        /// </summary>
        public static long GetUNIXTime(string time)
        {
            DateTime parsed;
            if (time == null || !DateTime.TryParse(time, CultureInfo.CurrentCulture, DateTimeStyles.None, out parsed))
                return 0;
            return (long)(parsed - epoch).TotalSeconds;
        }

        public static DateTime GetDatefromUNIXtime(long unixTime)
        {
            return epoch.AddSeconds(unixTime);
        }

        /// <summary>
        /// The trigger time line of a COMTRADE .CFG ("dd/mm/yyyy,hh:mm:ss.ssssss"), or "" when the
        /// file does not hold one.
        /// </summary>
        public static string CFGReader(string path)
        {
            return TriggerTime(File.ReadAllLines(path));
        }

        /// <summary>
        /// The trigger time from the CFG section of a combined .CFF file.
        /// </summary>
        public static string CFFReader(string path)
        {
            List<string> cfg = new List<string>();
            bool inCfg = false;
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.StartsWith("---"))
                    inCfg = line.ToUpper().Contains("FILE TYPE: CFG");
                else if (inCfg)
                    cfg.Add(line);
            }
            return TriggerTime(cfg.ToArray());
        }

        // Layout: station line, channel counts, one line per channel, line frequency, number of
        // rates, one line per rate (at least one), first sample time, trigger time.
        private static string TriggerTime(string[] lines)
        {
            try
            {
                int channels = int.Parse(lines[1].Split(',')[0].Trim());
                int rateLine = 2 + channels + 1;
                int rates = Math.Max(1, int.Parse(lines[rateLine].Trim()));
                return lines[rateLine + rates + 2].Trim();
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Turns a CFG time (dd/mm/yyyy, or mm/dd/yy in the 1991 format) into this machine's
        /// DateTime text; "" when malformed.
        /// </summary>
        public static string FormatCFGTime(string cfgTime)
        {
            string[] dateAndTime = cfgTime.Split(',');
            if (dateAndTime.Length != 2)
                return "";
            string[] date = dateAndTime[0].Trim().Split('/');
            DateTime time;
            if (date.Length != 3 || !DateTime.TryParseExact(dateAndTime[1].Trim().Split('.')[0], "H:m:s", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                return "";
            try
            {
                DateTime day = date[2].Trim().Length == 4
                    ? new DateTime(int.Parse(date[2]), int.Parse(date[1]), int.Parse(date[0]))
                    : new DateTime(CultureInfo.InvariantCulture.Calendar.ToFourDigitYear(int.Parse(date[2])), int.Parse(date[0]), int.Parse(date[1]));
                return day.Add(time.TimeOfDay).ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static int DetermineRename(string file, string renameOption)
        {
            if (renameOption == "IEEE" || renameOption == "CLNS")
                return (int)RENAME_LOGIC.RENAME_FILE;
            return (int)RENAME_LOGIC.KEEP_NAME;
        }

        /// <summary>
        /// Moves a file into the output folder under its record name: date,time,time code,station,
        /// device,company.ext, with a two-digit year for IEEE (C37.232 COMNAME) and a four-digit
        /// year for CLNS. A time that can't be read keeps the file's own name.
        /// </summary>
        public static string RenameFile(string source, string nameNoExtension, string extension, string outputPath, string time,
            string timeCode, string stationName, string deviceName, string companyName, string renameOption)
        {
            long unixTime = GetUNIXTime(time);
            string name = nameNoExtension;
            if (unixTime != 0)
            {
                string stamp = GetDatefromUNIXtime(unixTime).ToString(renameOption == "IEEE" ? "yyMMdd,HHmmss" : "yyyyMMdd,HHmmss");
                name = stamp + "," + timeCode + "," + stationName + "," + deviceName + "," + companyName;
            }
            string destination = outputPath + "\\" + name + "." + extension;
            if (File.Exists(destination))
                File.Delete(destination);
            File.Move(source, destination);
            return destination;
        }

        /// <summary>
        /// The listed file that shares the data file's name and has the given extension, or "".
        /// </summary>
        public static string CheckFileName(string datFile, string extension, List<string> fileList)
        {
            string wanted = datFile.Substring(0, datFile.LastIndexOf('.')) + extension;
            return fileList.FirstOrDefault(f => string.Equals(f, wanted, StringComparison.OrdinalIgnoreCase)) ?? "";
        }

        public static string GetExtension(string file)
        {
            return file.Substring(file.LastIndexOf('.') + 1).Trim();
        }

        public static void LogConnectionResults(int filesDownloaded, string activityLog)
        {
            MaintainLog.AddToLog("Files downloaded from this location: " + filesDownloaded.ToString(), activityLog);
            MaintainLog.AddToLog("", activityLog);
        }
    }
}
