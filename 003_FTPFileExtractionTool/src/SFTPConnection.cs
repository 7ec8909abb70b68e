/*
 * Connects to one SFTP device described by a comma-separated task line, finds files in each
 * configured remote directory, and copies the wanted ones into an output folder, either under
 * their own names or renamed. The constructor and SFTP_LineParser fill a set of static fields;
 * DownloadFiles then reads those fields. DownloadFiles opens the client and lists each directory,
 * recursing when the entry starts with '*'. It filters files by extension and, in SAVE mode, by
 * server modification time. Each kept file goes to DownloadCFF, DownloadCOMTRADE (which a DAT
 * entry starts and which also fetches the CFG, HDR and INF files), DownloadZIP or
 * DownloadNONCOMTRADE, depending on its extension. Every file is first written to a staging folder
 * and then moved or renamed into outputPath. The latest time handled comes back as a string, and
 * progress and health lines are written to logs in the finally block.
 */
using SYRAVIO.Comm;
using Renci.SshNet;
using Renci.SshNet.Common;
using Renci.SshNet.Sftp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace FTP_FileExtractionTool
{
    /// <summary>
    /// Every setting lives in static fields, so all instances share one set of values. Whatever the
    /// constructor or SFTP_LineParser writes for one device stays in place until the next device
    /// overwrites it.
    /// </summary>
    internal class SFTPConnection
    {
        /// <summary>
        /// Class instantiation
        /// </summary>
        /// <param name="bcactivityLog"></param>
        /// <param name="currentDevice"></param>
        /// <param name="totalDevices"></param>
        /// <param name="remoteFlag"></param>
        /// <param name="isLog"></param>
        /// <param name="setLimit"></param>
        /// <param name="setCounters"></param>
        public SFTPConnection(string bcactivityLog, int currentDevice, int totalDevices, int remoteFlag, int isLog, string setLimit, bool setCounters)
        {
            // activityLog is the log path that every method here writes its progress and skip
            // messages to.
            activityLog = bcactivityLog;
            // lineCount and totalLines are only compared in DownloadFiles' finally block, to pick
            // "Running" or "Complete" for the summary line. For example, device 3 of 5 writes
            // Running and device 5 of 5 writes Complete.
            lineCount = currentDevice;
            totalLines = totalDevices;
            // isRemote equal to 1 turns on health-log lines, and noLogs equal to 0 lets them be
            // written. Both are checked at connect time and again in finally.
            isRemote = remoteFlag;
            noLogs = isLog;

            // If setLimit is empty or not numeric, fileLimit keeps its current static value: 0 (no
            // limit) at start, or whatever an earlier device set. A value of "25" stops each
            // directory's download loop after 25 list entries.
            if (int.TryParse(setLimit, out int limit))
                fileLimit = limit;

            // counterSetter turns on the oldest/newest file tracking and the last-month file count
            // in DownloadFiles.
            counterSetter = setCounters;
        }

        /// <summary>
        /// Check to see if a file is within a certain time range when in turbo mode 1
        /// </summary>
        /// <param name="file"></param>
        /// <param name="fileTime"></param>
        /// <returns></returns>
        private int EvaluateSFTPFileTime(string file, string fileTime)
        {
            // Returns an int rather than a bool because DownloadFiles tests the result against 1.
            // It is only called in SAVE mode, while the directory is being listed, so an older
            // file never enters the download list.
            int useFile = 0;
            // fileTime is the server's LastWriteTime turned into a string. taskFileTime is the
            // cutoff taken from field 9 of the task line.
            long timeUNIX = CommonFileOperations.GetUNIXTime(fileTime);
            long userTimeUNIX = CommonFileOperations.GetUNIXTime(taskFileTime);

            // The comparison is strict, so a file stamped exactly at the cutoff is skipped and
            // logged.
            if (timeUNIX > userTimeUNIX)
                useFile = 1;

            else
                MaintainLog.AddToLog(file + " is older then the time specified in the task file, this file will not be downloaded.", activityLog);

            return useFile;
        }

        /// <summary>
        /// Download a CFF file, evaluate, format and rename
        /// </summary>
        /// <param name="client"></param>
        /// <param name="file"></param>
        /// <param name="fileTime"></param>
        /// <param name="filenameNoExtension"></param>
        /// <param name="extension"></param>
        /// <param name="finalDateTime"></param>
        /// <returns></returns>
        private bool DownloadCFF(SftpClient client, string file, string fileTime, string filenameNoExtension, string extension, ref string finalDateTime)
        {
            // The result is true only when the file reached outputPath, and DownloadFiles adds one
            // to its count for each true. A file older than the cutoff in TRIG mode returns false.
            bool fileDownloaded = false;

            // The current working directory is the staging area: the file is downloaded there in
            // full before it is moved or renamed.
            string localPath = Directory.GetCurrentDirectory();

            MaintainLog.AddToLog("Evaluating: " + file, activityLog);
            // Drops the remote directory part of the path, so "/rec/a/EV1.CFF" becomes "EV1.CFF".
            string fileItem = file.Substring(file.LastIndexOf('/') + 1);
            string filename = localPath + "\\" + fileItem;

            // File.Create overwrites any staged file left behind with the same name.
            using (Stream fileStream = File.Create(filename))
            {
                client.DownloadFile(file, fileStream);
                fileStream.Close();
            }

            // TRIG mode: the trigger time is stored inside the file, so the whole file has to be
            // downloaded before it can be compared with the cutoff.
            if (turboOption == "0")
            {
                // The trigger time is read from the staged file's content and then reformatted so
                // that GetUNIXTime can parse it.
                string fileCFGTest = CommonFileOperations.CFFReader(filename);
                fileCFGTest = CommonFileOperations.FormatCFGTime(fileCFGTest);
                long timeUNIXCFG = CommonFileOperations.GetUNIXTime(fileCFGTest);
                long userTimeUNIX = CommonFileOperations.GetUNIXTime(taskFileTime);

                // Only a trigger time strictly after the cutoff is kept. An older file is deleted
                // from staging so it does not stay in the working directory.
                if (timeUNIXCFG > userTimeUNIX)
                {
                    fileDownloaded = true;

                    // Whether to rename is decided from the remote path and the task line's rename
                    // option.
                    if (CommonFileOperations.DetermineRename(file, renameOption) == (int)RENAME_LOGIC.RENAME_FILE)
                    {
                        // The trigger time read from the file, not the server time, is passed in
                        // for naming. RenameFile receives the staged path and is expected to place
                        // the result in outputPath.
                        CommonFileOperations.RenameFile(filename, filenameNoExtension, extension, outputPath, fileCFGTest, timeCode, stationName, deviceName, companyName, renameOption);
                        MaintainLog.AddToLog("Downloading and renaming: " + file, activityLog);
                    }

                    else
                    {
                        MaintainLog.AddToLog("Downloading: " + file, activityLog);
                        // Without renaming, the file keeps its own name inside outputPath.
                        string resultFile = outputPath + "\\" + fileItem;

                        if (File.Exists(resultFile))
                        {
                            // Any existing output file is removed first, because File.Move(string,
                            // string) throws when the destination already exists.
                            File.Delete(resultFile);
                        }

                        File.Move(filename, resultFile);
                    }
                    // GetFinalTime returns the trigger-time string only when it is later than the
                    // current tracker. For example, a tracker at 10:00 and a trigger at 11:00 give
                    // 11:00, and the reverse leaves 10:00.
                    finalDateTime = SFTPFileOperations.GetFinalTime(timeUNIXCFG, fileCFGTest, finalDateTime);
                }
                else
                {
                    MaintainLog.AddToLog(file + " is older then the time specified in the task file, this file will be deleted and the rest of the record will not be downloaded.", activityLog);
                    File.Delete(filename);
                }
            }

            // SAVE mode: the time filter already ran during listing, so every CFF that reaches
            // this point is kept. If turboOption is neither "0" nor "1", neither block runs, the
            // staged file stays where it is and false is returned.
            if (turboOption == "1")
            {
                fileDownloaded = true;
                // In SAVE mode the trigger time is still read, but only so that a renamed file can
                // carry it.
                string fileCFGTest = CommonFileOperations.CFFReader(filename);
                fileCFGTest = CommonFileOperations.FormatCFGTime(fileCFGTest);

                if (CommonFileOperations.DetermineRename(file, renameOption) == (int)RENAME_LOGIC.RENAME_FILE)
                {
                    CommonFileOperations.RenameFile(filename, filenameNoExtension, extension, outputPath, fileCFGTest, timeCode, stationName, deviceName, companyName, renameOption);
                    MaintainLog.AddToLog("Downloading and renaming: " + file, activityLog);
                }

                else
                {
                    MaintainLog.AddToLog("Downloading: " + file, activityLog);
                    string resultFile = outputPath + "\\" + fileItem;

                    if (File.Exists(resultFile))
                    {
                        File.Delete(resultFile);
                    }

                    File.Move(filename, resultFile);
                }

                // In SAVE mode the tracker moves by the server's modification time instead of the
                // trigger time.
                long timeUNIXTracker = CommonFileOperations.GetUNIXTime(fileTime);
                finalDateTime = SFTPFileOperations.GetFinalTime(timeUNIXTracker, fileTime, finalDateTime);
            }

            return fileDownloaded;
        }

        /// <summary>
        /// Download the rest of the record for a COMTRADE event, evaluate, format and rename
        /// </summary>
        /// <param name="client"></param>
        /// <param name="file"></param>
        /// <param name="possibleCFG"></param>
        /// <param name="cfgDestination"></param>
        /// <param name="filenameNoExtension"></param>
        /// <param name="triggerTime"></param>
        /// <param name="fileList"></param>
        /// <param name="isRename"></param>
        /// <returns></returns>
        private int DownloadRestOfRecord(SftpClient client, string file, string possibleCFG, string cfgDestination, string filenameNoExtension, string triggerTime, List<string> fileList, int isRename)
        {
            // The CFG file has already been placed by DownloadCOMTRADE when this runs. Here the
            // DAT file named by file is fetched, then HDR and INF companions if fileList holds
            // them.
            string localPath = Directory.GetCurrentDirectory();
            // The count starts at 0 and ends between 1 (DAT only) and 3 (DAT, HDR and INF).
            int numFilesDownloaded = 0;

            //DAT File only
            MaintainLog.AddToLog("Downloading: " + file, activityLog);
            string fileItem = file.Substring(file.LastIndexOf('/') + 1);
            string filename = localPath + "\\" + fileItem;

            using (Stream fileStream = File.Create(filename))
            {
                client.DownloadFile(file, fileStream);
                fileStream.Close();
            }

            // isRename was decided once from the CFG file. Every file of the record therefore gets
            // the same treatment and the same base name and trigger time, so renamed companions
            // stay matched.
            if (isRename == (int)RENAME_LOGIC.RENAME_FILE)
            {
                MaintainLog.AddToLog("Renaming: " + file, activityLog);
                CommonFileOperations.RenameFile(filename, filenameNoExtension, "DAT", outputPath, triggerTime, timeCode, stationName, deviceName, companyName, renameOption);
            }
            else
            {
                string resultFile = outputPath + "\\" + fileItem;

                if (File.Exists(resultFile))
                {
                    File.Delete(resultFile);
                }

                File.Move(filename, resultFile);
            }

            // The DAT file always counts once it has been placed.
            numFilesDownloaded++;

            //HDR File section
            string possibleHDR = CommonFileOperations.CheckFileName(file, ".HDR", fileList);

            if (possibleHDR.Length > 0)
            {
                MaintainLog.AddToLog("Downloading: " + possibleHDR, activityLog);
                // The HDR file is staged under its own file name, in the same way as the DAT file
                // above.
                string fileItemHDR = possibleHDR.Substring(possibleHDR.LastIndexOf('/') + 1);
                string filenameHDR = localPath + "\\" + fileItemHDR;

                using (Stream fileStream = File.Create(filenameHDR))
                {
                    client.DownloadFile(possibleHDR, fileStream);
                    fileStream.Close();
                }

                if (isRename == (int)RENAME_LOGIC.RENAME_FILE)
                {
                    // "HDR" is passed as the extension, with the CFG trigger time, so the renamed
                    // HDR matches the renamed CFG and DAT.
                    CommonFileOperations.RenameFile(filenameHDR, filenameNoExtension, "HDR", outputPath, triggerTime, timeCode, stationName, deviceName, companyName, renameOption);
                    MaintainLog.AddToLog("Renaming: " + possibleHDR, activityLog);
                }
                else
                {
                    string resultFile = outputPath + "\\" + fileItemHDR;

                    if (File.Exists(resultFile))
                    {
                        File.Delete(resultFile);
                    }

                    File.Move(filenameHDR, resultFile);
                }
                numFilesDownloaded++;
            }

            //INF File section
            string possibleINF = CommonFileOperations.CheckFileName(file, ".INF", fileList);

            if (possibleINF.Length > 0)
            {
                MaintainLog.AddToLog("Downloading: " + possibleINF, activityLog);
                string fileItemINF = possibleINF.Substring(possibleINF.LastIndexOf('/') + 1);
                string filenameINF = localPath + "\\" + fileItemINF;

                using (Stream fileStream = File.Create(filenameINF))
                {
                    client.DownloadFile(possibleINF, fileStream);
                    fileStream.Close();
                }

                if (isRename == (int)RENAME_LOGIC.RENAME_FILE)
                {
                    // The renamed INF gets the same base name and trigger time as the rest of the
                    // record.
                    CommonFileOperations.RenameFile(filenameINF, filenameNoExtension, "INF", outputPath, triggerTime, timeCode, stationName, deviceName, companyName, renameOption);
                    MaintainLog.AddToLog("Renaming: " + possibleINF, activityLog);
                }
                else
                {
                    string resultFile = outputPath + "\\" + fileItemINF;

                    if (File.Exists(resultFile))
                    {
                        File.Delete(resultFile);
                    }

                    File.Move(filenameINF, resultFile);
                }

                numFilesDownloaded++;
            }

            // For example, DAT and HDR without INF return 2. DownloadCOMTRADE adds 1 for the CFG,
            // which gives 3.
            return numFilesDownloaded;
        }

        /// <summary>
        /// Download all necessary COMTRADE event files
        /// </summary>
        /// <param name="client"></param>
        /// <param name="file"></param>
        /// <param name="fileTime"></param>
        /// <param name="filenameNoExtension"></param>
        /// <param name="fileList"></param>
        /// <param name="finalDateTime"></param>
        /// <returns></returns>
        private int DownloadCOMTRADE(SftpClient client, string file, string fileTime, string filenameNoExtension, List<string> fileList, ref string finalDateTime)
        {
            // DownloadCOMTRADE runs once for each DAT entry in the list. If no CFG with the same
            // base name was listed, nothing at all is downloaded and 0 is returned.
            int filesDownloaded = 0; //files downloaded and trying to be downloaded

            string localPath = Directory.GetCurrentDirectory();

            //CFG File
            string possibleCFG = CommonFileOperations.CheckFileName(file, ".CFG", fileList);

            if (possibleCFG.Length > 0)
            {
                // TRIG mode: only the CFG is fetched first. The DAT, HDR and INF files are fetched
                // only when the CFG's trigger time passes the cutoff.
                if (turboOption == "0")
                {
                    MaintainLog.AddToLog("Evaluating: " + possibleCFG, activityLog);
                    string fileItemCFG = possibleCFG.Substring(possibleCFG.LastIndexOf('/') + 1);
                    // The CFG is staged in the working directory, because its trigger time can
                    // only be read from the local copy.
                    string filenameCFG = localPath + "\\" + fileItemCFG;

                    using (Stream fileStream = File.Create(filenameCFG))
                    {
                        client.DownloadFile(possibleCFG, fileStream);
                        fileStream.Close();
                    }

                    // CFGReader takes the trigger time from the staged CFG's content, and
                    // FormatCFGTime brings it into the form that GetUNIXTime parses.
                    string fileCFGTest = CommonFileOperations.CFGReader(filenameCFG);
                    fileCFGTest = CommonFileOperations.FormatCFGTime(fileCFGTest);

                    long timeUNIXCFG = CommonFileOperations.GetUNIXTime(fileCFGTest);
                    long userTimeUNIX = CommonFileOperations.GetUNIXTime(taskFileTime);

                    if (timeUNIXCFG > userTimeUNIX)
                    {
                        //required to download a full record, count is 4+
                        int rename = CommonFileOperations.DetermineRename(filenameCFG, renameOption);

                        if (rename == (int)RENAME_LOGIC.RENAME_FILE)
                        {
                            MaintainLog.AddToLog("Renaming: " + possibleCFG, activityLog);
                            // The CFG counts as one file whether it is renamed or moved.
                            filesDownloaded++;
                            CommonFileOperations.RenameFile(filenameCFG, filenameNoExtension, "CFG", outputPath, fileCFGTest, timeCode, stationName, deviceName, companyName, renameOption);
                        }
                        else
                        {
                            filesDownloaded++;
                            string resultFile = outputPath + "\\" + fileItemCFG;

                            if (File.Exists(resultFile))
                            {
                                File.Delete(resultFile);
                            }

                            File.Move(filenameCFG, resultFile);
                        }

                        // The CFG's trigger time and rename decision are passed on, so every file
                        // of the record is named the same way.
                        filesDownloaded += DownloadRestOfRecord(client, file, possibleCFG, filenameCFG, filenameNoExtension, fileCFGTest, fileList, rename);
                        // The tracker moves by the CFG trigger time, for the same reason as in
                        // DownloadCFF.
                        finalDateTime = SFTPFileOperations.GetFinalTime(timeUNIXCFG, fileCFGTest, finalDateTime);
                    }
                    else
                    {
                        MaintainLog.AddToLog(possibleCFG + " is older then the time specified in the task file, this file will be deleted and the rest of the record will not be downloaded.", activityLog);
                        // When the record is older than the cutoff, the staged CFG is deleted, the
                        // other files are never fetched and 0 is returned.
                        File.Delete(filenameCFG);
                    }
                }

                // SAVE mode: the DAT file's server time already passed the filter during listing,
                // so the whole record is fetched without a trigger check.
                if (turboOption == "1")
                {
                    MaintainLog.AddToLog("Downloading: " + possibleCFG, activityLog);
                    string fileItemCFG = possibleCFG.Substring(possibleCFG.LastIndexOf('/') + 1);
                    string filenameCFG = localPath + "\\" + fileItemCFG;

                    using (Stream fileStream = File.Create(filenameCFG))
                    {
                        client.DownloadFile(possibleCFG, fileStream);
                        fileStream.Close();
                    }

                    string fileCFGTest = CommonFileOperations.CFGReader(filenameCFG);
                    fileCFGTest = CommonFileOperations.FormatCFGTime(fileCFGTest);

                    // An unreadable trigger time is only logged. Processing goes on, and
                    // RenameFile receives an empty time string.
                    if (fileCFGTest.Length == 0)
                    {
                        MaintainLog.AddToLog("Error:" + possibleCFG + " trigger time is incorrectly formatted, please check CFG file.", activityLog);
                    }

                    // In SAVE mode the tracker uses the DAT file's server time.
                    long timeUNIX = CommonFileOperations.GetUNIXTime(fileTime);

                    //required to download a full record, count is 4+
                    int isRename = CommonFileOperations.DetermineRename(filenameCFG, renameOption);

                    if (isRename == (int)RENAME_LOGIC.RENAME_FILE)
                    {
                        MaintainLog.AddToLog("Renaming: " + possibleCFG, activityLog);
                        filesDownloaded++;
                        CommonFileOperations.RenameFile(filenameCFG, filenameNoExtension, "CFG", outputPath, fileCFGTest, timeCode, stationName, deviceName, companyName, renameOption);
                    }
                    else
                    {
                        filesDownloaded++;
                        string resultFile = outputPath + "\\" + fileItemCFG;

                        if (File.Exists(resultFile))
                        {
                            File.Delete(resultFile);
                        }

                        File.Move(filenameCFG, resultFile);
                    }

                    // The rest of the record is fetched with the rename decision made for the CFG.
                    filesDownloaded += DownloadRestOfRecord(client, file, possibleCFG, filenameCFG, filenameNoExtension, fileCFGTest, fileList, isRename);
                    finalDateTime = SFTPFileOperations.GetFinalTime(timeUNIX, fileTime, finalDateTime);
                }
            }

            // A full record of CFG, DAT, HDR and INF gives 4, which DownloadFiles adds to its
            // count for the directory.
            return filesDownloaded;
        }

        /// <summary>
        /// Download archive then extract zipped files avaliable and rename/move appropriately
        /// </summary>
        /// <param name="client"></param>
        /// <param name="file"></param>
        /// <param name="fileTime"></param>
        /// <param name="localPath"></param>
        /// <param name="extension"></param>
        /// <param name="filenameNoExtension"></param>
        /// <param name="finalDateTime"></param>
        /// <returns></returns>
        private int DownloadZIP(SftpClient client, string file, string fileTime, string localPath, string extension, string filenameNoExtension, ref string finalDateTime)
        {
            // A ZIP file is always filtered by its own server modification time, in both modes,
            // before anything is downloaded.
            int filesDownloaded = 0; //files downloaded and trying to be downloaded
            string generalMessage = "";
            long timeUNIXZIP = CommonFileOperations.GetUNIXTime(fileTime);
            long userTimeUNIX = CommonFileOperations.GetUNIXTime(taskFileTime);

            // Only an archive stamped strictly after the cutoff is downloaded. An older one is
            // only logged, and 0 is returned.
            if (timeUNIXZIP > userTimeUNIX)
            {
                string fileItem = file.Substring(file.LastIndexOf('/') + 1);
                // Unlike the other download methods, the archive is staged in the localPath passed
                // in by DownloadFiles, not in the working directory.
                string filename = localPath + "\\" + fileItem;

                using (Stream fileStream = File.Create(filename))
                {
                    client.DownloadFile(file, fileStream);
                    fileStream.Close();
                }

                //can be either archive of CFF files or COMTRADE records
                string[] extractedFiles = SFTPFileOperations.ExtractZipFile(filename, localPath);

                // CheckZIPFiles returns 1 when any extracted path contains ".CFG", in any letter
                // case. The result 0 means the archive holds plain files, such as CFF files, and
                // these are named with the archive's server time.
                if (SFTPFileOperations.CheckZIPFiles(extractedFiles) == 0)
                {
                    foreach (string addFile in extractedFiles)
                    {
                        string fileItemZIP = Path.GetFileName(addFile);
                        // In this branch the extension keeps the case it has in the archive. The
                        // extension and filenameNoExtension parameters are overwritten for each
                        // entry.
                        extension = fileItemZIP.Substring(fileItemZIP.LastIndexOf('.') + 1);

                        int lastDot = fileItemZIP.LastIndexOf('.');
                        // LastIndexOf returns -1 for an entry name without a dot, and Substring
                        // then throws ArgumentOutOfRangeException, which DownloadFiles' catch
                        // blocks log.
                        filenameNoExtension = fileItemZIP.Substring(0, lastDot);

                        if (CommonFileOperations.DetermineRename(addFile, renameOption) == (int)RENAME_LOGIC.RENAME_FILE)
                        {
                            // Plain archived files are named with the ZIP's server time, because
                            // these files are not parsed for a time of their own.
                            CommonFileOperations.RenameFile(addFile, filenameNoExtension, extension, outputPath, fileTime, timeCode, stationName, deviceName, companyName, renameOption);
                            generalMessage = "Renaming and extracting to destination: " + fileItemZIP;
                        }
                        else
                        {
                            generalMessage = "Extracting to destination: " + fileItemZIP;
                            string resultFile = outputPath + "\\" + fileItemZIP;

                            if (File.Exists(resultFile))
                            {
                                File.Delete(resultFile);
                            }

                            File.Move(addFile, resultFile);
                        }

                        MaintainLog.AddToLog(generalMessage, activityLog);
                        filesDownloaded++;
                    }
                }

                //record files from within a zip file
                else
                {
                    // triggerTime carries over from one entry to the next. The sorted order puts
                    // A.CFG before A.DAT, A.HDR and A.INF, so each record's CFG sets the time
                    // before its companions are renamed. Entries sorted before any CFG get an
                    // empty time.
                    string triggerTime = "";

                    foreach (string addFile in extractedFiles)
                    {
                        string fileItemZIP = Path.GetFileName(addFile);
                        extension = addFile.Substring(addFile.LastIndexOf('.') + 1);

                        //exception for comtrade renaming
                        extension = extension.ToUpper();
                        if (extension == "CFG")
                        {
                            // The CFG is read from its extracted location, before it is moved or
                            // renamed below.
                            triggerTime = CommonFileOperations.CFGReader(addFile);
                            triggerTime = CommonFileOperations.FormatCFGTime(triggerTime);
                        }

                        int lastDot = fileItemZIP.LastIndexOf('.');
                        filenameNoExtension = fileItemZIP.Substring(0, lastDot);

                        if (CommonFileOperations.DetermineRename(addFile, renameOption) == (int)RENAME_LOGIC.RENAME_FILE)
                        {
                            CommonFileOperations.RenameFile(addFile, filenameNoExtension, extension, outputPath, triggerTime, timeCode, stationName, deviceName, companyName, renameOption);
                            generalMessage = "Renaming and extracting to destination: " + fileItemZIP;
                        }
                        else
                        {
                            generalMessage = "Extracting to destination: " + fileItemZIP;
                            string resultFile = outputPath + "\\" + fileItemZIP;

                            if (File.Exists(resultFile))
                            {
                                File.Delete(resultFile);
                            }

                            File.Move(addFile, resultFile);
                        }

                        MaintainLog.AddToLog(generalMessage, activityLog);
                        // Every extracted file counts, so an archive holding one four-file record
                        // adds 4.
                        filesDownloaded++;
                    }
                }

                // The tracker moves once per archive, by the archive's server time, not by any
                // trigger time found inside it.
                finalDateTime = SFTPFileOperations.GetFinalTime(timeUNIXZIP, fileTime, finalDateTime);
            }

            else
            {
                generalMessage = file + " is older then the time specified in the task file, this file will be deleted and the rest of the record will not be downloaded.";
                MaintainLog.AddToLog(generalMessage, activityLog);
            }

            return filesDownloaded;
        }

        /// <summary>
        /// Download any other file not from the COMTRADE family standard, excludes ZIP files here as well
        /// </summary>
        /// <param name="client"></param>
        /// <param name="fileTime"></param>
        /// <param name="file"></param>
        /// <param name="filenameNoExtension"></param>
        /// <param name="extension"></param>
        /// <param name="finalDateTime"></param>
        /// <returns></returns>
        private bool DownloadNONCOMTRADE(SftpClient client, string fileTime, string file, string filenameNoExtension, string extension, ref string finalDateTime)
        {
            // Both modes judge these files by their server modification time. TRIG compares it
            // here, and SAVE has already compared it during listing.
            bool fileDownloaded = false;
            string localPath = Directory.GetCurrentDirectory();

            if (turboOption == "0")
            {
                long timeUNIXTracker = CommonFileOperations.GetUNIXTime(fileTime);
                long userTimeUNIX = CommonFileOperations.GetUNIXTime(taskFileTime);

                // As elsewhere, the time must be strictly after the cutoff. An older file is never
                // downloaded, and false is returned.
                if (timeUNIXTracker > userTimeUNIX)
                {
                    MaintainLog.AddToLog("Downloading: " + file, activityLog);
                    string fileItem = file.Substring(file.LastIndexOf('/') + 1);
                    string filename = localPath + "\\" + fileItem;

                    using (Stream fileStream = File.Create(filename))
                    {
                        client.DownloadFile(file, fileStream);
                        fileStream.Close();
                    }

                    // The rename decision uses the remote path, as in DownloadCFF.
                    if (CommonFileOperations.DetermineRename(file, renameOption) == (int)RENAME_LOGIC.RENAME_FILE)
                    {
                        // The server modification time is what RenameFile receives, since no
                        // trigger time is read from these files.
                        CommonFileOperations.RenameFile(filename, filenameNoExtension, extension, outputPath, fileTime, timeCode, stationName, deviceName, companyName, renameOption);
                        MaintainLog.AddToLog("Renaming: " + file, activityLog);
                        fileDownloaded = true;
                    }
                    else
                    {
                        string resultFile = outputPath + "\\" + fileItem;

                        if (File.Exists(resultFile))
                        {
                            // The existing output file is removed first, because File.Move(string,
                            // string) throws when the destination exists.
                            File.Delete(resultFile);
                        }

                        File.Move(filename, resultFile);
                        fileDownloaded = true;
                    }
                    // The tracker is only updated when this file is newer than the current value.
                    finalDateTime = SFTPFileOperations.GetFinalTime(timeUNIXTracker, fileTime, finalDateTime);
                }
                else
                {
                    MaintainLog.AddToLog(file + " is older then the time specified in the task file, this file will be deleted and the rest of the record will not be downloaded.", activityLog);
                }
            }

            // SAVE mode downloads the file without any time test. If turboOption is neither "0"
            // nor "1", nothing runs and false is returned.
            if (turboOption == "1")
            {
                MaintainLog.AddToLog("Downloading: " + file, activityLog);
                string fileItem = file.Substring(file.LastIndexOf('/') + 1);
                string filename = localPath + "\\" + fileItem;

                using (Stream fileStream = File.Create(filename))
                {
                    client.DownloadFile(file, fileStream);
                    fileStream.Close();
                }

                if (CommonFileOperations.DetermineRename(file, renameOption) == (int)RENAME_LOGIC.RENAME_FILE)
                {
                    CommonFileOperations.RenameFile(filename, filenameNoExtension, extension, outputPath, fileTime, timeCode, stationName, deviceName, companyName, renameOption);
                    MaintainLog.AddToLog("Renaming: " + file, activityLog);
                    fileDownloaded = true;
                }
                else
                {
                    string resultFile = outputPath + "\\" + fileItem;

                    if (File.Exists(resultFile))
                    {
                        File.Delete(resultFile);
                    }

                    File.Move(filename, resultFile);
                    fileDownloaded = true;
                }

                // In SAVE mode the tracker also moves by the server modification time.
                long timeUNIXTracker = CommonFileOperations.GetUNIXTime(fileTime);
                finalDateTime = SFTPFileOperations.GetFinalTime(timeUNIXTracker, fileTime, finalDateTime);
            }

            return fileDownloaded;
        }

        /// <summary>
        /// List all avaliable files and recursively go through sub directories if need be
        /// </summary>
        /// <param name="client"></param>
        /// <param name="dirName"></param>
        /// <param name="files"></param>
        private void ListDirectoryR(SftpClient client, string dirName, ref List<SftpFile> files)
        {
            // The listing is depth-first. Files are appended to the list the caller passed in, so
            // files from every subdirectory end up in that one list.
            IEnumerable<SftpFile> fileSet = client.ListDirectory(dirName);

            foreach (var item in fileSet)
            {
                if (item.IsDirectory)
                {
                    // SFTP listings include "." and "..". Recursing into them would re-list the
                    // same directory or its parent without end.
                    if (item.Name != "." && item.Name != "..")
                        ListDirectoryR(client, item.FullName, ref files);
                }
                else
                {
                    files.Add(item);
                }
            }
        }

        /// <summary>
        /// Just list all avaliable records
        /// </summary>
        /// <param name="client"></param>
        /// <param name="dirName"></param>
        /// <param name="files"></param>
        private void ListDirectory(SftpClient client, string dirName, ref List<SftpFile> files)
        {
            // The non-recursive variant keeps only the top-level non-directory entries.
            // Subdirectories are skipped, not descended into.
            files.AddRange(System.Linq.Enumerable.Where(client.ListDirectory(dirName), item => !item.IsDirectory));
        }

        /// <summary>
        /// Parse a task file line into the connection settings
        /// </summary>
        /// <param name="line"></param>
        public void SFTP_LineParser(string line)
        {
            // The task line needs at least 15 comma-separated fields; with fewer, an index below
            // throws IndexOutOfRangeException. Field 0 is not read. Fields 1–14 are: host, port,
            // time code, station, device, company, output path, remote paths, cutoff time,
            // extensions or '*', rename option, TRIG/SAVE, user and password. No field can contain
            // a comma.
            lineElements = line.Split(',');
            IPaddress = lineElements[1].Trim();
            portNumber = lineElements[2].Trim();

            // The test looks at the untrimmed field. A field holding only spaces counts as present
            // and becomes "" after Trim, instead of taking the header default.
            if (lineElements[3].Length > 0)
                timeCode = lineElements[3].Trim();

            // An empty time code falls back to the program-wide header value.
            if (lineElements[3].Length == 0)
                timeCode = BaseClass.myHeaders.timeCode;

            if (lineElements[4].Length > 0)
                stationName = lineElements[4].Trim();

            // Unlike station and company, the device name has no header default: an empty field
            // gives "".
            if (lineElements[5].Length > 0)
                deviceName = lineElements[5].Trim();
            else
                deviceName = "";

            if (lineElements[4].Length == 0)
                stationName = BaseClass.myHeaders.stationName;

            if (lineElements[6].Length > 0)
                companyName = lineElements[6].Trim();

            if (lineElements[6].Length == 0)
                companyName = BaseClass.myHeaders.companyName;

            // An empty output path falls back to the header's output folder.
            if (lineElements[7].Length > 0)
                outputPath = lineElements[7].Trim();

            if (lineElements[7].Length == 0)
                outputPath = BaseClass.myHeaders.outputPath;

            remotePaths = lineElements[8].Trim().Split('|');
            taskFileTime = lineElements[9].Trim();

            if (lineElements[10].Trim() != "*")
            {
                // EvaluateFileExtension compares these entries exactly with an uppercased
                // extension, so they must be uppercase and written without a dot, as in
                // "CFF|DAT|CFG". The parts are not trimmed one by one, so " DAT" never matches.
                extensionlist = lineElements[10].Trim().Split('|');
                isStar = 0;
            }
            else
            {
                // With '*', extensionlist keeps whatever it held before, because isStar equal to 1
                // makes EvaluateFileExtension accept every file.
                isStar = 1;
            }

            renameOption = lineElements[11].Trim();

            // "TRIG" maps to "0" and "SAVE" maps to "1". Any other value leaves turboOption at its
            // earlier static value.
            if (lineElements[12].Trim() == "TRIG")
                turboOption = "0";

            if (lineElements[12].Trim() == "SAVE")
                turboOption = "1";

            username = lineElements[13].Trim();
            password = lineElements[14].Trim();
        }

        /// <summary>
        /// Main SFTP Download Process
        /// </summary>
        /// <param name="localPath"></param>
        /// <param name="healthLog"></param>
        public string DownloadFiles(string localPath, string healthLog)
        {
            // These two lists run in parallel: entry i of each refers to the same file. The set
            // index walks both of them together.
            List<string> fileHolderList = new List<string>();
            List<string> fileHolderDateTimeList = new List<string>();

            // The progress summary file sits in localPath and gets exactly one line per device,
            // written in finally.
            string summaryLog = localPath + "\\ProgressTracker.txt";

            string remotePath = "";
            string netDirectory = "";
            string file = "";
            string fileTime = "";
            // The tracker starts at the cutoff. Because GetFinalTime only ever moves it later, the
            // returned value is the cutoff or the newest time handled.
            string finalFileTime = taskFileTime;

            //health log info
            string oldestFileTime = "01/01/3000 01:00:00";
            string newestFileTime = "01/01/1970 01:00:00";

            int set = 0;
            int dir = 0;
            int isException = 0;
            int connectionMade = 0;
            int numFilesEvaluated = 0; //files not filtered out at this point
            int numFilesDownLoaded = 0;
            int continuousRecording = 0;
            int numFilesEvaluatedInLimit = 0;
            int totalFilesPolled = 0;
            // A timeLimit of 0 means every file with a positive time counts toward the month
            // figure. Only the remote case with counters on moves the limit back to one month ago.
            long timeLimit = 0;

            // int.Parse runs before the try block, so a port that is not numeric throws
            // FormatException out of this method without any log line.
            ConnectionInfo ConnNew = new ConnectionInfo(IPaddress, int.Parse(portNumber), username, new PasswordAuthenticationMethod(username, password));

            try
            {
                using (var client = new SftpClient(ConnNew))
                {
                    // Connecting, and the keep-alive interval, both use 60 seconds. A connect
                    // timeout surfaces as SshOperationTimeoutException in the catch below.
                    client.ConnectionInfo.Timeout = TimeSpan.FromSeconds(60);
                    client.KeepAliveInterval = TimeSpan.FromSeconds(60);
                    client.Connect();

                    MaintainLog.AddToLog("Successfully connected to: " + IPaddress + ":" + portNumber, activityLog);
                    // connectionMade is set only after Connect succeeds. The finally block relies
                    // on it to tell a failed connection apart from a failure during polling.
                    connectionMade = 1;

                    if (isRemote == 1)
                    {
                        if (noLogs == 0)
                            MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + DateTime.Now.ToString() + ",Successful Connection", healthLog);

                        if (counterSetter)
                        {
                            //One month test
                            timeLimit = CommonFileOperations.GetUNIXTime(DateTime.Now.AddMonths(-1).ToString());
                        }
                    }

                    //loop through each line of remote paths
                    foreach (string directory in remotePaths)
                    {
                        bool recursionBool = false;
                        // Empty entries, such as the one after a trailing '|', are skipped.
                        if (directory.Length == 0)
                            continue;

                        if (directory[0] == '*')
                        {
                            recursionBool = true;
                            // The '*' marker is removed. "*" on its own leaves an empty path,
                            // which the next step turns into "/".
                            remotePath = directory.Substring(1, directory.Length - 1);
                        }
                        else
                        {
                            remotePath = directory;
                        }

                        if (remotePath.Length == 0 || remotePath[0] != '/')
                        {
                            // Relative entries are made absolute, so "logs" becomes "/logs".
                            remotePath = "/" + remotePath;
                        }

                        // netDirectory is only used in log messages.
                        netDirectory = "sftp:/" + IPaddress + remotePath;

                        if (client.Exists(remotePath))
                        {
                            MaintainLog.AddToLog("Successfully connected to: " + netDirectory, activityLog);
                            client.ChangeDirectory(remotePath);
                            // The trailing slash is added after ChangeDirectory and is part of the
                            // path that is then listed.
                            remotePath += "/";

                            List<SftpFile> directoryFiles = new List<SftpFile>();

                            if (recursionBool == true)
                                ListDirectoryR(client, remotePath, ref directoryFiles);

                            else
                                ListDirectory(client, remotePath, ref directoryFiles);

                            foreach (var item in directoryFiles)
                            {
                                // FullName is the full remote path. It is used both for the
                                // download and for finding companion files by base name.
                                file = item.FullName.ToString();
                                totalFilesPolled++;

                                // The server time becomes a string at this point. Every later
                                // comparison parses this same string back with GetUNIXTime.
                                fileTime = item.LastWriteTime.ToString();

                                //check to see if the file has an extension we are looking for
                                string localFileName = file.Substring(file.LastIndexOf("/") + 1); //get file name
                                // The result is 1 when the extension is wanted or isStar is 1, and
                                // 0 otherwise, with a log line for the rejected file.
                                int fileFilteredOut = SFTPFileOperations.EvaluateFileExtension(file, isStar, extensionlist, activityLog);

                                //if the file is to be used, add it to the file list
                                int additionalCheck = 0;

                                // TRIG mode cannot judge a file before reading it, so every file
                                // with a matching extension is accepted here and checked later by
                                // its trigger time.
                                if (turboOption == "0")
                                    additionalCheck = 1; //because if not added, don't check the time unless its in turbo mode

                                // SAVE mode drops files at or before the cutoff right away, using
                                // the server time.
                                if (turboOption == "1")
                                    additionalCheck = EvaluateSFTPFileTime(file, fileTime);

                                if (fileFilteredOut == 1 && additionalCheck == 1)
                                {
                                    // Entries are added in listing order. A DAT file can find its
                                    // CFG only if that CFG was listed in the same directory and
                                    // passed the same filters.
                                    fileHolderList.Add(file);
                                    fileHolderDateTimeList.Add(fileTime);
                                    numFilesEvaluated++;
                                }

                                // The statistics count every listed file, including those the
                                // extension or time filters rejected.
                                if (counterSetter)
                                {
                                    long unixFileTime = CommonFileOperations.GetUNIXTime(fileTime);
                                    newestFileTime = SFTPFileOperations.GetFinalTime(unixFileTime, fileTime, newestFileTime);
                                    oldestFileTime = SFTPFileOperations.GetOldestTime(unixFileTime, fileTime, oldestFileTime);

                                    // For example, with timeLimit set to one month ago, a file
                                    // from last week counts and one from two months ago does not.
                                    if (unixFileTime > timeLimit)
                                        numFilesEvaluatedInLimit++;
                                }
                            }

                            //check for too many files due to blank trigger time or higher event count then expected
                            if (numFilesEvaluated >= 1000)
                            {
                                numFilesEvaluated = 0; //reset
                                continuousRecording = 1;
                                // The tracker is set to the current time. A later download from
                                // another directory replaces it only if that file's time is later
                                // still.
                                finalFileTime = DateTime.Now.ToString();
                                MaintainLog.AddToLog("More then 1000 files avaliable to downloaded, possible continuous recording error, no records will be downloaded from this device.", activityLog);
                            }

                            else
                            {
                                // From here on the same counter means files actually placed in
                                // outputPath.
                                numFilesEvaluated = 0; //reset

                                //download the list of files if there are any
                                foreach (string fileItem in fileHolderList)
                                {
                                    //limit hit, stop downloading files
                                    if (fileLimit != 0)
                                    {
                                        // set counts list entries walked, including skipped and
                                        // older ones, not successful downloads. With fileLimit 10,
                                        // the loop stops after the tenth entry, in each directory,
                                        // because set is reset below.
                                        if (fileLimit == set)
                                        {
                                            break;
                                        }
                                    }

                                    // Entries without a dot are passed over without any download,
                                    // but set still advances below.
                                    if (fileItem.Contains("."))
                                    {
                                        int lastDot = fileItem.LastIndexOf('.');
                                        string filenameNoExtension = fileItem.Substring(0, lastDot);

                                        string extension = fileItem.Substring(fileItem.LastIndexOf('.') + 1);
                                        extension = extension.ToUpper();

                                        // Extensions of a single character are ignored.
                                        if (extension.Length > 1)
                                        {
                                            if (extension == "CFF")
                                            {
                                                // fileHolderDateTimeList[set] is this entry's server
                                                // time, kept aligned because set advances once per
                                                // entry.
                                                if (DownloadCFF(client, fileItem, fileHolderDateTimeList[set], filenameNoExtension, extension, ref finalFileTime))
                                                    numFilesEvaluated++;
                                            }

                                            if (extension == "DAT")
                                            {
                                                // Each DAT entry starts a full record: the CFG
                                                // first, then DAT, HDR and INF.
                                                numFilesEvaluated += DownloadCOMTRADE(client, fileItem, fileHolderDateTimeList[set], filenameNoExtension, fileHolderList, ref finalFileTime);
                                            }

                                            if (extension == "ZIP")
                                            {
                                                // localPath is passed on, so archives are staged and
                                                // extracted under localPath instead of the working
                                                // directory.
                                                numFilesEvaluated += DownloadZIP(client, fileItem, fileHolderDateTimeList[set], localPath, extension, filenameNoExtension, ref finalFileTime);
                                            }

                                            // CFG, HDR and INF entries do nothing when reached on
                                            // their own. They are only fetched through their DAT
                                            // entry, so a CFG without a DAT is never downloaded.
                                            if (extension != "CFG" && extension != "DAT" && extension != "INF" && extension != "HDR" &&
                                                extension != "CFF" && extension != "ZIP")
                                            {
                                                if (DownloadNONCOMTRADE(client, fileHolderDateTimeList[set], fileItem, filenameNoExtension, extension, ref finalFileTime))
                                                    numFilesEvaluated++;
                                            }
                                        }
                                    }

                                    // set advances for every entry, whatever happened to it, which
                                    // keeps it in step with fileHolderDateTimeList.
                                    set++;
                                }
                            }
                        }
                        else
                        {
                            MaintainLog.AddToLog("Cannot connect to " + directory + " please ensure this directory exists and is spelled correctly.", activityLog);
                        }

                        // The count logged is for this directory alone: zero when it was skipped
                        // for the 1000-file rule or when it did not exist.
                        CommonFileOperations.LogConnectionResults(numFilesEvaluated, activityLog);
                        set = 0; //reset

                        // The directory's count is added to the device total used in the summary
                        // and health lines.
                        numFilesDownLoaded += numFilesEvaluated;
                        numFilesEvaluated = 0;
                        remotePath = "";
                        dir++;
                        // Both lists are cleared so the next directory starts empty and companion
                        // lookups stay within one directory.
                        fileHolderList.Clear();
                        fileHolderDateTimeList.Clear();
                    }
                }
            }
            catch (Renci.SshNet.Common.SshOperationTimeoutException timeEx)
            {
                // Any exception stops the remaining directories. The using block closes the
                // client, and isException changes what finally reports.
                MaintainLog.AddToLog("Timeout Exception encountered during process of connecting through SFTP, please see exception error details: " + timeEx.Message, activityLog);
                MaintainLog.AddToLog("", activityLog);
                isException = 1;
            }
            catch (Renci.SshNet.Common.SshConnectionException sshEx)
            {
                MaintainLog.AddToLog("Ssh Connection Exception encountered during process of connecting through SFTP, please see exception error details: " + sshEx.Message, activityLog);
                MaintainLog.AddToLog("", activityLog);
                isException = 1;
            }
            catch (SocketException socketEx)
            {
                MaintainLog.AddToLog("Socket Exception encountered in SFTP connection, please see exception error details: " + socketEx.Message, activityLog);
                MaintainLog.AddToLog("", activityLog);
                isException = 1;
            }
            catch (Exception ex)
            {
                MaintainLog.AddToLog("Exception encountered in SFTP connection, please see exception error details: " + ex.Message, activityLog);
                MaintainLog.AddToLog("", activityLog);
                isException = 1;
            }
            finally
            {
                // "Connection Failed" is logged only when Connect never succeeded. Failures after
                // connecting are reported as exceptions during polling instead.
                if (connectionMade != 1)
                {
                    if (isRemote == 1)
                    {
                        if (noLogs == 0)
                            MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + DateTime.Now.ToString() + ",Connection Failed", healthLog);
                    }
                }

                {
                    if (counterSetter)
                    {
                        long timeTemp1 = CommonFileOperations.GetUNIXTime(oldestFileTime);
                        long timeTemp2 = CommonFileOperations.GetUNIXTime(newestFileTime);
                        // The span between the newest and oldest files is shown as
                        // days:hours:minutes:seconds. For example, 90061 seconds gives
                        // "01:01:01:01".
                        TimeSpan ts = TimeSpan.FromSeconds(timeTemp2 - timeTemp1);
                        string timeDiff = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
                    }

                    if (isException == 1)
                    {
                        // After an exception the returned time falls back to the cutoff, so times
                        // from files placed before the failure do not move it on.
                        finalFileTime = taskFileTime;

                        if (isRemote == 0)
                        {
                            // An exception run writes N/A for both counts in the summary line:
                            // status, device name, files polled, files downloaded.
                            if (lineCount != totalLines)
                                MaintainLog.AddToLog("Running," + deviceName + ",N/A,N/A", summaryLog);

                            else
                                MaintainLog.AddToLog("Complete," + deviceName + ",N/A,N/A", summaryLog);
                        }

                        if (isRemote == 1)
                        {
                            // Health lines are only written when the connection succeeded, because
                            // the failed case was already logged above.
                            if (noLogs == 0 && connectionMade == 1)
                            {
                                MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + DateTime.Now.ToString() + ",Exception Detected During Polling", healthLog);
                                MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + DateTime.Now.ToString() + ",Connection Closed", healthLog);
                            }
                        }
                    }

                    else
                    {
                        if (isRemote == 0)
                        {
                            // A clean run writes the number of files listed and the number of
                            // files actually placed in outputPath.
                            if (lineCount != totalLines)
                                MaintainLog.AddToLog("Running," + deviceName + "," + totalFilesPolled.ToString() + "," + numFilesDownLoaded.ToString(), summaryLog);

                            else
                                MaintainLog.AddToLog("Complete," + deviceName + "," + totalFilesPolled.ToString() + "," + numFilesDownLoaded.ToString(), summaryLog);
                        }

                        if (isRemote == 1)
                        {
                            if (noLogs == 0 && connectionMade == 1)
                            {
                                // Each health line has the form company,station,device,local
                                // time,message.
                                MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + DateTime.Now.ToString() + ",Files Evaluated: " + totalFilesPolled.ToString(), healthLog);
                                // These hold the oldest and newest listing times. They stay at
                                // their starting values unless counterSetter was on and at least
                                // one file was listed.
                                MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + DateTime.Now.ToString() + ",Oldest File Evaluated: " + oldestFileTime, healthLog);
                                MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + DateTime.Now.ToString() + ",Newest File Evaluated: " + newestFileTime, healthLog);
                                // This figure counts files newer than timeLimit. With counters on
                                // it covers one month; otherwise timeLimit stays 0 and almost
                                // every file counts.
                                MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + DateTime.Now.ToString() + ",Files Evaluated In Last Month: " + numFilesEvaluatedInLimit.ToString(), healthLog);
                                MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + DateTime.Now.ToString() + ",Files Polled: " + numFilesDownLoaded.ToString(), healthLog);

                                // True is written if any directory hit the 1000-file threshold
                                // during this run.
                                if (continuousRecording == 0)
                                    MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + DateTime.Now.ToString() + ",Continuous Recording Error Detected: False", healthLog);

                                else
                                    MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + DateTime.Now.ToString() + ",Continuous Recording Error Detected: True", healthLog);

                                MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + DateTime.Now.ToString() + ",Connection Closed", healthLog);
                            }
                        }
                    }
                }
            }

            // The return value is the newest time handled, the cutoff, or the current time after
            // the 1000-file threshold was hit.
            return finalFileTime;
        }

        //outputs & officials
        private static string[] lineElements = new string[15];
        /// <summary>
        /// These default arrays are replaced by Split in SFTP_LineParser. extensionlist keeps its
        /// old value when the task line uses '*'.
        /// </summary>
        private static string[] extensionlist = new string[10];
        private static string[] remotePaths = new string[5];
        /// <summary>
        /// The cutoff time from field 9. Only files strictly newer than it are taken, by server
        /// time or by trigger time depending on the mode.
        /// </summary>
        private static string taskFileTime;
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
        /// <summary>
        /// "0" means TRIG (trigger time from file content) and "1" means SAVE (server time at
        /// listing). With any other value, no download branch runs.
        /// </summary>
        private static string turboOption;
        private static string activityLog;
        /// <summary>
        /// 0 means there is no limit. Any other value caps the number of list entries walked in
        /// each directory.
        /// </summary>
        private static int fileLimit = 0;
        /// <summary>
        /// isStar equal to 1 means every extension is accepted.
        /// </summary>
        private static int isStar = 0;
        private static int isRemote = 0;
        private static int noLogs = 0;
        private static int lineCount = 0;
        private static int totalLines = 0;
        private static bool counterSetter = false;
    }
}
