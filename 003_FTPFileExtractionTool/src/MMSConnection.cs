/*
 * Connects to one IEC 61850 device over MMS, lists the remote directories named in a
 * comma-separated task line, and copies COMTRADE records and other chosen files into an output
 * folder, where each is either renamed or moved as the rename option decides. MMSLineParser must
 * run before MMSConnect, because it fills the fields (address, paths, extensions, task time,
 * TRIG/SAVE mode, driver name) that MMSConnect and its helpers read. MMSConnect sorts each
 * directory listing by name so that a CFG is met before the files that share its base name, and it
 * hands ZIP archives and other files to DownloadZIP and DownloadNONCOMTRADE. Throughout,
 * finalFileTime tracks the latest time of any accepted file. MMSConnect returns that time, or the
 * task time if an error occurred, and writes progress and health log lines; GetTriggerFlag then
 * reports what the optional driver read found.
 */
using IEC61850;
using IEC61850.Client;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace FTP_FileExtractionTool
{
    /// <summary>
    /// An instance is built with the device's position in the task file and the remote and log
    /// flags, and MMSLineParser then loads its settings. Fields are never cleared between calls, so
    /// a blank field with no header default, or an unmatched mode, keeps whatever an earlier parse
    /// left.
    /// </summary>
    public class MMSConnection {
    
        //Log File
        private string activityLog;
        
        //Array Sizes
        private int lineCount;
        /// <summary>
        /// lineCount and totalLines only decide whether the progress tracker line written at the
        /// end of MMSConnect reads Running or Complete; it reads Complete when they are equal, e.g.
        /// device 5 of 5.
        /// </summary>
        private int totalLines;

        //Line Parsing Variables
        private string[] lineElements = new string[15];
        /// <summary>
        /// Extension filter passed to EvaluateFileExtension. MMSLineParser replaces it with the
        /// '|'-split field 10 unless that field is '*', in which case the array keeps its previous
        /// contents and isStar is set instead.
        /// </summary>
        private string[] extensionlist = new string[10];
        /// <summary>
        /// Task-file cut-off time, read through GetUNIXTime. Listing and CFG times must be strictly
        /// later than it to be kept, and MMSConnect returns it unchanged when an error occurs.
        /// </summary>
        private string taskFileTime;
        /// <summary>
        /// Running latest file time. MMSConnect seeds it from taskFileTime, and GetFinalTime raises
        /// it with each accepted file; it is what MMSConnect returns on success.
        /// </summary>
        private string finalFileTime;
        /// <summary>
        /// Device address passed to Connect; portNumber is read from the task line and only appears
        /// in log messages.
        /// </summary>
        private string IPaddress;
        private string portNumber;
        /// <summary>
        /// timeCode, stationName, deviceName and companyName are handed to RenameFile for every
        /// renamed file. The last three also prefix each health log line.
        /// </summary>
        private string timeCode;
        private string stationName;
        private string deviceName;
        private string companyName;
        /// <summary>
        /// Destination folder. MMSConnect checks that it exists before downloading a directory's
        /// files, and every accepted file ends up here, renamed or under its remote name.
        /// </summary>
        private string outputPath;
        /// <summary>
        /// Remote directories to list, one for each '|'-separated entry of field 8; MMSConnect
        /// walks them in order.
        /// </summary>
        private string[] remotePaths = new string[3];
        /// <summary>
        /// Passed to DetermineRename and RenameFile to choose between renaming a file from its
        /// record time and moving it under its own name.
        /// </summary>
        private string renameOption;
        /// <summary>
        /// '0' for TRIG and '1' for SAVE. In SAVE mode the listing is filtered by each entry's
        /// modified time, and queued files are downloaded without a further age test. In TRIG mode
        /// every matching entry is queued, and age is judged after download from CFG/CFF contents
        /// or from the listing time.
        /// </summary>
        private string turboOption;
        /// <summary>
        /// Set to 1 when field 10 is '*'; EvaluateFileExtension receives it alongside
        /// extensionlist.
        /// </summary>
        private int isStar;
        /// <summary>
        /// A health log line is written only when isRemote is 1 and noLogs is 0, while isRemote ==
        /// 0 selects the progress tracker line instead.
        /// </summary>
        private int isRemote;

        //Driver and Logging Variables
        private string driverName;
        private int noLogs;
        /// <summary>
        /// Set from the driver after all directories are processed and read back through
        /// GetTriggerFlag; it stays false when driverName is 'None' or the driver read is never
        /// reached.
        /// </summary>
        private bool relayTriggered;

        /// <summary>
        /// Only stores its arguments; address, paths and options arrive later through
        /// MMSLineParser.
        /// </summary>
        public MMSConnection(string paramActivityLog, int currentDevice, int totalDevices, int remoteFlag, int isLog) {
            activityLog = paramActivityLog;
            lineCount = currentDevice;
            totalLines = totalDevices;
            isRemote = remoteFlag;
            noLogs = isLog;
    }

        //Get Directory Listing from the device.    
        private void GetDeviceLogic(IedConnection con) {
            con.GetServerDirectory(false);
        }



        //Returns the time read from any CFG file identified within a zip file.
        public string MMSZipExtractor(string pathname, string filename, out int zipfileCount, ref string cfgFile) {

            // filetime doubles as a flag: it stays empty until a CFG has been read, and files with
            // other extensions are handled only after it is set.
            string filetime = "";
            string cfgFileName = "";
            string cfgFileTime = "";
            int existingCFGfound = 0;
            // An out parameter must be assigned on every path; the count starts at zero and rises
            // once for each file moved or renamed.
            zipfileCount = 0;
            
            // ExtractZipFile deletes the zip in both cases. With a CFG or CFF inside, it unpacks
            // into pathname\Extracts and returns the full paths sorted; otherwise it returns a
            // one-item list holding the sentinel text checked below.
            List<string> extractedFiles = MMSFileOperations.ExtractZipFile(filename, pathname, activityLog);

            // The sorted order puts a record's CFG before companions that share its base name,
            // e.g. rec.CFG before rec.DAT and rec.HDR, so filetime is already known when they are
            // reached.
            foreach (string extractedfilename in extractedFiles) {
                // The sentinel entry does no work, so an archive without a CFG or CFF yields an
                // empty time and a count of zero.
                if (extractedfilename != "No CFG file found") {
                    if (existingCFGfound == 0) {
                        string subfilenameExtension = CommonFileOperations.GetExtension(extractedfilename);
                        subfilenameExtension = subfilenameExtension.ToUpper();
                        if (subfilenameExtension == "CFF") {
                            cfgFileName = extractedfilename;
                            // A CFF's time comes from CFFReader and only names this one file; it
                            // is not stored in filetime, so it neither enables nor dates the other
                            // entries.
                            cfgFileTime = CommonFileOperations.CFFReader(cfgFileName);
                            cfgFileTime = CommonFileOperations.FormatCFGTime(cfgFileTime);
                            string shortFilename;
                            shortFilename = Path.GetFileName(cfgFileName);
                            MaintainLog.AddToLog("Decompressing: " + shortFilename, activityLog);
                            int pos = shortFilename.LastIndexOf('.');
                            // LastIndexOf finds the final dot, so rec.v2.CFF gives rec.v2 as the
                            // base name passed to RenameFile.
                            string shortFilenameNoExtension = shortFilename.Substring(0, pos);
                            //Step 3: Rename extracted files as per the CFG file contents.
                            if (CommonFileOperations.DetermineRename(cfgFileName, renameOption) == (int)RENAME_LOGIC.RENAME_FILE) {
                                MaintainLog.AddToLog("Renaming: " + shortFilename, activityLog);
                                // RenameFile receives the temporary path in Extracts together with
                                // the record time and naming fields, and places the result in
                                // outputPath.
                                CommonFileOperations.RenameFile(cfgFileName, shortFilenameNoExtension, subfilenameExtension, outputPath, cfgFileTime,
                                timeCode, stationName, deviceName, companyName, renameOption);
                            }
                            else {
                                // Without renaming, the file keeps its extracted name; if
                                // File.Move throws, for example because the destination already
                                // exists, the exception propagates up to the handlers in
                                // MMSConnect.
                                string localFilename = outputPath + "\\" + shortFilename;
                                File.Move(cfgFileName, localFilename);
                            }
                            //Step 3: Increment the zipfileCount
                            zipfileCount++;
                        }
                        if (subfilenameExtension == "CFG") {
                            // The caller's ref variable receives the path of the CFG being
                            // processed, which is the last one when the archive holds several.
                            cfgFile = extractedfilename;
                            // From here on filetime is non-empty, so every later entry in the
                            // sorted list is also moved and dated with this record's time.
                            filetime = CommonFileOperations.CFGReader(extractedfilename);
                            filetime = CommonFileOperations.FormatCFGTime(filetime);
                            string shortFilename;
                            shortFilename = Path.GetFileName(extractedfilename);
                            MaintainLog.AddToLog("Decompressing: " + shortFilename, activityLog);
                            int pos = shortFilename.LastIndexOf('.');
                            string shortFilenameNoExtension = shortFilename.Substring(0, pos);
                            //Step 3: Rename extracted files as per the CFG file contents.
                            if (CommonFileOperations.DetermineRename(extractedfilename, renameOption) == (int)RENAME_LOGIC.RENAME_FILE) {
                                MaintainLog.AddToLog("Renaming: " + shortFilename, activityLog);
                                CommonFileOperations.RenameFile(extractedfilename, shortFilenameNoExtension, subfilenameExtension, outputPath, filetime,
                                timeCode, stationName, deviceName, companyName, renameOption);
                            }
                            else {
                                string localFilename = outputPath + "\\" + shortFilename;
                                File.Move(extractedfilename, localFilename);
                            }
                            //Step 3: Increment the zipfileCount
                            zipfileCount++;
                        }
                        //If the filename isn't one of the COMTRADE extensions, extract that file too.
                        if (subfilenameExtension != "CFG" && subfilenameExtension != "CFF" && filetime.Length > 0) {
                            // Reached for any other extension only after a CFG has set filetime;
                            // an entry that sorts ahead of every CFG in the archive is neither
                            // moved nor counted and stays in Extracts.
                            string shortFilename;
                            shortFilename = Path.GetFileName(extractedfilename);
                            MaintainLog.AddToLog("Decompressing: " + shortFilename, activityLog);
                            int pos = shortFilename.LastIndexOf('.');
                            string shortFilenameNoExtension = shortFilename.Substring(0, pos);
                            //Step 3: Rename extracted files as per the CFG file contents.
                            if (CommonFileOperations.DetermineRename(extractedfilename, renameOption) == (int)RENAME_LOGIC.RENAME_FILE) {
                                MaintainLog.AddToLog("Renaming: " + shortFilename, activityLog);
                                // Companion files are renamed with the CFG's time, so all files of
                                // a record carry the same time in their names.
                                CommonFileOperations.RenameFile(extractedfilename, shortFilenameNoExtension, subfilenameExtension, outputPath, filetime,
                                timeCode, stationName, deviceName, companyName, renameOption);
                            }
                            else {
                                string localFilename = outputPath + "\\" + shortFilename;
                                File.Move(extractedfilename, localFilename);
                            }
                            //Step 3: Increment the zipfileCount
                            zipfileCount++;
                        }
                    }
                    else {
                        //Step 2: Delete the extraneous files that do not need to be downloaded.
                        File.Delete(extractedfilename);
                    }
                }
            }
            // Returns the formatted time of the last CFG processed, or an empty string when the
            // archive held none.
            return filetime;
        }

        //Evaluates the File Time of the CFG and returns an Integer Value (1 = Download Files, 0 = Skip to Next Device (CFG is too old). 
        public int EvaluateMMSFileTime(string fileTime, string file) {

            // Returns 1 only when the listing time is strictly later than the task time; an entry
            // at exactly the task time is skipped.
            int toDownload = 0;
            //Step 2:  Convert filetime (long) to DateTime
            long filetimeInt = Int64.Parse(fileTime);
            // The listing time is treated as milliseconds and cut to seconds to compare with
            // GetUNIXTime, e.g. 1700000000500 becomes 1700000000, and a task time at that same
            // second gives 0. Int64.Parse throws on any non-numeric text.
            filetimeInt = filetimeInt / 1000;
            long taskFileTimeUnix = CommonFileOperations.GetUNIXTime(taskFileTime);
            if (filetimeInt > taskFileTimeUnix) {
                toDownload = 1;
            }
            else
            {
                MaintainLog.AddToLog(file + " is older then the time specified in the task file, this file will not be downloaded.", activityLog);
            }
            return toDownload;
        }

        /// <summary>
        /// Downloads one ZIP entry, unpacks it through MMSZipExtractor and returns how many files
        /// it placed in outputPath. The localFilename argument is overwritten before it is used.
        /// </summary>
        private int DownloadZIP(IedConnection con, string filename, string fileTime, string file, string remotePathNoSlash, string localFilename, string pathname) {
            string filetime = "";
            int numberOfCFG = 0;
            // A bare listing name is qualified with the directory, so rec.zip under COMTRADE
            // becomes /COMTRADE/rec.zip; with an empty directory it becomes //rec.zip.
            if (!filename.Contains("/")) {
                filename = "/" + remotePathNoSlash + "/" + filename;
            }
            if (filename.Contains('/')) {
                // The local name is the part after the last separator. The backslash test runs
                // second, so a name holding both separators ends up with the part after its last
                // backslash.
                localFilename = filename.Substring((filename.LastIndexOf("/")) + 1);
            }
            if (filename.Contains('\\')) {
                localFilename = filename.Substring((filename.LastIndexOf("\\")) + 1);
            }
            // In TRIG mode the listing was not pre-filtered by time, so the task time is checked
            // here, as for the other files.
            if (turboOption == "0" && Int64.Parse(fileTime) / 1000 <= CommonFileOperations.GetUNIXTime(taskFileTime)) {
                MaintainLog.AddToLog(file + " is older then the time specified in the task file, this file will not be downloaded.", activityLog);
                return 0;
            }
            MaintainLog.AddToLog("Downloading: " + filename, activityLog);
            // The zip is staged in pathname, so ExtractZipFile unpacks it into pathname\Extracts.
            localFilename = pathname + "\\" + localFilename;
            MMSFileOperations.DownloadFile(filename, localFilename, con);
            MMSZipExtractor(pathname, localFilename, out numberOfCFG, ref filetime);
            // finalFileTime is advanced with the ZIP's own listing time, not with the CFG time
            // found inside, and only when at least one file was placed.
            if (numberOfCFG > 0) {
                long filetimeInt = Int64.Parse(fileTime);
                filetimeInt = filetimeInt / 1000;
                // GetFinalTime compares the seconds value but stores the DateTime text, so
                // finalFileTime holds the string form that GetUNIXTime parses on the next
                // comparison.
                DateTime filetimeDate = CommonFileOperations.GetDatefromUNIXtime(filetimeInt);
                finalFileTime = MMSFileOperations.GetFinalTime(filetimeInt, filetimeDate.ToString(), finalFileTime);
            }
            return numberOfCFG;
        }

        /// <summary>
        /// Downloads a file outside the COMTRADE set and returns 1 if it was placed in outputPath,
        /// else 0. Unlike CFG and ZIP downloads, it is staged in the process's current directory
        /// rather than in pathname.
        /// </summary>
        private int DownloadNONCOMTRADE(IedConnection con, string filename, string file, string fileTime, string remotePathNoSlash, string localFilename, string filenameNoExtension, string extension) {

            string shortFilename = "";
            string currDir;
            currDir = System.IO.Directory.GetCurrentDirectory();
            int numberOfCFG = 0;
            // The listing time is cut from milliseconds to seconds, as in EvaluateMMSFileTime;
            // Int64.Parse throws if fileTime is not numeric.
            long filetimeInt = Int64.Parse(fileTime);
            filetimeInt = filetimeInt / 1000;

            if (!filename.Contains("/")) {
                filename = "/" + remotePathNoSlash + "/" + filename ;
            }
            if (filename.Contains('/')) {
                localFilename = filename.Substring((filename.LastIndexOf("/")) + 1);
                shortFilename = localFilename;
            }
            if (filename.Contains('\\')) {
                localFilename = filename.Substring((filename.LastIndexOf("\\")) + 1);
                shortFilename = localFilename;
            }

            // TRIG mode checks age here because its listing was not filtered, whereas SAVE mode
            // below skips the test because MMSConnect queued only newer entries. With any other
            // turboOption value, nothing is downloaded and 0 is returned.
            if (turboOption == "0") {
                long taskFileTimeUnix = CommonFileOperations.GetUNIXTime(taskFileTime);
                if (filetimeInt > taskFileTimeUnix) {
                    MaintainLog.AddToLog("Downloading: " + filename, activityLog);
                    localFilename =  currDir + "\\" + localFilename;
                    MMSFileOperations.DownloadFile(filename, localFilename, con);
                    // Only times above 946706400 seconds are used for renaming; at or below it,
                    // the file is moved under its remote name instead, replacing any file of that
                    // name in outputPath.
                    if (filetimeInt > 946706400) {
                        MaintainLog.AddToLog("Renaming: " + filename, activityLog);
                        DateTime filetimeDate = CommonFileOperations.GetDatefromUNIXtime(filetimeInt);
                        // RenameFile gets the DateTime text as the record time, the same form that
                        // GetFinalTime stores.
                        CommonFileOperations.RenameFile(localFilename, filenameNoExtension, extension, outputPath, filetimeDate.ToString(), timeCode,
                            stationName, deviceName, companyName, renameOption);
                    }
                    else {
                        string localOutputPath = outputPath + "\\" + shortFilename;
                        if (System.IO.File.Exists(localOutputPath)) {
                            // Deleting first lets File.Move succeed when an earlier run left a
                            // file with the same name.
                            System.IO.File.Delete(localOutputPath);
                        }
                        System.IO.File.Move(localFilename, localOutputPath);
                    }
                    // Counts one placed file; MMSConnect adds the result to its per-directory done
                    // count.
                    numberOfCFG++;
                    DateTime filetimeDate1 = CommonFileOperations.GetDatefromUNIXtime(filetimeInt);
                    string sfiletime = filetimeDate1.ToString();
                    // The file's listing time can raise finalFileTime, since GetFinalTime keeps
                    // the later of this and the current value.
                    finalFileTime = MMSFileOperations.GetFinalTime(filetimeInt, sfiletime, finalFileTime);
                }
                else
                    MaintainLog.AddToLog(file + " is older then the time specified in the task file, this file will not be downloaded.", activityLog);
            }
            // SAVE mode repeats the same steps without the age test.
            if (turboOption =="1") {
                MaintainLog.AddToLog("Downloading: " + filename, activityLog);
                localFilename = currDir + "\\" + localFilename;
                MMSFileOperations.DownloadFile(filename, localFilename, con);
                if (filetimeInt > 946706400) {
                    MaintainLog.AddToLog("Renaming: " + filename, activityLog);
                    DateTime filetimeDate = CommonFileOperations.GetDatefromUNIXtime(filetimeInt);
                    CommonFileOperations.RenameFile(localFilename, filenameNoExtension, extension, outputPath, filetimeDate.ToString(), timeCode,
                        stationName, deviceName, companyName, renameOption);
                }
                else
                {
                    string localOutputPath = outputPath + "\\" + shortFilename;
                    if (System.IO.File.Exists(localOutputPath)) {
                        System.IO.File.Delete(localOutputPath);
                    }
                    System.IO.File.Move(localFilename, localOutputPath);
                }
                numberOfCFG++;
                DateTime filetimeDate1 = CommonFileOperations.GetDatefromUNIXtime(filetimeInt);
                string sfiletime = filetimeDate1.ToString();
                finalFileTime = MMSFileOperations.GetFinalTime(filetimeInt, sfiletime, finalFileTime);
            }
            return numberOfCFG;
        }

        //Parse the line from the task file to get neccessary values.
        public void MMSLineParser(string line) {
            // Fields are read by position: 1 address, 2 port, 3 time code, 4 station, 5 device, 6
            // company, 7 output path, 8 remote paths, 9 task time, 10 extensions, 11 rename
            // option, 12 TRIG/SAVE, 15 driver. A line with fewer than 16 fields throws
            // IndexOutOfRangeException, and a comma inside a value shifts every later field.
            lineElements = line.Split(',');

            //Tokenise and extract IP Address and Port Number for the MMS device.
            IPaddress = lineElements[1].Trim();
            portNumber = lineElements[2].Trim();

            //Tokenise Elemnt 3 (Start Time).
            if (lineElements[3].Length > 0)
                timeCode = lineElements[3].Trim();
            // Emptiness is tested before trimming, so a field of only spaces counts as given and
            // becomes an empty string instead of taking the header default.
            if (lineElements[3].Length == 0)
                timeCode = BaseClass.myHeaders.timeCode;

            //Tokenise and extract Station Name and Device Name
            if (lineElements[4].Length > 0)
                stationName = lineElements[4].Trim();
            // deviceName has no header default, so an empty field keeps whatever the field held
            // before.
            if (lineElements[5].Length > 0)
                deviceName = lineElements[5].Trim();
            if (lineElements[4].Length == 0)
                stationName = BaseClass.myHeaders.stationName;

            //Tokenise and extract Company Name
            if (lineElements[6].Length > 0)
                companyName = lineElements[6].Trim();
            if (lineElements[6].Length == 0)
                companyName = BaseClass.myHeaders.companyName;

            //Tokenise and extract Output Path 
            if (lineElements[7].Length > 0)
                outputPath = lineElements[7].Trim();
            // A blank output path falls back to the header's output path.
            if (lineElements[7].Length == 0)
                outputPath = BaseClass.myHeaders.outputPath;

            //Tokenise and extract remote paths to poll.
            remotePaths = lineElements[8].Trim().Split('|');

            //Extract the task file time.
            taskFileTime = lineElements[9].Trim();

            //Tokenise and extract the file extensions to poll.
            if (lineElements[10].Trim() != "*")
                extensionlist = lineElements[10].Trim().Split('|');
            else
                isStar = 1;
            
            //Read rename option from file.
            renameOption = lineElements[11].Trim();

            //Read Turbo Option from file.
            if (lineElements[12].Trim() == "TRIG") {
                // Any value other than TRIG or SAVE leaves turboOption unchanged (null on a new
                // instance); MMSConnect then queues no file for download.
                turboOption = "0";
            }
            if (lineElements[12].Trim() == "SAVE") {
                turboOption = "1";
            }

            //Parse Driver Name.
            driverName = lineElements[15].Trim();
        }

        //Perform the connect and download for the remote directories specified in the task file line.
        public string MMSConnect(string pathname, string healthLog)
        { 
            // Names of listed files that pass both filters, kept in listing order until the sort.
            List<string> potentialDownloadList = new List<string>();
            // One slot per listed file for each directory; it grows past 1000 matches.
            string[] fileDateTimeArray = new string[1000];
            string activityLogMessageString = "";
            // Progress lines go to ProgressTracker.txt inside pathname, the same folder used to
            // stage CFG, CFF and ZIP downloads.
            string progressTracker = pathname + "\\ProgressTracker.txt";

            //Provides a holding string for the last downloaded CFG filename we know actually contains data.
            string cfgFileNameNoExtension = "";
            // filename is declared here so the outer TimeoutException handler can report the last
            // name it held.
            string filename = "";
            string filetime = "";
            string extension = "";
            string returnedFileTime = "";
            // cfgFileTime survives across loop iterations, because companion files that follow an
            // accepted CFG are renamed with it.
            string cfgFileTime = "";
            string localnetworkPath = "";
            // done counts files placed for the current directory; after each directory it is added
            // to filesSuccessfullyDownloaded and reset.
            int done = 0;
            // error and connected steer the finally block, deciding which time is returned and
            // which progress and health lines are written.
            int error = 0;
            int connected = 0;
            // x counts entries queued in the list and in fileDateTimeArray, while y walks the
            // sorted list so that fileDateTimeArray[y] stays paired with the current file.
            int x = 0;
            int y = 0;
            // fileCount is the CFG/CFF verdict: 0 keeps the record, and 1 means
            // EvaluateCFGFileTime rejected it and deleted the staged copy.
            int fileCount = 0;
            // directoryCount counts download timeouts within the current directory only.
            int directoryCount = 0;
            int filesPolled = 0;
            int filesSuccessfullyDownloaded = 0;

            //Set the initial finalFileTime to the taskFileTime.
            finalFileTime = taskFileTime;
                        
            //Create a IEDConnection object and attempt to connect to the specified server.
            IedConnection con = new IedConnection();
            // All work runs inside one try, so any escaping failure, including the third timeout
            // in a directory, ends the whole device and sets error.
            try
            {
                // Connect uses the fixed port 102 with a request timeout of 5000 ms.
                const int port = 102;
                con.RequestTimeout = 5000;
                con.Connect(IPaddress, port);
                
                activityLogMessageString = "Successfully connected to: " + IPaddress + ":" + portNumber;
                MaintainLog.AddToLog(activityLogMessageString, activityLog);
                // connected is set only after Connect returns, so a failed connect leaves it at 0
                // and the finally block logs Connection Failed.
                connected = 1;
                if (isRemote == 1 && noLogs == 0)
                {
                    MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," +
                        DateTime.Now.ToString() + ",Successful Connection", healthLog);
                }
          
                //If connected, obtain the directory listing of the remote path specified.
                foreach (string remotePath in remotePaths)
                {
                    activityLogMessageString = "Attempting to get file directory listing";
                    MaintainLog.AddToLog(activityLogMessageString, activityLog);
                    // files stays null when the listing call throws; the directory is then
                    // skipped, but the per-directory reset below still runs.
                    List<FileDirectoryEntry> files = null;
                    try
                    {
                        files = con.GetFileDirectory(remotePath);
                    }
                    catch (IedConnectionException ex)
                    {
                        activityLogMessageString = "Exception throw on attempt to get directory listing via MMS, please see exception error details: " + ex.GetIedClientError().ToString();
                        MaintainLog.AddToLog(activityLogMessageString, activityLog);
                        MaintainLog.AddToLog("", activityLog);
                    }

                    if (files != null)
                    {

                        // An empty listing is logged as a failure, the same as one that could not
                        // be read.
                        if (files.Count > 0)
                        {
                            activityLogMessageString = "Successfully recieved file listing for: " + IPaddress + ":" + portNumber + remotePath;
                            MaintainLog.AddToLog(activityLogMessageString, activityLog);
                            //get all the filenames from the remote directory.
                            foreach (FileDirectoryEntry entry in files)
                            {
                                // The modified time is kept as the library's raw number, which
                                // EvaluateMMSFileTime and the download helpers divide by 1000 to
                                // get seconds.
                                string fileDetails = entry.GetFileName() + "|" + entry.GetLastModified().ToString() + "|" + entry.GetFileSize().ToString();
                                activityLogMessageString = "Evaluating " + fileDetails;
                                MaintainLog.AddToLog(activityLogMessageString, activityLog);
                                // filesPolled counts every listed entry in every directory,
                                // whether or not it passes the filters.
                                filesPolled++;

                                filename = entry.GetFileName();
                                filetime = entry.GetLastModified().ToString();
                                //Check if the file is of a specified type and evaluate if we should download this file.
                                int fileExtensionResult = CommonFileOperations.EvaluateFileExtension(filename, activityLog, extensionlist, isStar);
                                int evaluateMMSFileTimeResult = 0;
                                // TRIG accepts every entry here and judges age after download;
                                // SAVE filters now by listing time through EvaluateMMSFileTime.
                                if (turboOption == "0")
                                {
                                    evaluateMMSFileTimeResult = 1;
                                }
                                if (turboOption == "1")
                                {
                                    evaluateMMSFileTimeResult = EvaluateMMSFileTime(filetime, filename);
                                }

                                // Both tests must return 1 for the entry to be queued.
                                if (fileExtensionResult == 1 && evaluateMMSFileTimeResult == 1)
                                {
                                    activityLogMessageString = "Adding " + filename + " to potential download list";
                                    MaintainLog.AddToLog(activityLogMessageString, activityLog);
                                    potentialDownloadList.Add(filename);
                                    // fileDateTimeArray is indexed in listing order and is sorted
                                    // together with the list before download.
                                    if (x == fileDateTimeArray.Length)
                                        Array.Resize(ref fileDateTimeArray, x * 2);
                                    fileDateTimeArray[x] = filetime;
                                    x++;
                                }

                            }
                            // localnetworkPath is the remote path without leading and trailing
                            // slashes, used to qualify bare file names: /COMTRADE/, /COMTRADE and
                            // COMTRADE/ all give COMTRADE, and / gives an empty string. A path
                            // containing no slash matches none of these branches, so
                            // localnetworkPath keeps its previous value.
                            if (remotePath.Contains('/') && remotePath != "/")
                            {
                                if (remotePath[0] == '/')
                                {
                                    localnetworkPath = remotePath.TrimStart('/');
                                    if (localnetworkPath[localnetworkPath.Length - 1] == '/')
                                    {
                                        localnetworkPath = localnetworkPath.Remove(localnetworkPath.Length - 1, 1);
                                    }
                                }
                                else if (remotePath[remotePath.Length - 1] == '/')
                                    localnetworkPath = remotePath.Remove(remotePath.Length - 1, 1);
                            }
                            else if (remotePath == "/")
                            {
                                localnetworkPath = "";
                            }


                            //Sort the potential download list alphabetically
                            string[] sortedNames = potentialDownloadList.ToArray();
                            // Array.Sort with a keys array and an items array reorders both over
                            // the first x slots, so each time moves with its file; e.g. rec.DAT,
                            // rec.CFG, rec.HDR become rec.CFG, rec.DAT, rec.HDR, putting the CFG
                            // ahead of its companions. With x = 0 nothing moves.
                            Array.Sort(sortedNames, fileDateTimeArray, 0, x);
                            // sortedNames has exactly the list's length, so only real entries are
                            // sorted and the rebuilt list holds the same names in the new order.
                            potentialDownloadList = new List<string>(sortedNames);
                            //We should check if the directory even exists first, if MIVORIA doesn't have
                            //permission, no error will be thrown from the above code, because list was previously 
                            //cached to memory.
                            if (Directory.Exists(outputPath))
                            {
                                //Iterate through the list and download the files specified.
                                foreach (string file in potentialDownloadList)
                                {
                                    if (file != null && file.Length > 0)
                                    {
                                        // Only TimeoutException is caught per file; any other
                                        // exception leaves the directory loop and ends the device
                                        // in the outer handlers.
                                        try
                                        {
                                            // Names without a dot are skipped, though y still
                                            // advances for them.
                                            if (file.Contains("."))
                                            {
                                                filename = file;
                                                int dotpos = filename.LastIndexOf(".");
                                                string filenameNoExtension = filename.Substring(0, dotpos);
                                                extension = CommonFileOperations.GetExtension(filename);
                                                string localFilename = "";
                                                string shortFilename = "";
                                                extension = extension.ToUpper();
                                                // For a CFF, TRIG downloads the file and then tests
                                                // the time read from inside it, while SAVE relies on
                                                // the listing filter already applied.
                                                if (extension == "CFF")
                                                {
                                                    if (turboOption == "0")
                                                    {
                                                        activityLogMessageString = "Evaluating: " + filename;
                                                    }
                                                    if (turboOption == "1")
                                                    {
                                                        activityLogMessageString = "Downloading: " + filename;
                                                    }
                                                    MaintainLog.AddToLog(activityLogMessageString, activityLog);
                                                    //If for some reason the filename doesn't have the remote directory path in it, add it.
                                                    if (!filename.Contains("/"))
                                                    {
                                                        filename = "/" + localnetworkPath + "/" + filename;
                                                    }
                                                    if (filename.Contains('/'))
                                                    {
                                                        localFilename = filename.Substring((filename.LastIndexOf("/")) + 1);
                                                        shortFilename = localFilename;
                                                    }
                                                    if (filename.Contains('\\'))
                                                    {
                                                        localFilename = filename.Substring((filename.LastIndexOf("\\")) + 1);
                                                        shortFilename = localFilename;
                                                    }
                                                    // The file is staged in pathname first, and only
                                                    // accepted files move on to outputPath.
                                                    localFilename = pathname + "\\" + localFilename;
                                                    MMSFileOperations.DownloadFile(filename, localFilename, con);
                                                    filetime = CommonFileOperations.CFFReader(localFilename);
                                                    filetime = CommonFileOperations.FormatCFGTime(filetime);
                                                    if (turboOption == "0")
                                                    {
                                                        // EvaluateCFGFileTime returns 1 and deletes the
                                                        // staged copy when the task time is at or after the
                                                        // CFF time, for example when both fall in the same
                                                        // second; the file then goes no further.
                                                        fileCount = MMSFileOperations.EvaluateCFGFileTime(localFilename, taskFileTime, activityLog, filename, filetime);
                                                    }
                                                    if (turboOption == "1")
                                                    {
                                                        fileCount = 0;
                                                    }
                                                    if (fileCount == 0)
                                                    {
                                                        // Renamed or moved, the CFF advances done and
                                                        // finalFileTime.
                                                        if (CommonFileOperations.DetermineRename(filename, renameOption) == (int)RENAME_LOGIC.RENAME_FILE)
                                                        {
                                                            activityLogMessageString = "Renaming: " + filename;
                                                            MaintainLog.AddToLog(activityLogMessageString, activityLog);
                                                            CommonFileOperations.RenameFile(localFilename, filenameNoExtension, extension, outputPath, filetime,
                                                            timeCode, stationName, deviceName, companyName, renameOption);
                                                        }
                                                        else
                                                        {
                                                            //Move the file to the output directory.
                                                            string localOutputPath = outputPath + "\\" + shortFilename;
                                                            if (System.IO.File.Exists(localOutputPath))
                                                            {
                                                                System.IO.File.Delete(localOutputPath);
                                                            }
                                                            System.IO.File.Move(localFilename, localOutputPath);
                                                        }
                                                        long filetimeInt = CommonFileOperations.GetUNIXTime(filetime);
                                                        finalFileTime = MMSFileOperations.GetFinalTime(filetimeInt, filetime, finalFileTime);
                                                        done++;
                                                    }
                                                }
                                                // A CFG that passes records its base name, which
                                                // lets the following same-named files be fetched as
                                                // part of its record.
                                                if (extension == "CFG")
                                                {
                                                    if (turboOption == "0")
                                                    {
                                                        activityLogMessageString = "Evaluating: " + filename;
                                                    }
                                                    if (turboOption == "1")
                                                    {
                                                        activityLogMessageString = "Downloading: " + filename;
                                                    }
                                                    MaintainLog.AddToLog(activityLogMessageString, activityLog);
                                                    if (!filename.Contains("/"))
                                                    {
                                                        filename = "/" + localnetworkPath + "/" + filename;
                                                    }
                                                    if (filename.Contains('/'))
                                                    {
                                                        localFilename = filename.Substring((filename.LastIndexOf("/")) + 1);
                                                        shortFilename = localFilename;
                                                    }
                                                    if (filename.Contains('\\'))
                                                    {
                                                        localFilename = filename.Substring((filename.LastIndexOf("\\")) + 1);
                                                        shortFilename = localFilename;
                                                    }
                                                    localFilename = pathname + "\\" + localFilename;
                                                    MMSFileOperations.DownloadFile(filename, localFilename, con);
                                                    cfgFileTime = CommonFileOperations.CFGReader(localFilename);
                                                    cfgFileTime = CommonFileOperations.FormatCFGTime(cfgFileTime);
                                                    if (turboOption == "0")
                                                    {
                                                        fileCount = MMSFileOperations.EvaluateCFGFileTime(localFilename, taskFileTime, activityLog, filename, cfgFileTime);
                                                    }
                                                    if (turboOption == "1")
                                                    {
                                                        fileCount = 0;
                                                    }
                                                    if (fileCount == 0)
                                                    {
                                                        // The remote base name is recorded before renaming,
                                                        // so companions match on it, e.g. rec for rec.CFG,
                                                        // rec.DAT and rec.HDR.
                                                        cfgFileNameNoExtension = filenameNoExtension;
                                                        if (CommonFileOperations.DetermineRename(filename, renameOption) == (int)RENAME_LOGIC.RENAME_FILE)
                                                        {
                                                            activityLogMessageString = "Renaming: " + filename;
                                                            MaintainLog.AddToLog(activityLogMessageString, activityLog);
                                                            CommonFileOperations.RenameFile(localFilename, filenameNoExtension, extension, outputPath, cfgFileTime,
                                                            timeCode, stationName, deviceName, companyName, renameOption);
                                                        }
                                                        else
                                                        {
                                                            //Move the file to the output directory.
                                                            string localOutputPath = outputPath + "\\" + shortFilename;
                                                            if (System.IO.File.Exists(localOutputPath))
                                                            {
                                                                System.IO.File.Delete(localOutputPath);

                                                            }
                                                            System.IO.File.Move(localFilename, localOutputPath);

                                                        }
                                                        long filetimeInt = CommonFileOperations.GetUNIXTime(cfgFileTime);
                                                        finalFileTime = MMSFileOperations.GetFinalTime(filetimeInt, cfgFileTime, finalFileTime);
                                                        done++;
                                                    }
                                                    else
                                                    {
                                                        // A rejected CFG clears the base name, so its DAT,
                                                        // INF and HDR files fall to the branch below, where
                                                        // those extensions are not downloaded.
                                                        cfgFileNameNoExtension = "";
                                                    }
                                                }
                                                if (extension != "CFG" && extension != "CFF")
                                                {
                                                    // Matches only the base name of the most recently
                                                    // accepted CFG; a CFF never sets it.
                                                    if (filenameNoExtension == cfgFileNameNoExtension)
                                                    {
                                                        //It is a sub file related to the CFG, previously downloaded.
                                                        if (!filename.Contains("/"))
                                                        {
                                                            filename = "/" + localnetworkPath + "/" + filename;
                                                        }
                                                        if (filename.Contains('/'))
                                                        {
                                                            localFilename = filename.Substring((filename.LastIndexOf("/")) + 1);
                                                            shortFilename = localFilename;
                                                        }
                                                        if (filename.Contains('\\'))
                                                        {
                                                            localFilename = filename.Substring((filename.LastIndexOf("\\")) + 1);
                                                            shortFilename = localFilename;
                                                        }
                                                        localFilename = pathname + "\\" + localFilename;
                                                        activityLogMessageString = "Downloading: " + filename;
                                                        MaintainLog.AddToLog(activityLogMessageString, activityLog);
                                                        MMSFileOperations.DownloadFile(filename, localFilename, con);
                                                        if (CommonFileOperations.DetermineRename(filename, renameOption) == (int)RENAME_LOGIC.RENAME_FILE)
                                                        {
                                                            activityLogMessageString = "Renaming: " + filename;
                                                            MaintainLog.AddToLog(activityLogMessageString, activityLog);
                                                            // Companions are renamed with the accepted CFG's
                                                            // time, so every file of the record carries the same
                                                            // time in its name.
                                                            CommonFileOperations.RenameFile(localFilename, filenameNoExtension, extension, outputPath, cfgFileTime,
                                                            timeCode, stationName, deviceName, companyName, renameOption);
                                                        }
                                                        else
                                                        {
                                                            //Move the file to the output directory.
                                                            string localOutputPath = outputPath + "\\" + shortFilename;
                                                            if (System.IO.File.Exists(localOutputPath))
                                                            {
                                                                System.IO.File.Delete(localOutputPath);
                                                            }
                                                            System.IO.File.Move(localFilename, localOutputPath);
                                                        }
                                                        // Companions count toward done but leave
                                                        // finalFileTime unchanged.
                                                        done++;
                                                    }
                                                    else
                                                    {
                                                        // DAT, INF and HDR files without an accepted CFG are
                                                        // skipped; any other extension is downloaded on its
                                                        // own listing time, and ZIP archives are downloaded
                                                        // and unpacked.
                                                        if (extension != "DAT" && extension != "INF" && extension != "HDR" && extension != "ZIP" && extension != "CFF")
                                                        {
                                                            //If the file is not part of the comtrade files, download it regardless.
                                                            done += DownloadNONCOMTRADE(con, filename, file, fileDateTimeArray[y], localnetworkPath, localFilename, filenameNoExtension, extension);
                                                        }
                                                        if (extension == "ZIP")
                                                        {
                                                            done += DownloadZIP(con, filename, fileDateTimeArray[y], file, localnetworkPath, localFilename, pathname);
                                                        }
                                                    }

                                                }
                                            }
                                        }
                                        catch (TimeoutException ex)
                                        {
                                            // directoryCount is reset for each directory, so three
                                            // timeouts in one directory abort the device, while
                                            // two in each of several directories do not.
                                            directoryCount++;
                                            if (directoryCount < 3)
                                            {
                                                activityLogMessageString = "Timeout exception caught on attempt to download " + file;
                                                MaintainLog.AddToLog(activityLogMessageString, activityLog);

                                            }
                                            else
                                            {
                                                activityLogMessageString = "Three timeout exceptions have been caught in the same remote directory. Throwing timeout exception.";
                                                MaintainLog.AddToLog(activityLogMessageString, activityLog);
                                                // Rethrowing leaves the outer try, so the remaining
                                                // directories and the driver read are skipped, and
                                                // the TimeoutException handler marks the run as an
                                                // error.
                                                throw ex;
                                            }
                                        }
                                    }
                                    y++;
                                }
                                // Logs this directory's done count before it is added to the
                                // total.
                                CommonFileOperations.LogConnectionResults(done, activityLog);
                            }
                            else
                            {
                                activityLogMessageString = "Output directory cannot be found or cannot be accessed, please check this directory exists and MIVORIA has permission to write to it.";
                                MaintainLog.AddToLog(activityLogMessageString, activityLog);

                            }



                        }
                        else
                        {
                            activityLogMessageString = "Failed to recieve file listing for: " + IPaddress + ":" + portNumber + remotePath;
                            MaintainLog.AddToLog(activityLogMessageString, activityLog);
                        }
                    }

                    // Runs for every remote path, whether or not its listing succeeded.
                    filesSuccessfullyDownloaded = filesSuccessfullyDownloaded + done;
                    done = 0;
                    x = 0;
                    y = 0;
                    directoryCount = 0;
                    potentialDownloadList.Clear();
                    // Blanks the first 1000 slots; any slots added by growth are rewritten before
                    // they are read, because x restarts at 0.
                    for (int z = 0; z < 1000; z++)
                        fileDateTimeArray[z] = "";
                }

                
                // The driver read uses the open connection, so it must come before Abort; it is
                // reached only when no exception escaped the directory loop.
                if (driverName != "None") {
                    IEC61850_LogicalNodes driver;
                    //Set the Network Path for Logging if it was Specified, otherwise Default to Output Path.
                    if (BaseClass.myHeaders.logPath.Length > 0) {
                        driver = new IEC61850_LogicalNodes(con, IPaddress, deviceName, stationName, companyName, driverName, timeCode, BaseClass.myHeaders.logPath);
                    }
                    else {
                        driver = new IEC61850_LogicalNodes(con, IPaddress, deviceName, stationName, companyName, driverName, timeCode, outputPath);
                    }
                    //Perform the MMS Logic to Read The Net_Driver and evaluate the Log Status and Trigger Conditions
                    driver.ReadFromDriver();
                    relayTriggered = driver.GetTriggerFlag();
                    List<string> driverActivity = driver.GetActivity();
                    // The driver's activity lines are appended straight to the activity log file.
                    File.AppendAllLines(activityLog, driverActivity);
                }
                // Abort ends the session, and Dispose in the finally block still runs afterwards.
                con.Abort();
            }
            catch (IedConnectionException ex)
            {
                // Each handler logs the failure and sets error to 1, which makes the method return
                // taskFileTime.
                activityLogMessageString = "Exception throw on attempt to connect to device via MMS, please see exception error details: " + ex.GetIedClientError().ToString();
                MaintainLog.AddToLog(activityLogMessageString, activityLog);
                MaintainLog.AddToLog("", activityLog);
                error = 1;
            }
            catch (ObjectDisposedException ex)
            {
                activityLogMessageString = "Exception throw on attempt to connect to device via MMS, please see exception error details: " + ex.Message;
                MaintainLog.AddToLog(activityLogMessageString, activityLog);
                MaintainLog.AddToLog("", activityLog);
                error = 1;
            }
            catch (TimeoutException ex)
            {
                // filename holds the last name assigned in the loops, which may already be
                // qualified with the directory.
                activityLogMessageString = "Timeout Exception throw on attempt to download a file via MMS, please see exception error details: " + ex.Message + " " + filename;
                MaintainLog.AddToLog(activityLogMessageString, activityLog);
                MaintainLog.AddToLog("", activityLog);
                error = 1;
            }
            catch (Exception ex)
            {
                activityLogMessageString = "Exception encountered in MMS connection, please see exception error details: " + ex.Message;
                MaintainLog.AddToLog(activityLogMessageString, activityLog);
                MaintainLog.AddToLog("", activityLog);
                error = 1;
            }
            finally
            {
                // Dispose runs on every path, including after Abort.
                con.Dispose();
                // connected is still 0 only when Connect itself threw.
                if (connected != 1 && isRemote == 1 && noLogs == 0)
                {
                        MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," +
                            DateTime.Now.ToString() + ",Connection Failed", healthLog);
                }
                if (error == 1)
                {
                    // On error, the caller gets back the task time it supplied rather than any
                    // file time reached before the failure.
                    returnedFileTime = taskFileTime;
                    if (isRemote == 0)
                    {
                        // The last device (lineCount equal to totalLines) writes Complete and
                        // earlier ones write Running; on error the two counts are written as N/A.
                        if (lineCount != totalLines)
                        {
                            MaintainLog.AddToLog("Running," + deviceName + ",N/A,N/A", progressTracker);
                        }
                        else
                        {
                            MaintainLog.AddToLog("Complete," + deviceName + ",N/A,N/A", progressTracker);

                        }
                    }
                    if (isRemote == 1 && noLogs == 0 && connected == 1)
                    { 
                        MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," +
                            DateTime.Now.ToString() + ",Exception Detected During Polling", healthLog);
                        MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," +
                            DateTime.Now.ToString() + ",Connection Closed", healthLog);
                    }

                }
                else
                {
                    // On success, the latest accepted time is returned; when nothing was accepted,
                    // this is still the task time.
                    returnedFileTime = finalFileTime;
                    if (isRemote == 0)
                    {
                        if (lineCount != totalLines)
                        {
                            // filesPolled counts listed entries and filesSuccessfullyDownloaded
                            // counts placed files, both summed over all directories.
                            MaintainLog.AddToLog("Running," + deviceName + "," + filesPolled.ToString() + "," + filesSuccessfullyDownloaded.ToString(), progressTracker);
                        }
                        else
                        {
                            MaintainLog.AddToLog("Complete," + deviceName + "," + filesPolled.ToString() + "," + filesSuccessfullyDownloaded.ToString(), progressTracker);
                        }
                    }
                    if (isRemote == 1 && noLogs == 0 && connected == 1)
                    {
                        MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," +
                            DateTime.Now.ToString() + ",Files Polled: " + filesSuccessfullyDownloaded.ToString(), healthLog);
                        MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," +
                            DateTime.Now.ToString() + ",Connection Closed", healthLog);
                    }
                }
            }
            return returnedFileTime;
        }

        /// <summary>
        /// Meaningful only after MMSConnect has run; it is false before that, or whenever no driver
        /// read took place.
        /// </summary>
        public bool GetTriggerFlag()
        {
            return relayTriggered;
        }
        }
}
