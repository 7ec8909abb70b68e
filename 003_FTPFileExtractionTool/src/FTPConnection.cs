/*
 * Connects to one device over FTP, lists one or more remote folders, picks files by extension and
 * time, and downloads the chosen files into an output folder. FTP_LineParser must run first: it
 * splits one comma-separated task line into the static fields that every other method reads.
 * FTP_DownloadFiles then builds a file list for each remote path and falls back to a raw-listing
 * capture when the normal listing yields nothing. It sends each file to a handler chosen by
 * extension: CFF, DAT with its CFG/HDR/INF partners, no extension, or any other extension
 * including ZIP. Each handler stages the file in a local folder, passes it to
 * CommonFileOperations.RenameFile with outputPath or moves it there, and advances finalFileTime,
 * which FTP_DownloadFiles returns when no exception occurred.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using FluentFTP;
using System.Threading;

namespace FTP_FileExtractionTool
{
    /// <summary>
    /// Keeps all its settings in static fields, so every instance sees the values from the latest
    /// constructor call and FTP_LineParser call; for one task line the constructor, FTP_LineParser
    /// and FTP_DownloadFiles must run in that order before the next line's constructor replaces the
    /// values.
    /// </summary>
    public class FTPConnection
    {
       
        ////these variables will be global since they are initialized once at the constructor the rest of the variables will be local to the methods they are used in.

        public FTPConnection(string taskfileline, string bcactivityLog, string time, int paramLineCount, int totalDevices, int remoteFlag, int isLog)
        {
            // Each assignment writes a static field and replaces the value left by any earlier
            // instance; finalFileTime starts as the passed time and is overwritten by taskFileTime
            // only when the parsed line has 16 fields.
            line = taskfileline;
            activityLog = bcactivityLog;
            lineCount = paramLineCount;
            finalFileTime = time;
            totalLines = totalDevices;
            isRemote = remoteFlag;
            noLogs = isLog;
        }

        /// <summary>
        /// FTP_LineParser replaces this 15-slot array with the comma split of the task line, so its
        /// length afterwards is the line's field count; FTP_DownloadFiles tests that count against
        /// 16, and the array is also passed to GetFinalTime.
        /// </summary>
        private static string[] lineElements = new string[15];
        /// <summary>
        /// Accepted extensions from field 10, split on '|'; when that field is '*' the array keeps
        /// its previous contents and isStar is set to 1 instead.
        /// </summary>
        private static string[] extensionlist = new string[10];
        /// <summary>
        /// Remote folders from field 8, split on '|'; FTP_DownloadFiles strips a leading '*', adds
        /// a missing leading '/', and skips empty entries.
        /// </summary>
        private static string[] remotePaths = new string[5];
        /// <summary>
        /// Cut-off time from field 9; a file passes the time checks only when its GetUNIXTime value
        /// is strictly greater than this one's.
        /// </summary>
        private static string taskFileTime;
        /// <summary>
        /// Running result time: it starts from the constructor's time, each handler passes it
        /// through FTPFileOperations.GetFinalTime, and FTP_DownloadFiles returns it when no
        /// exception ended the run.
        /// </summary>
        private static string finalFileTime;
        private static string line;
        private static string IPaddress;
        private static string portNumber;
        private static string timeCode;
        private static string stationName;
        private static string deviceName;
        private static string companyName;
        private static string username;
        private static string password;
        private static string outputPath;
        private static string renameOption;
        private static string turboOption;
        private static string activityLog;
        /// <summary>
        /// Capture file that ParseABBList writes raw listing lines to and CustomParser reads back;
        /// the path is fixed from the working directory when the type is first initialized.
        /// </summary>
        private static string fileListing = Directory.GetCurrentDirectory() + "\\FileListing.txt";
        /// <summary>
        /// Set to 1 when field 10 is '*'; it is passed to EvaluateFileExtension together with
        /// extensionlist.
        /// </summary>
        private static int isStar = 0;
        /// <summary>
        /// A value of 1 turns on health-log lines and turns off progress-tracker lines in
        /// FTP_DownloadFiles.
        /// </summary>
        private static int isRemote = 0;
        /// <summary>
        /// Only the health-log writes check this value; a nonzero value suppresses them even for
        /// remote runs.
        /// </summary>
        private static int noLogs = 0;
        /// <summary>
        /// Position of this device's line; it is compared with totalLines so that the progress
        /// tracker writes Complete instead of Running for the last line.
        /// </summary>
        private static int lineCount = 0;
        private static int totalLines = 0;

        /// <summary>
        /// Turns a three-letter month abbreviation into its number, ignoring case, so 'mar' or
        /// 'MAR' gives 3; any other value, including a full name such as 'March', gives 0.
        /// </summary>
        public int GetMonthIndex(string month)
        {
            int monthIndex = 0;
            month = month.ToUpper();
            switch (month)
            {
                case "JAN":
                    monthIndex = 1;
                    break;
                case "FEB":
                    monthIndex = 2;
                    break;
                case "MAR":
                    monthIndex = 3;
                    break;
                case "APR":
                    monthIndex = 4;
                    break;
                case "MAY":
                    monthIndex = 5;
                    break;
                case "JUN":
                    monthIndex = 6;
                    break;
                case "JUL":
                    monthIndex = 7;
                    break;
                case "AUG":
                    monthIndex = 8;
                    break;
                case "SEP":
                    monthIndex = 9;
                    break;
                case "OCT":
                    monthIndex = 10;
                    break;
                case "NOV":
                    monthIndex = 11;
                    break;
                case "DEC":
                    monthIndex = 12;
                    break;
            }
            return monthIndex;
        }

        public void ParseFirstABBList(ref List<string> fileList, ref string[] fileTimeList, string[] directoryListing)
        {
            int listIndex = 0;
            int lineIndex = 0;
            foreach (string line in directoryListing)
            {
                if (lineIndex != 0)
                {
                    if (!line.Contains("--------") && !(line.Contains("<DIR>")))
                    {
                        string[] lineParse = CommonFileOperations.ParseLineWMultiSpaces(line);
                        if (lineParse.Length == 8)
                        {
                            // Only names that contain a dot are taken, and the bare '.' and '..'
                            // entries are excluded, so this format never lists names without an
                            // extension.
                            if (lineParse[3].Contains("."))
                            {
                                if (lineParse[3] != "." && lineParse[3] != "..")
                                {
                                    if (lineParse[1].Contains("-"))
                                    {
                                        // A date token such as 'Mar-07-21' becomes '3/07/21', and
                                        // together with a time token such as '14:22' the stored
                                        // time is '3/07/21 14:22'; an unrecognised month becomes
                                        // 0.
                                        string[] dateParse = lineParse[1].Split('-');
                                        int month = GetMonthIndex(dateParse[0]);
                                        dateParse[0] = month.ToString();
                                        string dateField = dateParse[0] + "/" + dateParse[1] + "/" + dateParse[2];
                                        if (lineParse[2].Contains(":"))
                                        {
                                            // This is the same selection FTP_DownloadFiles
                                            // applies: the extension is always checked, but the
                                            // listing time is checked only in SAVE mode
                                            // (turboOption '1'); in TRIG mode ('0') the download
                                            // handler checks the time later.
                                            int fileExtensionEval = CommonFileOperations.EvaluateFileExtension(lineParse[3], activityLog, extensionlist, isStar);
                                            int fileEval = 0;
                                            string completeFileTime = dateField + " " + lineParse[2];
                                            if (turboOption == "0")
                                            {
                                                fileEval = 1;
                                            }
                                            if (turboOption == "1")
                                            {
                                                fileEval = EvaluateFTPFileTime(lineParse[3], completeFileTime);
                                            }
                                            if (fileExtensionEval == 1 && fileEval == 1)
                                            {
                                                fileList.Add(lineParse[3]);
                                                // listIndex counts accepted files within this call
                                                // only, so it relies on getting a fresh array, which
                                                // CustomParser provides as a new 1000-slot array.
                                                fileTimeList[listIndex] = completeFileTime;
                                                listIndex++;
                                            }
                                        }
                                    }
                                }
                            }
                            // Right-hand file of a two-file line, checked the same way using
                            // tokens 5 to 7.
                            if (lineParse[7].Contains("."))
                            {
                                if (lineParse[7] != "." && lineParse[7] != "..")
                                {
                                    if (lineParse[5].Contains("-"))
                                    {
                                        string[] dateParse = lineParse[5].Split('-');
                                        int month = GetMonthIndex(dateParse[0]);
                                        dateParse[0] = month.ToString();
                                        string dateField = dateParse[0] + "/" + dateParse[1] + "/" + dateParse[2];
                                        if (lineParse[6].Contains(":"))
                                        {
                                            int fileExtensionEval = CommonFileOperations.EvaluateFileExtension(lineParse[7], activityLog, extensionlist, isStar);
                                            int fileEval = 0;
                                            string completeFileTime = dateField + " " + lineParse[6];
                                            if (turboOption == "0")
                                            {
                                                fileEval = 1;
                                            }
                                            if (turboOption == "1")
                                            {
                                                fileEval = EvaluateFTPFileTime(lineParse[7], completeFileTime);
                                            }
                                            if (fileExtensionEval == 1 && fileEval == 1)
                                            {
                                                fileList.Add(lineParse[7]);
                                                fileTimeList[listIndex] = completeFileTime;
                                                listIndex++;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // A line holding a single file uses the same layout as the left half of an
                        // 8-token line.
                        if (lineParse.Length == 4)
                        {
                            if (lineParse[3].Contains("."))
                            {
                                if (lineParse[3] != "." && lineParse[3] != "..")
                                {
                                    if (lineParse[1].Contains("-"))
                                    {
                                        string[] dateParse = lineParse[1].Split('-');
                                        int month = GetMonthIndex(dateParse[0]);
                                        dateParse[0] = month.ToString();
                                        string dateField = dateParse[0] + "/" + dateParse[1] + "/" + dateParse[2];
                                        if (lineParse[2].Contains(":"))
                                        {
                                            int fileExtensionEval = CommonFileOperations.EvaluateFileExtension(lineParse[3], activityLog, extensionlist, isStar);
                                            int fileEval = 0;
                                            string completeFileTime = dateField + " " + lineParse[2];
                                            if (turboOption == "0")
                                            {
                                                fileEval = 1;
                                            }
                                            if (turboOption == "1")
                                            {
                                                fileEval = EvaluateFTPFileTime(lineParse[3], completeFileTime);
                                            }
                                            if (fileExtensionEval == 1 && fileEval == 1)
                                            {
                                                fileList.Add(lineParse[3]);
                                                fileTimeList[listIndex] = completeFileTime;
                                                listIndex++;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // lineIndex counts every line, including skipped ones, so only the very first line
                // is treated as the header.
                lineIndex++;
            }
        }

        /// <summary>
        /// Custom listing callback for FluentFTP: it appends each raw listing line to the capture
        /// file and always returns null; ParseFirstABBList parses the captured text afterwards.
        /// </summary>
        public static FtpListItem ParseABBList(string buf, List<FtpCapability> capabilities, FtpClient client)
        {
            MaintainLog.AddToLog(buf, fileListing);
            return null;
        }

        /// <summary>
        /// Fallback listing that acts only when filesAdded is 0. It switches the client to the
        /// custom parser, lists the working directory so that ParseABBList captures every raw line,
        /// then reads the capture back and parses it only if the first line contains 'size'. Both
        /// out parameters are set to a new list and a new 1000-slot array even when nothing is
        /// found. The client is left on the custom parser; FTP_DownloadFiles switches it back to
        /// FtpParser.Auto through its segment flag.
        /// </summary>
        private void CustomParser(FtpClient conn, int filesAdded, out List<string> fileList, out string[] filetimeList)
        {
            fileList = new List<string>();
            filetimeList = new string[1000];
            if (filesAdded == 0)
            {
                MaintainLog.AddToLog("This directory listing either contains no files or is stored in an unrecongized format, attempting to call custom parser class.", activityLog);
                MaintainLog.CreateLog(fileListing);
                conn.ListingCustomParser = new FtpClient.CustomParser(ParseABBList);
                conn.ListingParser = FtpParser.Custom;
                conn.GetListing();
                // An empty capture file is logged as unreadable, while a non-empty one whose first
                // line lacks 'size' is dropped without a log line.
                string[] singleDirectory = File.ReadAllLines(fileListing);
                if (singleDirectory.Length != 0)
                {
                    if (singleDirectory[0].Contains("size"))
                    {
                        MaintainLog.AddToLog("ABB Directory listing identified.", activityLog);
                        ParseFirstABBList(ref fileList, ref filetimeList, singleDirectory);
                    }
                }
                else
                {
                    MaintainLog.AddToLog("This directory listing either contains no files or the custom parsers could not read it.", activityLog);
                }
            }
        }

        /// <summary>
        /// Converts both times with CommonFileOperations.GetUNIXTime and returns 1 when the file's
        /// time is strictly later than the task-file time; otherwise it logs the file and returns
        /// 0, so equal times count as old.
        /// </summary>
        private int EvaluateFTPFileTime(string file, string fileTime)
        {
            int evalCode = 0;
            long time = CommonFileOperations.GetUNIXTime(fileTime);
            long time2 = CommonFileOperations.GetUNIXTime(taskFileTime);
            if (time > time2)
            {
                evalCode = 1;
            }
            else
            {
                MaintainLog.AddToLog(file + " is older then the time listed in the task file, this file will not be downloaded.", activityLog);
            }
            return evalCode;
        }

        /// <summary>
        /// Handles a file with the CFF extension. In TRIG mode (turboOption '0') the file must be
        /// downloaded first, because its time comes from the content read by CFFReader rather than
        /// from the listing; a newer file is kept, and an older or unreadable one is deleted
        /// locally. In SAVE mode ('1') the file was already filtered by its listing time, so it is
        /// always kept and finalFileTime follows the listing time. Returns true when the file was
        /// kept.
        /// </summary>
        private bool DownloadCFF(FtpClient conn, string file, string filenameNoExtension, string extension, string fileTime)
        {
            bool downloaded = false;
            string currentDirectory = Directory.GetCurrentDirectory();
            // The file is staged in the current directory, then renamed or moved into outputPath.
            string filePath = currentDirectory + "\\" + file;
            if (turboOption == "0")
            {
                MaintainLog.AddToLog("Evaluating: " + file, activityLog);
                conn.DownloadFile(filePath, file);
                string coordTime = CommonFileOperations.CFFReader(filePath);
                coordTime = CommonFileOperations.FormatCFGTime(coordTime);
                long fileTimeCalc = CommonFileOperations.GetUNIXTime(coordTime);
                long taskFileTimeCalc = CommonFileOperations.GetUNIXTime(taskFileTime);
                // The comparison is strict, so a CFF time equal to the task-file time is treated
                // as old.
                if (fileTimeCalc > taskFileTimeCalc)
                {
                    downloaded = true;
                    // DetermineRename receives the remote name. A RENAME_FILE result sends the
                    // staged copy through RenameFile with the time read from the file; any other
                    // result deletes a same-named file in outputPath first, so that File.Move does
                    // not fail on an existing target.
                    int rename = CommonFileOperations.DetermineRename(file, renameOption);
                    if (rename == (int)RENAME_LOGIC.RENAME_FILE)
                    {
                        CommonFileOperations.RenameFile(filePath, filenameNoExtension, extension, outputPath, coordTime, timeCode, stationName, deviceName, companyName, renameOption);
                        MaintainLog.AddToLog("Renaming: " + file, activityLog);
                    }
                    else
                    {
                        string fileDownloadPath = outputPath + "\\" + file;
                        if (File.Exists(fileDownloadPath))
                        {
                            File.Delete(fileDownloadPath);
                        }
                        File.Move(filePath, fileDownloadPath);
                    }
                    finalFileTime = FTPFileOperations.GetFinalTime(fileTimeCalc, coordTime, finalFileTime, lineElements);
                }
                else
                {
                    // A zero time is logged as a badly formatted date field and any other old time
                    // as too old; in both cases the staged copy is deleted.
                    if (fileTimeCalc != 0)
                    {
                        MaintainLog.AddToLog(file + " is older then the time specified in the task file, this file will be deleted and the rest of the record will not be downloaded.", activityLog);
                    }
                    else
                    {
                        MaintainLog.AddToLog(file + " the date and time field in this file are not in the proper format, this file will be deleted and the rest of this record will not be downloaded.", activityLog);
                    }
                    File.Delete(filePath);
                }
            }
            if (turboOption == "1")
            {
                MaintainLog.AddToLog("Downloading: " + file, activityLog);
                conn.DownloadFile(filePath, file);
                downloaded = true;
                // The content time is still read here because RenameFile needs it, while
                // finalFileTime uses the listing time passed in.
                string coordTime = CommonFileOperations.CFFReader(filePath);
                coordTime = CommonFileOperations.FormatCFGTime(coordTime);
                int rename = CommonFileOperations.DetermineRename(file, renameOption);
                if (rename == (int)RENAME_LOGIC.RENAME_FILE)
                {
                    CommonFileOperations.RenameFile(filePath, filenameNoExtension, extension, outputPath, coordTime, timeCode, stationName, deviceName, companyName, renameOption);
                    MaintainLog.AddToLog("Renaming: " + file, activityLog);
                }
                else
                {
                    string fileDownloadPath = outputPath + "\\" + file;
                    if (File.Exists(fileDownloadPath))
                    {
                        File.Delete(fileDownloadPath);
                    }
                    File.Move(filePath, fileDownloadPath);
                }
                finalFileTime = FTPFileOperations.GetFinalTime(CommonFileOperations.GetUNIXTime(fileTime), fileTime, finalFileTime, lineElements);

            }
            return downloaded;

        }

        /// <summary>
        /// Downloads a ZIP to localPath, extracts it there through
        /// FTPFileOperations.ExtractZipFile, and renames or moves each extracted file into
        /// outputPath, returning how many were placed. Nothing is placed unless TestDownload
        /// returns 1, and an archive holding a single HDR file is deleted instead. The time used
        /// for renaming depends on CheckZIPFiles: a result of 0 uses the listing time passed in,
        /// and any other result uses the time read from the CFG entry.
        /// </summary>
        private int DownloadZIP(FtpClient conn, string localPath, string file, string fileTime)
        {
            int downloaded = 0;
            MaintainLog.AddToLog("Downloading: " + file, activityLog);
            string filePath = localPath + "\\" + file;
            conn.DownloadFile(filePath, file);
            int testFile = FTPFileOperations.TestDownload(filePath, activityLog);
            if (testFile == 1)
            {
                string[] zipFiles = FTPFileOperations.ExtractZipFile(file, localPath);
                // Only the first entry's extension is used for the single-HDR test; for example
                // 'x.hdr' becomes 'HDR' after ToUpper.
                string extension = zipFiles[0].Substring(zipFiles[0].LastIndexOf('.') + 1);
                extension = extension.ToUpper();
                if (zipFiles.Length == 1 && extension == "HDR")
                {
                    File.Delete(zipFiles[0]);
                    string fileDelete = Path.GetFileName(zipFiles[0]);
                    MaintainLog.AddToLog("Deleting single HDR file: " + fileDelete, activityLog);
                }
                else
                {

                    int evalZIP = FTPFileOperations.CheckZIPFiles(zipFiles);
                    if (evalZIP == 0)
                    {
                        int doRename;
                        // The rename decision is made for each extracted file from its full local
                        // path.
                        foreach (string fullPath in zipFiles)
                        {
                            string fileName = Path.GetFileName(fullPath);
                            string extensionComp = fileName.Substring(fileName.LastIndexOf('.') + 1);
                            int extensionLocation = fileName.LastIndexOf('.');
                            string filenameNoExtension = extensionLocation < 0 ? fileName : fileName.Substring(0, extensionLocation);
                            doRename = CommonFileOperations.DetermineRename(fullPath, renameOption);
                            if (doRename == (int)RENAME_LOGIC.RENAME_FILE)
                            {
                                CommonFileOperations.RenameFile(fullPath, filenameNoExtension, extensionComp, outputPath, fileTime, timeCode, stationName, deviceName, companyName, renameOption);
                                MaintainLog.AddToLog("Renaming and extracting to destination: " + fileName, activityLog);
                            }
                            else
                            {
                                MaintainLog.AddToLog("Extracting to destination: " + fileName, activityLog);
                                string fileDownloadPath = outputPath + "\\" + fileName;
                                if (File.Exists(fileDownloadPath))
                                {
                                    File.Delete(fileDownloadPath);
                                }
                                File.Move(fullPath, fileDownloadPath);
                            }
                            downloaded = downloaded + 1;
                        }
                    }
                    else
                    {
                        // coordTime is filled only when the loop reaches the CFG entry, so entries
                        // that come before it in zipFiles are renamed with an empty time and later
                        // entries with the CFG time.
                        string coordTime = "";
                        foreach (string fullPath in zipFiles)
                        {
                            int doRename;
                            string fileName = Path.GetFileName(fullPath);
                            // In this branch the extension is upper-cased before it reaches
                            // RenameFile, while the branch above passes it in its original case.
                            string extensionComp = fullPath.Substring(fullPath.LastIndexOf('.') + 1);
                            extensionComp = extensionComp.ToUpper();
                            if (extensionComp == "CFG")
                            {
                                coordTime = CommonFileOperations.CFGReader(fullPath);
                                coordTime = CommonFileOperations.FormatCFGTime(coordTime);
                            }
                            int extensionLocation = fileName.LastIndexOf('.');
                            string filenameNoExtension = extensionLocation < 0 ? fileName : fileName.Substring(0, extensionLocation);
                            doRename = CommonFileOperations.DetermineRename(fullPath, renameOption);
                            if (doRename == (int)RENAME_LOGIC.RENAME_FILE)
                            {
                                string fullFileDownloadPath = CommonFileOperations.RenameFile(fullPath, filenameNoExtension, extensionComp, outputPath, coordTime, timeCode, stationName, deviceName, companyName, renameOption);
                                MaintainLog.AddToLog("Renaming and extracting to destination: " + fileName, activityLog);
                                // Only this branch sets each placed file's last-write time to the
                                // current time.
                                File.SetLastWriteTime(fullFileDownloadPath, System.DateTime.Now);
                            }
                            else
                            {
                                MaintainLog.AddToLog("Extracting to destination: " + fileName, activityLog);
                                string fileDownloadPath = outputPath + "\\" + fileName;
                                if (File.Exists(fileDownloadPath))
                                {
                                    File.Delete(fileDownloadPath);
                                }
                                File.Move(fullPath, fileDownloadPath);
                                File.SetLastWriteTime(fileDownloadPath, System.DateTime.Now);
                            }
                            downloaded = downloaded + 1;
                        }
                    }
                }
            }
            return downloaded;
        }

        /// <summary>
        /// Handles every extension other than CFF, CFG, DAT, INF and HDR, and hands ZIP files to
        /// DownloadZIP. In TRIG mode the listing time must be strictly later than the task-file
        /// time before anything is downloaded; in SAVE mode that check already ran when the list
        /// was built. Returns the number of files placed in outputPath, which for a ZIP is the
        /// number of files extracted.
        /// </summary>
        private int DownloadNONCOMTRADE(FtpClient conn, string localPath, string file, string fileTime, string filenameNoExtension, string extension)
        {
            int downloaded = 0;
            if (turboOption == "0")
            {
                MaintainLog.AddToLog("Evaluating: " + file, activityLog);
                long fileTimeCalc = CommonFileOperations.GetUNIXTime(fileTime);
                long taskFileTimeCalc = CommonFileOperations.GetUNIXTime(taskFileTime);
                if (fileTimeCalc > taskFileTimeCalc)
                {
                    // The extension arrives upper-cased from FTP_DownloadFiles, so 'a.zip' matches
                    // here.
                    if (extension == "ZIP")
                    {
                        downloaded = downloaded + DownloadZIP(conn, localPath, file, fileTime);
                    }
                    else
                    {
                        string filePath = localPath + "\\" + file;
                        conn.DownloadFile(filePath, file);
                        int testFile = FTPFileOperations.TestDownload(filePath, activityLog);
                        if (testFile == 1)
                        {
                            int rename = CommonFileOperations.DetermineRename(file, renameOption);
                            if (rename == (int)RENAME_LOGIC.RENAME_FILE)
                            {
                                CommonFileOperations.RenameFile(filePath, filenameNoExtension, extension, outputPath, fileTime, timeCode, stationName, deviceName, companyName, renameOption);
                                MaintainLog.AddToLog("Renaming: " + file, activityLog);
                            }
                            else
                            {
                                string fileDownloadPath = outputPath + "\\" + file;
                                if (File.Exists(fileDownloadPath))
                                {
                                    File.Delete(fileDownloadPath);
                                }
                                File.Move(filePath, fileDownloadPath);
                            }
                            downloaded = downloaded + 1;
                        }
                    }
                    // finalFileTime advances as soon as the time check passes, even if the
                    // download test then fails or the ZIP places nothing.
                    finalFileTime = FTPFileOperations.GetFinalTime(fileTimeCalc, fileTime, finalFileTime, lineElements);
                }
                else
                {
                    MaintainLog.AddToLog(file + " is older then the time specified in the task file, this file will not be downloaded.", activityLog);
                }
            }
            // This branch has no time check, and finalFileTime advances after every attempt,
            // whether or not the file was placed.
            if (turboOption == "1")
            {
                if (extension == "ZIP")
                {
                    downloaded = downloaded + DownloadZIP(conn, localPath, file, fileTime);
                }
                else
                {
                    MaintainLog.AddToLog("Downloading: " + file, activityLog);
                    string filePath = localPath + "\\" + file;
                    conn.DownloadFile(filePath, file);
                    int testFile = FTPFileOperations.TestDownload(filePath, activityLog);
                    if (testFile == 1)
                    {
                        int rename = CommonFileOperations.DetermineRename(file, renameOption);
                        if (rename == (int)RENAME_LOGIC.RENAME_FILE)
                        {
                            CommonFileOperations.RenameFile(filePath, filenameNoExtension, extension, outputPath, fileTime, timeCode, stationName, deviceName, companyName, renameOption);
                            MaintainLog.AddToLog("Renaming: " + file, activityLog);
                        }
                        else
                        {
                            string fileDownloadPath = outputPath + "\\" + file;
                            if (File.Exists(fileDownloadPath))
                            {
                                File.Delete(fileDownloadPath);
                            }
                            File.Move(filePath, fileDownloadPath);
                        }
                        downloaded = downloaded + 1;
                    }
                }
                finalFileTime = FTPFileOperations.GetFinalTime(CommonFileOperations.GetUNIXTime(fileTime), fileTime, finalFileTime, lineElements);
            }
            return downloaded;
        }

        /// <summary>
        /// Fetches the DAT file itself and then the HDR and INF files that CheckFileName finds for
        /// it in fileList, staging each one in the current directory. Every file uses the rename
        /// decision made for the CFG (isRename) and the CFG's trigger time, with the extension
        /// forced to DAT, HDR or INF, so the files of a renamed record keep matching names. Returns
        /// how many files got a TestDownload result of 1.
        /// </summary>
        private int DownloadRestOfRecord(FtpClient conn, string file, string possibleCFG, string cfgDownloadPath, string filenameNoExtension, string triggerTime, List<string> fileList, int isRename)
        {
            int downloadCount = 0;
            string localPath = Directory.GetCurrentDirectory();
            MaintainLog.AddToLog("Downloading: " + file, activityLog);
            string datDownloadPath = localPath + "\\" + file;
            conn.DownloadFile(datDownloadPath, file);
            int testDownload = FTPFileOperations.TestDownload(datDownloadPath, activityLog);
            if (testDownload == 1)
            {
                if (isRename == (int)RENAME_LOGIC.RENAME_FILE)
                {
                    MaintainLog.AddToLog("Renaming: " + file, activityLog);
                    CommonFileOperations.RenameFile(datDownloadPath, filenameNoExtension, "DAT", outputPath, triggerTime, timeCode, stationName, deviceName, companyName, renameOption);
                }
                else
                {
                    string fileDownloadPath = outputPath + "\\" + file;
                    if (File.Exists(fileDownloadPath))
                    {
                        File.Delete(fileDownloadPath);
                    }
                    File.Move(datDownloadPath, fileDownloadPath);
                }
                downloadCount = downloadCount + 1;
            }
            // An empty string from CheckFileName means no HDR partner was listed, and the step is
            // skipped without a log line.
            string possibleHDR = CommonFileOperations.CheckFileName(file, ".HDR", fileList);
            if (possibleHDR.Length > 0)
            {
                MaintainLog.AddToLog("Downloading: " + possibleHDR, activityLog);
                string hdrDownloadPath = localPath + "\\" + possibleHDR;
                conn.DownloadFile(hdrDownloadPath, possibleHDR);
                testDownload = FTPFileOperations.TestDownload(hdrDownloadPath, activityLog);
                if (testDownload == 1)
                {
                    if (isRename == (int)RENAME_LOGIC.RENAME_FILE)
                    {
                        CommonFileOperations.RenameFile(hdrDownloadPath, filenameNoExtension, "HDR", outputPath, triggerTime, timeCode, stationName, deviceName, companyName, renameOption);
                        MaintainLog.AddToLog("Renaming: " + possibleHDR, activityLog);
                    }
                    else
                    {
                        string fileDownloadPath = outputPath + "\\" + possibleHDR;
                        if (File.Exists(fileDownloadPath))
                        {
                            File.Delete(fileDownloadPath);
                        }
                        File.Move(hdrDownloadPath, fileDownloadPath);
                    }
                    downloadCount = downloadCount + 1;
                }
            }
            string possibleINF = CommonFileOperations.CheckFileName(file, ".INF", fileList);
            if (possibleINF.Length > 0)
            {
                MaintainLog.AddToLog("Downloading: " + possibleINF, activityLog);
                string infDownloadPath = localPath + "\\" + possibleINF;
                conn.DownloadFile(infDownloadPath, possibleINF);
                testDownload = FTPFileOperations.TestDownload(infDownloadPath, activityLog);
                if (testDownload == 1)
                {
                    if (isRename == (int)RENAME_LOGIC.RENAME_FILE)
                    {
                        CommonFileOperations.RenameFile(infDownloadPath, filenameNoExtension, "INF", outputPath, triggerTime, timeCode, stationName, deviceName, companyName, renameOption);
                        MaintainLog.AddToLog("Renaming: " + possibleINF, activityLog);
                    }
                    else
                    {
                        string fileDownloadPath = outputPath + "\\" + possibleINF;
                        if (File.Exists(fileDownloadPath))
                        {
                            File.Delete(fileDownloadPath);
                        }
                        File.Move(infDownloadPath, fileDownloadPath);
                    }
                    downloadCount = downloadCount + 1;
                }
            }
            return downloadCount;
        }

        /// <summary>
        /// Runs once for each DAT file, and a DAT with no matching CFG in fileList is not
        /// downloaded. The CFG is fetched first because in TRIG mode its content time decides
        /// whether the whole record is newer than the task-file time; an older or unreadable CFG is
        /// deleted and the DAT, HDR and INF are never fetched. In SAVE mode the CFG time is used
        /// only for renaming. Returns one for the CFG plus whatever DownloadRestOfRecord placed,
        /// for example 3 for a record with CFG, DAT and HDR but no INF.
        /// </summary>
        private int DownloadCOMTRADE(FtpClient conn, string file, List<string> fileList, string filenameNoExtension, string fileTime)
        {
            int downloadCount = 0;
            string localPath = Directory.GetCurrentDirectory();
            if (turboOption == "0")
            {
                string possibleCFG = CommonFileOperations.CheckFileName(file, ".CFG", fileList);
                if (possibleCFG.Length > 0)
                {
                    MaintainLog.AddToLog("Evaluating: " + possibleCFG, activityLog);
                    string cfgDownloadPath = localPath + "\\" + possibleCFG;
                    conn.DownloadFile(cfgDownloadPath, possibleCFG);
                    int testDownload = FTPFileOperations.TestDownload(cfgDownloadPath, activityLog);
                    if (testDownload == 1)
                    {
                        string cfgTime = CommonFileOperations.CFGReader(cfgDownloadPath);
                        cfgTime = CommonFileOperations.FormatCFGTime(cfgTime);
                        long fileTimeCalc = CommonFileOperations.GetUNIXTime(cfgTime);
                        long taskFileTimeCalc = CommonFileOperations.GetUNIXTime(taskFileTime);
                        if (fileTimeCalc > taskFileTimeCalc)
                        {
                            // The rename decision is made once, from the CFG's local path, and
                            // reused for every other file of the record.
                            int isRename = CommonFileOperations.DetermineRename(cfgDownloadPath, renameOption);
                            if (isRename == (int)RENAME_LOGIC.RENAME_FILE)
                            {
                                MaintainLog.AddToLog("Renaming: " + possibleCFG, activityLog);
                                CommonFileOperations.RenameFile(cfgDownloadPath, filenameNoExtension, "CFG", outputPath, cfgTime, timeCode, stationName, deviceName, companyName, renameOption);
                            }
                            else
                            {
                                string fileDownloadPath = outputPath + "\\" + possibleCFG;
                                if (File.Exists(fileDownloadPath))
                                {
                                    File.Delete(fileDownloadPath);
                                }
                                File.Move(cfgDownloadPath, fileDownloadPath);
                            }
                            downloadCount = downloadCount + 1;
                            // The rest of the record is named with cfgTime, and in this mode
                            // finalFileTime also advances from the CFG time.
                            downloadCount = downloadCount + DownloadRestOfRecord(conn, file, possibleCFG, cfgDownloadPath, filenameNoExtension, cfgTime, fileList, isRename);
                            finalFileTime = FTPFileOperations.GetFinalTime(fileTimeCalc, cfgTime, finalFileTime, lineElements);
                        }
                        else
                        {
                            if (fileTimeCalc != 0)
                            {
                                MaintainLog.AddToLog(possibleCFG + " is older then the time specified in the task file, this file will be deleted and the rest of the record will not be downloaded.", activityLog);
                            }
                            else
                            {
                                MaintainLog.AddToLog(possibleCFG + " the date and time field in this file are not in the proper format, this file will be deleted and the rest of this record will not be downloaded.", activityLog);
                            }
                            File.Delete(cfgDownloadPath);
                        }
                    }
                    else
                    {
                        // A failed CFG download ends handling of the record with no further
                        // attempt.
                        MaintainLog.AddToLog("Unable to download " + possibleCFG, activityLog);
                    }
                }
                else
                {
                    MaintainLog.AddToLog("There is no CFG file to correspond with this DAT file " + file + " this record will not be downloaded.", activityLog);
                }
            }

            if (turboOption == "1")
            {
                string possibleCFG = CommonFileOperations.CheckFileName(file, ".CFG", fileList);
                if (possibleCFG.Length > 0)
                {
                    MaintainLog.AddToLog("Downloading: " + possibleCFG, activityLog);
                    string cfgDownloadPath = localPath + "\\" + possibleCFG;
                    conn.DownloadFile(cfgDownloadPath, possibleCFG);
                    // If the CFG test fails in this mode, nothing is logged and the rest of the
                    // record is skipped.
                    int testDownload = FTPFileOperations.TestDownload(cfgDownloadPath, activityLog);
                    if (testDownload == 1)
                    {
                        string cfgTime = CommonFileOperations.CFGReader(cfgDownloadPath);
                        cfgTime = CommonFileOperations.FormatCFGTime(cfgTime);
                        int isRename = CommonFileOperations.DetermineRename(cfgDownloadPath, renameOption);
                        if (isRename == (int)RENAME_LOGIC.RENAME_FILE)
                        {
                            MaintainLog.AddToLog("Renaming: " + possibleCFG, activityLog);
                            CommonFileOperations.RenameFile(cfgDownloadPath, filenameNoExtension, "CFG", outputPath, cfgTime, timeCode, stationName, deviceName, companyName, renameOption);
                        }
                        else
                        {
                            string fileDownloadPath = outputPath + "\\" + possibleCFG;
                            if (File.Exists(fileDownloadPath))
                            {
                                File.Delete(fileDownloadPath);
                            }
                            File.Move(cfgDownloadPath, fileDownloadPath);
                        }
                        downloadCount = downloadCount + 1;
                        downloadCount = downloadCount + DownloadRestOfRecord(conn, file, possibleCFG, cfgDownloadPath, filenameNoExtension, cfgTime, fileList, isRename);
                        // Unlike TRIG mode, finalFileTime advances here from the DAT's listing
                        // time instead of the CFG time.
                        finalFileTime = FTPFileOperations.GetFinalTime(CommonFileOperations.GetUNIXTime(fileTime), fileTime, finalFileTime, lineElements);
                    }
                }
                else
                {
                    MaintainLog.AddToLog("There is no CFG file to correspond with this DAT file " + file + " this record will not be downloaded.", activityLog);
                }
            }
            return downloadCount;
        }

        /// <summary>
        /// Handles names without a dot, using the same TRIG/SAVE split as DownloadNONCOMTRADE. It
        /// returns true, and advances finalFileTime, only for a file whose TestDownload result was
        /// 1. When the file is renamed, the whole name is used as the base and 'TLR' is passed as
        /// the extension.
        /// </summary>
        private bool DownloadNoExtension(FtpClient conn, string file, string fileTime)
        {
            bool downloaded = false;
            string localPath = Directory.GetCurrentDirectory();
            if (turboOption == "0")
            {
                string downloadLog = "Evaluating: " + file;
                MaintainLog.AddToLog(downloadLog, activityLog);
                long fileTimeCalc = CommonFileOperations.GetUNIXTime(fileTime);
                long taskFileTimeCalc = CommonFileOperations.GetUNIXTime(taskFileTime);
                if (fileTimeCalc > taskFileTimeCalc)
                {
                    string filePath = localPath + "\\" + file;
                    conn.DownloadFile(filePath, file);
                    int testFile = FTPFileOperations.TestDownload(filePath, activityLog);
                    if (testFile == 1)
                    {
                        downloaded = true;
                        int rename = CommonFileOperations.DetermineRename(file, renameOption);
                        if (rename == (int)RENAME_LOGIC.RENAME_FILE)
                        {
                            CommonFileOperations.RenameFile(filePath, file, "TLR", outputPath, fileTime, timeCode, stationName, deviceName, companyName, renameOption);
                            downloadLog = "Downloading and renaming: " + file;
                        }
                        else
                        {
                            downloadLog = "Downloading: " + file;
                            string fileDownloadPath = outputPath + "\\" + file;
                            if (File.Exists(fileDownloadPath))
                            {
                                File.Delete(fileDownloadPath);
                            }
                            File.Move(filePath, fileDownloadPath);
                        }
                        // A single log line is written after the move, worded by whether a rename
                        // happened.
                        MaintainLog.AddToLog(downloadLog, activityLog);
                        finalFileTime = FTPFileOperations.GetFinalTime(fileTimeCalc, fileTime, finalFileTime, lineElements);
                    }
                }
                else
                {
                    downloadLog = file + " is older then the time specified in the task file, this file will not be downloaded.";
                    MaintainLog.AddToLog(downloadLog, activityLog);
                }
            }
            if (turboOption == "1")
            {
                MaintainLog.AddToLog("Downloading: " + file, activityLog);
                string filePath = localPath + "\\" + file;
                conn.DownloadFile(filePath, file);
                int testFile = FTPFileOperations.TestDownload(filePath, activityLog);
                if (testFile == 1)
                {
                    downloaded = true;
                    int rename = CommonFileOperations.DetermineRename(file, renameOption);
                    if (rename == (int)RENAME_LOGIC.RENAME_FILE)
                    {
                        CommonFileOperations.RenameFile(filePath, file, "TLR", outputPath, fileTime, timeCode, stationName, deviceName, companyName, renameOption);
                        MaintainLog.AddToLog("Renaming: " + file, activityLog);
                    }
                    else
                    {
                        string fileDownloadPath = outputPath + "\\" + file;
                        if (File.Exists(fileDownloadPath))
                        {
                            File.Delete(fileDownloadPath);
                        }
                        File.Move(filePath, fileDownloadPath);
                    }
                    finalFileTime = FTPFileOperations.GetFinalTime(CommonFileOperations.GetUNIXTime(fileTime), fileTime, finalFileTime, lineElements);
                }
            }
            return downloaded;
        }


        /// <summary>
        /// Walks a directory tree depth-first, adding only entries whose type name is 'File' and
        /// recursing into every other entry except '.' and '..'; it only appends to the list and
        /// never clears it.
        /// </summary>
        private void GetDirectoryListingR(FluentFTP.FtpClient client, string directory, ref List<FtpListItem> directoryListing)
        {
            foreach (FtpListItem item in client.GetListing(directory))
            {
                if (item.Type.ToString() == "File")
                {
                    directoryListing.Add(item);
                }

                else if (item.Name != "." && item.Name != "..")
                    GetDirectoryListingR(client, item.FullName, ref directoryListing);
            }
        }

        /// <summary>
        /// Lists one folder without recursion and appends every entry, folders included;
        /// FTP_DownloadFiles filters the entries down to files and clears the list between remote
        /// paths.
        /// </summary>
        private void GetDirectoryListing(FluentFTP.FtpClient client, string directory, ref List<FtpListItem> directoryListing)
        {

            directoryListing.AddRange(client.GetListing(directory));
        }

        /// <summary>
        /// Must run before FTP_DownloadFiles. Splits the task line on commas and needs at least 15
        /// fields because index 14 is read; field 0 is not used. A blank time code, station,
        /// company or output path falls back to BaseClass.myHeaders, and a blank device becomes
        /// empty. Blankness is tested before trimming, so a field of only spaces counts as filled
        /// and ends up empty after Trim.
        /// </summary>
        public void FTP_LineParser()
        {
            lineElements = line.Split(',');
            IPaddress = lineElements[1].Trim();
            portNumber = lineElements[2].Trim();
            if (lineElements[3].Length > 0)
            {
                timeCode = lineElements[3].Trim();
            }
            if (lineElements[3].Length == 0)
            {
                timeCode = BaseClass.myHeaders.timeCode;
            }
            if (lineElements[4].Length > 0)
            {
                stationName = lineElements[4].Trim();
            }
            if (lineElements[5].Length > 0)
            {
                deviceName = lineElements[5].Trim();
            }
            if (lineElements[5].Length == 0)
            {
                deviceName = "";
            }
            if (lineElements[4].Length == 0)
            {
                stationName = BaseClass.myHeaders.stationName;
            }
            if (lineElements[6].Length > 0)
            {
                companyName = lineElements[6].Trim();
            }
            if (lineElements[6].Length == 0)
            {
                companyName = BaseClass.myHeaders.companyName;
            }
            if (lineElements[7].Length > 0)
            {
                outputPath = lineElements[7].Trim();
            }
            if (lineElements[7].Length == 0)
            {
                outputPath = BaseClass.myHeaders.outputPath;
            }
            // For example, '*data/events|/logs' gives two entries, '*data/events' and '/logs'.
            remotePaths = lineElements[8].Trim().Split('|');
            taskFileTime = lineElements[9].Trim();
            // A '*' keeps the previous extensionlist and sets isStar instead of splitting the
            // field.
            if (lineElements[10].Trim() != "*")
            {
                extensionlist = lineElements[10].Trim().Split('|');
                isStar = 0;
            }
            else
            {
                isStar = 1;
            }
            renameOption = lineElements[11].Trim();
            // TRIG maps to '0' and SAVE to '1'. Any other value leaves turboOption as it was, and
            // while it holds neither value, none of the branches that test it run.
            if (lineElements[12].Trim() == "TRIG")
            {
                turboOption = "0";
            }
            if (lineElements[12].Trim() == "SAVE")
            {
                turboOption = "1";
            }
            username = lineElements[13].Trim();
            password = lineElements[14].Trim();
        }

        /// <summary>
        /// Runs the download for the parsed line and returns the time to record for it:
        /// finalFileTime after a clean run, or the unchanged task-file time if any exception
        /// reached the outer catch. The connection, the listings and every remote path share one
        /// try block, so an exception stops all remaining paths. Progress-tracker and health-log
        /// lines are written in finally, so they appear whether or not the connection succeeded.
        /// </summary>
        public string FTP_DownloadFiles(int sslFlag, string healthLog)
        {
            List<string> fileList = new List<string>();

            List<FtpListItem> directoryListing = new List<FtpListItem>();
            // Holds the time of each fileList entry at the same index; it starts with 1000 slots
            // and doubles when full.
            string[] fileTimeList = new string[1000];
            string localPath = Directory.GetCurrentDirectory();
            string progressTracker = localPath + "\\ProgressTracker.txt";
            string file = "";
            string fileTime = "";
            string path = "";
            // With 16 fields, the returned time starts from the task-file time instead of the time
            // given to the constructor.
            if (lineElements.Length == 16)
            {
                finalFileTime = taskFileTime;
            }
            string filesProcessed = "";
            int filesDownloaded = 0;
            int connectionProblem = 0;
            // Set to 1 when a forced LIST or the custom parser was used, so the parser is switched
            // back to Auto after that path.
            int segment = 0;
            int successfulDownload = 0;
            int fileList_Index = 0;
            int evalExceptions = 0;
            int passedConnect = 0;
            // Counts file entries in the current path's listing; it is reset for each path and
            // helps decide whether to try the custom parser.
            int customParse = 0;
            int pathFailed = 0;
            // Counts file entries across all paths for the progress tracker, next to the number
            // actually downloaded.
            int storageCounter = 0;
            try
            {
                using (FluentFTP.FtpClient conn = new FluentFTP.FtpClient(IPaddress, username, password))
                {
                    // A non-numeric port throws here and lands in the general catch, which marks a
                    // connection problem.
                    int port = int.Parse(portNumber);
                    conn.Port = port;
                    if (sslFlag == 1)
                    {
                        // When sslFlag is 1, explicit TLS is requested and any server certificate
                        // is accepted.
                        conn.EncryptionMode = FtpEncryptionMode.Explicit;
                        conn.ValidateAnyCertificate = true;
                    }
                    conn.Connect();
                    MaintainLog.AddToLog("Successfully connected to: " + IPaddress + ":" + portNumber, activityLog);
                    // Health-log entries are comma-separated: company, station, device, local
                    // time, then the event text.
                    if (isRemote == 1 && noLogs == 0)
                    {
                        MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + System.DateTime.Now.ToString() + ",Successful Connection", healthLog);
                    }
                    // Records that Connect succeeded; finally uses it to choose between a
                    // failed-connection entry and a closed-connection entry.
                    passedConnect = 1;
                    foreach (string exactLocation in remotePaths)
                    {
                        if (exactLocation.Length == 0)
                            continue;
                        // The working directory is reset to root for each path because the
                        // previous path left it changed.
                        conn.SetWorkingDirectory("/");
                        string dataSegment;
                        if (exactLocation[0] == '*')
                        {
                            dataSegment = exactLocation.Substring(1, exactLocation.Length - 1);
                        }
                        else
                        {
                            dataSegment = exactLocation;
                        }
                        if (dataSegment.Length == 0 || dataSegment[0] != '/')
                        {
                            dataSegment = "/" + dataSegment;
                        }
                        path = "ftp://" + IPaddress + dataSegment;
                        pathFailed = 0;
                        if (conn.DirectoryExists(dataSegment))
                        {
                            MaintainLog.AddToLog("Successfully connected to: " + path, activityLog);
                            dataSegment = dataSegment + "/";
                            conn.SetWorkingDirectory(dataSegment);
                            //Directory Listings without recursion with alternate listing options, used to call custom parser if the default listing fails or files are not found with the standard listing method.
                            try
                            {
                                GetDirectoryListing(conn, dataSegment, ref directoryListing);
                            }

                            catch (Exception ex)
                            {
                                MaintainLog.AddToLog("Exception caught during file listing, checking to see if it is a syntax exception.", activityLog);
                                // The log prefix does not affect the Contains test. Only a message
                                // containing that syntax-error text triggers a forced LIST of the
                                // working directory; any other listing exception is logged and
                                // otherwise ignored, and the listing stays as it was.
                                if (("Exception encountered in FTP connection, please see exception error details: " + ex.Message).Contains("Syntax error in parameters or arguments"))
                                {
                                    MaintainLog.AddToLog("Syntax exception detected, attempting to force LIST command.", activityLog);
                                    directoryListing.AddRange(conn.GetListing(null, FtpListOption.ForceList));
                                    segment = 1;
                                }
                            }
                            foreach (FtpListItem listFile in directoryListing)
                            {
                                // Type is compared through its name, so only entries of type File
                                // are considered; folders and links are ignored at this level.
                                string fileType = listFile.Type.ToString();
                                MaintainLog.AddToLog("Checking if " + listFile + " is a file.", activityLog);
                                if (fileType == "File")
                                {
                                    customParse = customParse + 1;
                                    storageCounter = storageCounter + 1;
                                    file = listFile.FullName.ToString();
                                    // The DateTime from Modified is kept as text and later parsed
                                    // by GetUNIXTime, so its format follows the current culture's
                                    // ToString.
                                    fileTime = listFile.Modified.ToString();
                                    // Only the part after the last '/' is kept, so names are used
                                    // relative to the working directory.
                                    file = file.Substring(file.LastIndexOf("/") + 1);
                                    int evalExtension = CommonFileOperations.EvaluateFileExtension(file, activityLog, extensionlist, isStar);
                                    int evalTime = 0;
                                    // In TRIG mode every file with an accepted extension is listed
                                    // and the handlers check the times; in SAVE mode the listing
                                    // time is checked here.
                                    if (turboOption == "0")
                                    {
                                        evalTime = 1;
                                    }
                                    if (turboOption == "1")
                                    {
                                        evalTime = EvaluateFTPFileTime(file, fileTime);
                                    }
                                    if (evalExtension == 1 && evalTime == 1)
                                    {
                                        // The name is rebuilt from everything up to the last dot
                                        // plus the extension that GetExtension returns.
                                        if (file.Contains('.'))
                                        {
                                            string extension = CommonFileOperations.GetExtension(file);
                                            int location = file.LastIndexOf(".");
                                            file = file.Substring(0, location) + "." + extension;
                                        }
                                        MaintainLog.AddToLog("Adding " + file + " to potential download list.", activityLog);
                                        fileList.Add(file);
                                        // For example, adding the 1001st file finds index 1000
                                        // equal to the length, so the array grows to 2000 before
                                        // the time is stored.
                                        if (fileList_Index == fileTimeList.Length)
                                            Array.Resize(ref fileTimeList, fileList_Index * 2);
                                        fileTimeList[fileList_Index] = fileTime;
                                        fileList_Index = fileList_Index + 1;
                                    }
                                }
                            }
                            // The custom parser is tried only when nothing was accepted and the
                            // listing was either empty or held exactly one file entry; any files
                            // it finds replace fileList and fileTimeList.
                            if (fileList_Index == 0 && (directoryListing.Count == 0 || customParse == 1))
                            {
                                CustomParser(conn, fileList_Index, out fileList, out fileTimeList);
                                segment = 1;
                            }
                            // evalExceptions moves through fileTimeList in step with this loop, so
                            // each file gets the time stored at its own position.
                            foreach (string filenameAndPath in fileList)
                            {
                                if (filenameAndPath.Contains('.'))
                                {
                                    string extension = CommonFileOperations.GetExtension(filenameAndPath);
                                    extension = extension.ToUpper();
                                    int extensionLocation = filenameAndPath.LastIndexOf('.');
                                    string filenameNoExtension = filenameAndPath.Substring(0, extensionLocation);
                                    if (extension == "CFF")
                                    {
                                        // A CFF file adds one when kept, while a DAT record adds
                                        // however many of its files were placed.
                                        bool downloaded = DownloadCFF(conn, filenameAndPath, filenameNoExtension, extension, fileTimeList[evalExceptions]);
                                        if (downloaded)
                                        {
                                            filesDownloaded = filesDownloaded + 1;
                                        }
                                    }
                                    if (extension == "DAT")
                                    {
                                        filesDownloaded = filesDownloaded + DownloadCOMTRADE(conn, filenameAndPath, fileList, filenameNoExtension, fileTimeList[evalExceptions]);
                                    }
                                    // CFG, INF and HDR files are skipped here because
                                    // DownloadCOMTRADE fetches them together with their DAT.
                                    if (extension != "CFF" && extension != "CFG" && extension != "DAT" && extension != "INF" && extension != "HDR")
                                    {
                                        // ZIP and every other remaining extension go to
                                        // DownloadNONCOMTRADE, with the current directory as the
                                        // staging folder.
                                        filesDownloaded = filesDownloaded + DownloadNONCOMTRADE(conn, localPath, filenameAndPath, fileTimeList[evalExceptions], filenameNoExtension, extension);
                                    }
                                }
                                else
                                {
                                    bool downloaded = DownloadNoExtension(conn, filenameAndPath, fileTimeList[evalExceptions]);
                                    if (downloaded)
                                    {
                                        filesDownloaded = filesDownloaded + 1;
                                    }
                                }
                                evalExceptions = evalExceptions + 1;
                            }
                            // Switches listing back to automatic parsing so that the next path
                            // does not reuse the custom parser.
                            if (segment != 0)
                            {
                                conn.ListingParser = FtpParser.Auto;
                                segment = 0;
                            }
                        }
                        else
                        {
                            pathFailed = 1;
                            MaintainLog.AddToLog("Failed to connect to: " + path, activityLog);
                        }
                        if (pathFailed != 1)
                        {
                            CommonFileOperations.LogConnectionResults(filesDownloaded, activityLog);
                        }
                        // Per-path counters and lists are reset so the next remote path starts
                        // empty, while the running total keeps the downloads.
                        successfulDownload = successfulDownload + filesDownloaded;
                        filesDownloaded = 0;
                        customParse = 0;
                        fileList_Index = 0;
                        evalExceptions = 0;
                        dataSegment = "";
                        fileList.Clear();
                        directoryListing.Clear();
                        // Only the first 1000 slots are blanked, and the array keeps any larger
                        // size from an earlier resize.
                        for (int i = 0; i < 1000; i++)
                        {
                            fileTimeList[i] = "";
                        }

                    }
                }
            }
            catch (ObjectDisposedException ex)
            {
                // Each handled exception sets connectionProblem, which makes the method return the
                // task-file time instead of finalFileTime.
                MaintainLog.AddToLog("Exception throw on attempt to connect to device via FTP, please see exception error details: " + ex.Message, activityLog);
                connectionProblem = 1;
            }
            catch (TimeoutException ex)
            {
                MaintainLog.AddToLog("Timeout Exception throw, please see exception error details: " + ex.Message + " " + file, activityLog);
                connectionProblem = 1;
            }
            catch (Exception ex)
            {
                MaintainLog.AddToLog("Exception encountered in FTP connection, please see exception error details: " + ex.Message, activityLog);
                connectionProblem = 1;
            }

            finally
            {
                // If Connect never succeeded, a remote run writes a failed-connection entry to the
                // health log.
                if (passedConnect != 1)
                {
                    if (isRemote == 1 && noLogs == 0)
                    {
                        MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + System.DateTime.Now.ToString() + ",Connection Failed", healthLog);
                    }
                }
                if (connectionProblem == 1)
                {
                    filesProcessed = taskFileTime;
                    if (isRemote == 0)
                    {
                        // The progress line says Complete only for the last line of the task file,
                        // and after a failure the counts are written as N/A.
                        if (lineCount != totalLines)
                        {
                            MaintainLog.AddToLog(@"Running," + deviceName + @",N/A,N/A", progressTracker);
                        }
                        else
                        {
                            MaintainLog.AddToLog(@"Complete," + deviceName + @",N/A,N/A", progressTracker);
                        }
                    }
                    if (isRemote == 1 && passedConnect == 1 && noLogs == 0)
                    {
                        MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + System.DateTime.Now.ToString() + ",Exception Detected During Polling", healthLog);
                        MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + System.DateTime.Now.ToString() + ",Connection Closed", healthLog);
                    }
                }
                else
                {
                    // On success the progress line carries the number of file entries seen and the
                    // number downloaded, for example 'Running,<device>,12,4'.
                    filesProcessed = finalFileTime;
                    if (isRemote == 0)
                    {
                        if (lineCount != totalLines)
                        {
                            MaintainLog.AddToLog(@"Running," + deviceName + "," + storageCounter.ToString() + "," + successfulDownload.ToString(), progressTracker);
                        }
                        else
                        {
                            MaintainLog.AddToLog(@"Complete," + deviceName + "," + storageCounter.ToString() + "," + successfulDownload.ToString(), progressTracker);
                        }
                    }
                    if (isRemote == 1 && passedConnect == 1 && noLogs == 0)
                    {
                        MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + System.DateTime.Now.ToString() + ",Files Polled: " + successfulDownload.ToString(), healthLog);
                        MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + System.DateTime.Now.ToString() + ",Connection Closed", healthLog);
                    }
                }
            }
            return filesProcessed;
        }
    }
}
