using SYRAVIO.Comm;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace FTP_FileExtractionTool
{
    /// <summary>
    /// Derives from CommonFileOperations, so its time helpers are called unqualified.
    /// </summary>
    internal class SFTPFileOperations : CommonFileOperations
    {
        /// <summary>
        /// Format the time to be displayed on the screen
        /// </summary>
        /// <param name="filetime"></param>
        /// <param name="sfiletime"></param>
        /// <param name="finalFileTime"></param>
        /// <returns></returns>
        public static string GetFinalTime(long filetime, string sfiletime, string finalFileTime)
        {
            long timeFinalTrackerUNIX = 0; //unix time for final time tracker is always lower to take the highest number

            timeFinalTrackerUNIX = GetUNIXTime(finalFileTime); //get final time

            //if the current file is newer then the time tracker, set the time tracker to the current file's time
            if (filetime > timeFinalTrackerUNIX)
                finalFileTime = sfiletime;

            return finalFileTime;
        }

        public static string GetOldestTime(long filetime, string sfiletime, string finalFileTime)
        {
            long timeFinalTrackerUNIX = 0;

            timeFinalTrackerUNIX = GetUNIXTime(finalFileTime); //get final time

            //if the current file is older then the time tracker, set the time tracker to the current file's time
            if (filetime < timeFinalTrackerUNIX)
                finalFileTime = sfiletime;

            return finalFileTime;
        }

        public static int EvaluateFileExtension(string filename, int isStar, string[] extensionList, string activityLog)
        {
            string extension = "";
            int varCheck = 0;

            if (isStar == 0)
            {
                // When a list is given, a name without a dot is rejected without a log entry.
                if (filename.Contains('.'))
                {
                    // filename is a full path. Upper-casing makes "a.dat" yield "DAT", so list
                    // entries must be upper-case.
                    extension = filename.Substring(filename.LastIndexOf('.') + 1).ToUpper();

                    if (extensionList.Contains(extension))
                        varCheck = 1;

                    else
                        MaintainLog.AddToLog(filename + " does not have an extension that matches one of the extensions listed in the task file, this file will not be downloaded.", activityLog);
                }
            }

            else
                varCheck = 1;

            return varCheck;
        }

        public static string[] ExtractZipFile(string filename, string localPath)
        {
            localPath = localPath + "\\Extracts";
            // ExtractToDirectory throws if an entry already exists in Extracts. GetFiles then
            // returns everything in that folder, not only this archive's entries.
            ZipFile.ExtractToDirectory(filename, localPath);
            File.Delete(filename);
            string[] fileExtractDestinations = Directory.GetFiles(localPath);
            // Sorting puts a record's CFG before its DAT, HDR and INF, which DownloadZIP relies on
            // for the trigger time.
            Array.Sort(fileExtractDestinations);
            return fileExtractDestinations;
        }

        public static int CheckZIPFiles(string[] files)
        {
            int resultCode = 0;

            foreach (string file in files)
            {
                // This uses Contains rather than EndsWith, so "rec.cfg.bak" also counts.
                if (file.ToUpper().Contains(".CFG"))
                    resultCode = 1;
            }

            return resultCode;
        }
    }
}
