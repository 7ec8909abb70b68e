/*
 * Runs the extraction engine over a task file, either from the command line through Main or from
 * the window through Start. Start runs nothing unless the file's ActivationCode header parses as
 * the number Security's getActivationCode returns for GetMacAddressWrapper's result. RunTask reads
 * the headers into the shared myHeaders and polls each comma-bearing line with the connection
 * class named in its first field. It writes the time each poll returns into that line's tenth
 * field. The task file is then rewritten with those times, and a device, type and time summary
 * goes to TaskSummary.txt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace FTP_FileExtractionTool
{
    /// <summary>
    /// The engine's start: FTPFileExtractionTool.exe TASKFILE. The task file holds header lines
    /// "Name=Value" (TimeCode, Station, Company, OutputPath, LogPath, ActivationCode, FileLimit,
    /// Counters), then one device line per row, comma separated (field [0] FTP|FTPS|SFTP|MMS|BE1).
    /// Logs and ProgressTracker.txt / TaskSummary.txt are written in the working folder.
    /// </summary>
    public class BaseClass
    {
        /// <summary>
        /// Holds the five header values that RunTask copies out; a header missing from the file
        /// stays an empty string.
        /// </summary>
        public class Headers
        {
            public string timeCode = "";
            public string stationName = "";
            public string companyName = "";
            public string outputPath = "";
            public string logPath = "";
        }

        /// <summary>
        /// RunTask replaces this whole object on each run, so readers see the headers of the last
        /// task started.
        /// </summary>
        public static Headers myHeaders = new Headers();
        public const string NotActivated = "This copy is not activated for this machine: no device will be polled.";

        public static int Main(string[] args)
        {
            // Exit codes: 2 for wrong usage, 1 for a failed activation check, 0 once the task has
            // run.
            if (args.Length != 1)
            {
                Console.WriteLine("Usage: FTPFileExtractionTool.exe TASKFILE");
                return 2;
            }
            return Start(args[0], 1);
        }

        /// <summary>
        /// Runs the task file once the activation code in its header matches this machine;
        /// remoteFlag 1 for a command-line run (health log), 0 for a run from the window.
        /// </summary>
        public static int Start(string taskFile, int remoteFlag)
        {
            Security security = new Security();
            string code = ReadHeaders(File.ReadAllLines(taskFile)).TryGetValue("ActivationCode", out string value) ? value : "";
            // A missing or non-numeric code fails the same way as a wrong one.
            if (!int.TryParse(code, out int userCode) || userCode != security.getActivationCode(security.GetMacAddressWrapper()))
            {
                Console.WriteLine(NotActivated);
                return 1;
            }
            RunTask(taskFile, remoteFlag);
            return 0;
        }

        private static Dictionary<string, string> ReadHeaders(string[] lines)
        {
            // Only lines with '=' and no comma count. Each is split at its first '=', so a value
            // may itself contain '='. A repeated name keeps its last value, e.g. "FileLimit=5"
            // then "FileLimit=9" gives 9.
            return lines.Where(l => !l.Contains(',') && l.Contains('='))
                        .Select(l => l.Split(new[] { '=' }, 2))
                        .GroupBy(kv => kv[0].Trim()).ToDictionary(g => g.Key, g => g.Last()[1].Trim());
        }

        /// <summary>
        /// Polls every device line and writes each returned record time back into its field [9].
        /// </summary>
        public static void RunTask(string taskFile, int remoteFlag)
        {
            string[] lines = File.ReadAllLines(taskFile);
            Dictionary<string, string> headers = ReadHeaders(lines);
            // Gives the fallback for any header the file lacks.
            string Header(string name, string fallback) => headers.TryGetValue(name, out string v) ? v : fallback;
            myHeaders = new Headers
            {
                timeCode = Header("TimeCode", ""),
                stationName = Header("Station", ""),
                companyName = Header("Company", ""),
                outputPath = Header("OutputPath", ""),
                logPath = Header("LogPath", "")
            };

            string localPath = Directory.GetCurrentDirectory();
            string activityLog = localPath + "\\ActivityLog.txt";
            // HealthLog.txt goes to LogPath when that header is set and to the working folder
            // otherwise; the activity and progress logs always go to the working folder.
            string healthLog = (myHeaders.logPath.Length > 0 ? myHeaders.logPath : localPath) + "\\HealthLog.txt";
            MaintainLog.CreateLog(activityLog);
            MaintainLog.CreateLog(localPath + "\\ProgressTracker.txt");
            // The health log is created only when it does not exist yet, so an existing one is
            // kept.
            if (!File.Exists(healthLog))
                MaintainLog.CreateLog(healthLog);

            List<int> devices = Enumerable.Range(0, lines.Length).Where(i => lines[i].Contains(',')).ToList();
            List<string> summary = new List<string> { "Task completed: " + DateTime.Now.ToString() };
            int lineCount = 0;
            foreach (int i in devices)
            {
                lineCount++;
                string[] fields = lines[i].Split(',');
                string type = fields[0].Trim().ToUpper();
                // Field 9 holds the time reached on the last run; each connection receives it and
                // returns the new one. A line with fewer than ten fields throws here and ends the
                // run.
                string time = fields[9].Trim();
                MaintainLog.AddToLog("Polling " + type + " device: " + fields[5].Trim(), activityLog);
                switch (type)
                {
                    case "FTP":
                    // FTP and FTPS share one class; the 1 or 0 passed to FTP_DownloadFiles selects
                    // FTPS.
                    case "FTPS":
                        FTPConnection ftp = new FTPConnection(lines[i], activityLog, time, lineCount, devices.Count, remoteFlag, 0);
                        ftp.FTP_LineParser();
                        time = ftp.FTP_DownloadFiles(type == "FTPS" ? 1 : 0, healthLog);
                        break;
                    case "SFTP":
                        // FileLimit defaults to "0", and the counters option is on only for the
                        // exact text "1".
                        SFTPConnection sftp = new SFTPConnection(activityLog, lineCount, devices.Count, remoteFlag, 0, Header("FileLimit", "0"), Header("Counters", "") == "1");
                        sftp.SFTP_LineParser(lines[i]);
                        time = sftp.DownloadFiles(localPath, healthLog);
                        break;
                    case "MMS":
                        MMSConnection mms = new MMSConnection(activityLog, lineCount, devices.Count, remoteFlag, 0);
                        mms.MMSLineParser(lines[i]);
                        time = mms.MMSConnect(localPath, healthLog);
                        break;
                    case "BE1":
                        SCXModConnection scx = new SCXModConnection(activityLog, lineCount, devices.Count, remoteFlag);
                        scx.XMOD_LineParser(lines[i]);
                        time = scx.XMODConnectSC(localPath, healthLog);
                        break;
                    // An unknown type is logged, and its time field is written back unchanged.
                    default:
                        MaintainLog.AddToLog("Unknown device type: " + fields[0], activityLog);
                        break;
                }
                fields[9] = time;
                lines[i] = string.Join(",", fields);
                summary.Add(fields[5].Trim() + "," + type + "," + time);
            }
            // The whole file, headers included, is rewritten only after every device is polled, so
            // an exception during the loop leaves it as it was.
            File.WriteAllLines(taskFile, lines);
            File.WriteAllLines(localPath + "\\TaskSummary.txt", summary);
        }
    }
}
