/*
 * Polls one relay over a SuperCom connection to an IP address and port. XMOD_LineParser loads one
 * comma-separated task line into static fields; XMODConnectSC then connects, logs in with an
 * ACCESS command, lists fault records with RF, downloads files of records newer than the task time
 * through XMODEM, writes a .SER file built from the RS event listing, and records activity, health
 * and progress lines. TransmitAndReceive carries every command exchange, writing the text and
 * collecting bytes until the port goes quiet. Settings, counters and callbacks are static and
 * shared by all instances, so the constructor and XMOD_LineParser must run before XMODConnectSC.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using SYRAVIO.Comm;

namespace FTP_FileExtractionTool
{
    class SCXModConnection
    {
        /// <summary>
        /// Action codes are compared with e.Action in OnConnect and OnFile; CSPF_COMTYPE and
        /// COM_RELAY select the port type in Init, CR_PREMIUM_ONLY is matched against ComResult
        /// there, and the remaining values feed RS_ConnectEx in ConnectToRelay.
        /// </summary>
        private const int ACTION_CONNECT_SUCCESS = 33;
        private const int ACTION_CONNECT_FAIL = 34;
        private const int ACTION_CONNECT_TRY = 37;
        private const int ACTION_FILE_START = 1;
        private const int ACTION_FILE_END = 6;
        private const int CSPF_COMTYPE = 256;
        private const int COM_RELAY = 22;
        private const int CR_PREMIUM_ONLY = 14;
        private const int PASSWORDSIZE = 80;
        private const int DEF_CONN_TIMEOUT = 10000;
        private const byte BAUD_115200 = 1;
        private const byte USER_DIAL_TONE = 0;

        /// <summary>
        /// Read by BreakRequest, so setting it ends MyDelay waits early and makes OnConnect answer
        /// with RetCode 0.
        /// </summary>
        public static bool bPgmClosing = false; //true when quiting the application !
        /// <summary>
        /// OnFileInfoProc is built in each run that gets a valid fault listing, and its
        /// UserEventProc goes to RS_RXFile_XMODEM; OnConnectInfoProc is built in ConnectToRelay for
        /// RS_ConnectEx.
        /// </summary>
        public static EventOnFile OnFileInfoProc;
        public static EventOnConnect OnConnectInfoProc;
        /// <summary>
        /// lineElements holds the last parsed task line and is also passed to
        /// FTPFileOperations.GetFinalTime; extensionlist holds the '|'-separated extension filter.
        /// </summary>
        private static String[] lineElements = new String[15];
        private static String[] extensionlist = new String[10];
        /// <summary>
        /// Filled by XMOD_LineParser, except activityLog, which the constructor sets; finalFileTime
        /// is the result time of the current run.
        /// </summary>
        private static String taskFileTime, finalFileTime, IPaddress, portNumber, timeCode, stationName, deviceName, companyName, outputPath, renameOption, turboOption, password, activityLog;
        public static bool fileDownloading;


        /// <summary>
        /// isStar is 1 when the extension filter is "*"; isRemote 1 sends results to the health log
        /// and 0 to the progress file; lineCount and totalLines decide between Running and Complete
        /// progress lines.
        /// </summary>
        private static int isStar = 0, isRemote = 0, noLogs = 0, lineCount, totalLines;


        /// <summary>
        /// Each argument lands in a static field, so creating an instance changes the log path,
        /// device position and remote flag for every instance.
        /// </summary>
        public SCXModConnection(String paramActivityLog, int currentDevice, int totalDevices, int remoteFlag)
        {
            activityLog = paramActivityLog;
            lineCount = currentDevice;
            totalLines = totalDevices;
            isRemote = remoteFlag;
        }

        public static bool BreakRequest()
        {
            if (bPgmClosing == true)
            {
                return (true);
            }
            return false;
        }

        void AddTrace(String sText)
        {
            Console.WriteLine(DateTime.Now.ToString("dd/MM/yy HH:mm:ss") + " " + sText);
        }

        /// <summary>
        /// Waits in 10 ms sleeps until SuperCom's elapsed-time count since the start reaches
        /// tDelay, returning sooner once bPgmClosing is set.
        /// </summary>
        public static void MyDelay(int tDelay)
        {
            int tStart = SuperCom.ComGetSysTime();
            while (BreakRequest() == false)
            {
                if (SuperCom.ComGetElapsedTime(tStart) >= tDelay)
                    break;
                System.Threading.Thread.Sleep(10); //release control
            }
        }

        /// <summary>
        /// Logs each connect stage reported through the callback, naming the address from the
        /// static fields; action codes other than the three named ones are not logged. RetCode is
        /// set to 0 while the application closes and to 1 otherwise.
        /// </summary>
        void OnConnect(OnConnectEventArgs e)
        {
            switch (e.Action)
            {
                case ACTION_CONNECT_SUCCESS:
                    MaintainLog.AddToLog("Successfully connected to " + IPaddress + ":" + portNumber, activityLog);
                    break;
                case ACTION_CONNECT_FAIL:
                    MaintainLog.AddToLog("Failed to connect to " + IPaddress + ":" + portNumber, activityLog);
                    break;
                case ACTION_CONNECT_TRY:
                    MaintainLog.AddToLog("Attempting to connect to " + IPaddress + ":" + portNumber, activityLog);
                    break;
            }

            if (bPgmClosing == true)
            {
                e.RetCode = 0;
            }
            else
            {
                e.RetCode = 1;  //continue
            }
        }

        /// <summary>
        /// Only the end-of-file action writes a log line; the start action and any other code do
        /// nothing.
        /// </summary>
        void OnFile(OnFileEventArgs e)
        {
            short action = e.Action;

            switch (action)
            {
                case ACTION_FILE_START:
                    break;
                case ACTION_FILE_END:
                    MaintainLog.AddToLog("Download complete", activityLog);
                    break;

            }
        }

        /// <summary>
        /// Splits a task line at commas and needs at least 15 fields, since index 14 is read;
        /// fields 0, 8 and 13 are not used here. Fields 1 and 2 give address and port, 3 to 7 time
        /// code, station, device, company and output path, 9 the task time, 10 the extension
        /// filter, 11 the rename option, 12 the mode and 14 the password.
        /// </summary>
        public void XMOD_LineParser(string line)
        {

            lineElements = line.Split(',');
            IPaddress = lineElements[1].Trim();

            portNumber = lineElements[2].Trim();

            // The empty tests use the untrimmed field, so a field of only spaces counts as set and
            // becomes "" after Trim; an empty time code, station, company or output path falls
            // back to BaseClass.myHeaders, and an empty device name becomes "".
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

            // taskFileTime is the cut-off: ParseFaultSummaryDir lists only records later than it,
            // and XMODConnectSC starts finalFileTime from it.
            taskFileTime = lineElements[9].Trim();

            //Filter list for extensions
            if (lineElements[10].Trim() != "*")
            {

                // A filter such as "CFG|DAT|HDR" gives three entries; ParseFaultSummaryDir looks
                // only for "HDR" in it, since CFG and DAT commands are listed regardless of the
                // filter.
                extensionlist = lineElements[10].Trim().Split('|');
                isStar = 0;
            }
            else
            {
                // With "*" the previous extensionlist is kept, but isStar = 1 makes
                // ParseFaultSummaryDir ignore it.
                isStar = 1;
            }

            renameOption = lineElements[11].Trim();

            if (lineElements[12].Trim() == "TRIG") { turboOption = "0"; }
            if (lineElements[12].Trim() == "SAVE") { turboOption = "1"; }
            // The password goes into the ACCESS command sent once the carrier is detected.
            password = lineElements[14].Trim();
        }

        /// <summary>
        /// Runs one full poll of the relay for the current task line and returns a time string:
        /// finalFileTime, advanced by each received file, when the run ends without an exception,
        /// or the unchanged taskFileTime when one was caught. localPath holds the progress file and
        /// the temporary .SER file, and received files are looked for there before RenameFile is
        /// called with outputPath.
        /// </summary>
        public string XMODConnectSC(string localPath, string healthLog)
        {
            // Starts each run from the task time so that a previous run's result, kept in the
            // static field, does not carry over.
            finalFileTime = taskFileTime;

            List<string> fileList = new List<string>();
            List<string> fileTimeList = new List<string>();

            List<string> sequenceOfEvents = new List<string>();
            List<string> sequenceOfEventsTimeList = new List<string>();

            // Written only for local runs (isRemote 0), one Running or Complete line per device.
            String progressPath = localPath + "\\" + "ProgressTracker.txt";

            String cfgString = "", error = "";


            // totalNoFiles is raised by ParseFaultSummaryDir through ref and by one for a moved
            // .SER file; filesDownloaded counts successful XMODEM receives plus that .SER file;
            // connection and exception are flags read in finally; Com selects port 0 for every
            // SuperCom call.
            int totalNoFiles = 0;
            int filesDownloaded = 0;
            int connection = 0;
            int exception = 0;
            int Com = 0;


            try
            {
                SuperCom.SetLicense("YOUR-SUPERCOM-LICENSE-KEY");




                String strTCPServer = "";
                int RCode, portNo;

                // The port must parse as an integer, yet the original text, not portNo, goes into
                // the "address:port" string.
                if (int.TryParse(portNumber, out portNo))
                {
                    strTCPServer = IPaddress + ":" + portNumber;

                    //Initialize RS port and connect to server
                    Init(Com);
                    // Init configures port Com as a relay-type socket; ConnectToRelay then dials
                    // the address only if Init left the port valid, reporting stages through
                    // OnConnect.
                    ConnectToRelay(Com, strTCPServer);

                    // RS_Carrier returning 1 is taken as connected; for any other value no login
                    // is tried, no EXIT is sent, and finally writes a Connection Failed health
                    // line for remote runs.
                    RCode = SuperCom.RS_Carrier(Com);

                    if (RCode == 1)
                    {
                        //Connectivity health logging
                        if (isRemote == 1 && noLogs == 0)
                        {
                            // Health lines share the layout company,station,device,local
                            // time,status.
                            MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + DateTime.Now.ToString() + ",Successful Connection", healthLog);
                        }


                        MaintainLog.AddToLog("Attempting to login", activityLog);
                        // From here on the run counts as connected: finally then skips the
                        // Connection Failed line and, on an exception, sends EXIT and hangs up.
                        connection = 1;

                        //Start Transmit password entry
                        String accessString = "ACCESS=" + password + '\r';


                        // The reply must contain "ACCESS GRANTED   : GLOBAL" exactly, with its
                        // three spaces, or the run logs Failed to login and goes straight to EXIT.
                        String responce = TransmitAndReceive(Com, accessString);

                        //What is the expected responce from the relay
                        if (responce.Contains("ACCESS GRANTED   : GLOBAL"))
                        {
                            MaintainLog.AddToLog("Successfully logged in", activityLog);
                            // The RF reply is parsed into fileList, a list of ready-to-send RO
                            // commands, and fileTimeList with one record time per command.
                            MaintainLog.AddToLog("Requesting fault summary listing", activityLog);

                            //Issue RF command to obtain fault summary
                            String rfResponce = TransmitAndReceive(Com, "RF" + '\r');

                            //Using the response parse the fault summary directory.
                            if (ParseFaultSummaryDir(rfResponce, ref fileList, ref fileTimeList, ref totalNoFiles))
                            {
                                //If files do exist on the relay, we will use xmodem to download via serial.
                                OnFileInfoProc = new EventOnFile(Com, IntPtr.Zero, OnFile);

                                // Each entry is a complete command such as "RO-12B1.CFG\r": it is
                                // sent as it stands, and the relay must answer with START XMODEM
                                // before the receive starts.
                                for (int i = 0; i < fileList.Count; i++)
                                {
                                    //in the carry response check will see "START XMODEM" to acknowledge xmodem has started;
                                                                        
                                    String filename = fileList[i].Substring(fileList[i].LastIndexOf('-') + 1);
                                    // Derives the file name from the command: the text after the
                                    // last '-' with the trailing '\r' removed, so "RO-12B1.CFG\r"
                                    // becomes "12B1.CFG".
                                    filename = filename.Substring(0,filename.Length-1);

                                    // Names that are empty, hold path or invalid characters, or
                                    // equal "." or ".." are logged and skipped without sending
                                    // their command.
                                    if (!IsPlainFileName(filename))
                                    {
                                        MaintainLog.AddToLog("Skipping fault record with invalid file name " + filename, activityLog);
                                        continue;
                                    }
                                                                        
                                    //Here we send the command to prepare the relay so we can download via serial
                                    String carryResponce = TransmitAndReceive(Com, fileList[i]);

                                    // Without START XMODEM in the reply, the reply is logged and
                                    // no receive and no '\r' follow for this entry.
                                    if (carryResponce.Contains("START XMODEM"))
                                    {
                                        MaintainLog.AddToLog("Starting download of " + filename, activityLog);
                                        int pFilelen = 0;
                                        // The bare name is passed to RS_RXFile_XMODEM, and only a
                                        // return value of 1 counts as a received file.
                                        byte[] s = SuperCom.StringToByteArray(filename);

                                        //If we were succesful in downloading the file, we should receive that back from the XMODEM function.
                                        if (SuperCom.RS_RXFile_XMODEM(Com, s, ref pFilelen, OnFileInfoProc.UserEventProc) == 1)
                                        {
                                            filesDownloaded++;

                                            // "12B1.CFG" gives finalFileName "12B1" and, through
                                            // GetExtension, the extension compared with "CFG";
                                            // filename then becomes the full path under localPath.
                                            String finalFileName = filename.Substring(0, filename.LastIndexOf('.'));
                                            String extension = CommonFileOperations.GetExtension(filename);

                                            filename = localPath + "\\" + filename;

                                            // cfgString changes only when a .CFG file arrives and
                                            // otherwise keeps its value across iterations, so the
                                            // .DAT and .HDR of a record, listed after its .CFG,
                                            // are renamed with the time read from the last
                                            // received .CFG.
                                            if (extension == "CFG"){
                                                cfgString = CommonFileOperations.CFGReader(filename);
                                                cfgString = CommonFileOperations.FormatCFGTime(cfgString);
                                            }

                                            CommonFileOperations.RenameFile(filename, finalFileName, extension, outputPath, cfgString, timeCode, stationName, deviceName, companyName, renameOption);

                                            MaintainLog.AddToLog("Renaming: " + filename, activityLog);

                                            // finalFileTime moves on with each received file, from
                                            // the .CFG time and its previous value.
                                            finalFileTime = FTPFileOperations.GetFinalTime(CommonFileOperations.GetUNIXTime(cfgString), cfgString, finalFileTime, lineElements);

                                        }

                                        // A bare '\r' follows every receive attempt that came
                                        // after START XMODEM, whether or not it succeeded, before
                                        // the next command.
                                        TransmitAndReceive(Com, "" + '\r');
                                    }
                                    else
                                    {
                                        MaintainLog.AddToLog("Not able to start XMODEM download for " + filename + "here is the responce from the relay " + carryResponce, activityLog);
                                    }
                                }

                                // Runs whenever the RF parse produced any entries, including ones
                                // skipped or failed above.
                                if (fileList.Count > 0)
                                {

                                    //Request sequence of events

                                    //issue Carry RS command.This returns a header and the database size.

                                    //Check header contains BE1 to know RX database size response can be deemed as valid.

                                    //For a valid response. Extract the number of events from the RX database size response.

                                    //If 0, dont run carry RSNum command. Return no data in sequence of events.

                                    //We parse the carryRSResponce as a seperate function to extract the contents of the sequence of events file.
                                    //Create the file and populate it with the contents of the response

                                    String carryRSResponce = TransmitAndReceive(Com, "RS" + '\r');

                                    // A count of 25 gives the command "RS-25\r"; a zero count, or
                                    // an RS reply without BE1, skips the .SER step.
                                    int noOfEventsInt = SCXMODOperations.GetNumberOfEvents(carryRSResponce);

                                    if (noOfEventsInt > 0)
                                    {
                                        String noOfEvents2 = "RS-" + noOfEventsInt.ToString() + '\r';
                                        carryRSResponce = TransmitAndReceive(Com, noOfEvents2);

                                        if (ParseSequenceOfEventsDir(carryRSResponce, ref sequenceOfEvents, ref sequenceOfEventsTimeList))
                                        {
                                            if (sequenceOfEventsTimeList.Count > 0)
                                            {
                                                // The .SER file is named after the last dated event
                                                // row: a time text "dd/mm/yyyy hh:mm:ss.fff", split
                                                // at spaces, then at '/' and ':', yields date
                                                // "yymmdd" and time "hhmmssfff".
                                                String lastSerTime = sequenceOfEventsTimeList[sequenceOfEventsTimeList.Count - 1];
                                                String[] lastSerTimeElements = lastSerTime.Split(' ');
                                                String[] lastSerDate = lastSerTimeElements[0].Split('/');
                                                // Only a four-character year is cut to its last two
                                                // characters; any other length is kept.
                                                if (lastSerDate[2].Length == 4)
                                                {
                                                    lastSerDate[2] = lastSerDate[2].Substring(2, 2);
                                                }

                                                String convertedLastSerDate = lastSerDate[2] + lastSerDate[1] + lastSerDate[0];
                                                String[] lastSerTimeEl = lastSerTimeElements[1].Split(':');

                                                // Only the last '.' in the seconds is removed,
                                                // joining whole and fractional parts.
                                                if (lastSerTimeEl[2].Contains('.')){
                                                    String secondsFormatted = lastSerTimeEl[2].Substring(0, lastSerTimeEl[2].LastIndexOf('.'));
                                                    String secondsFormatted2 = lastSerTimeEl[2].Substring(lastSerTimeEl[2].LastIndexOf('.')+1);
                                                    lastSerTimeEl[2] = secondsFormatted + secondsFormatted2;
                                                }

                                                String convertedSerTime = lastSerTimeEl[0] + lastSerTimeEl[1] + lastSerTimeEl[2];

                                                // The stamp joined with a comma must be a plain file
                                                // name, otherwise no .SER file is made and the stamp
                                                // is logged.
                                                if (IsPlainFileName(convertedLastSerDate + "," + convertedSerTime))
                                                {


                                                // The file is built in localPath as
                                                // "date,time,timeCode,station,device,company.SER",
                                                // given a header matching the field order of the
                                                // event rows, filled with one line per event, then
                                                // moved to the same name in outputPath.
                                                String tempPath = localPath + "\\" + convertedLastSerDate + "," + convertedSerTime + "," + timeCode + "," + stationName + "," + deviceName + "," + companyName + ".SER";


                                                //Create file to store SER file
                                                MaintainLog.CreateLog(tempPath);

                                                //Add header to SER file
                                                MaintainLog.AddToLog("Date,Time,TimeCode,Station,Device,Description,State", tempPath);

                                                MaintainLog.AddToLog("Creating SER file " + tempPath, activityLog);
                                                foreach (String tFileLine in sequenceOfEvents)
                                                {
                                                    MaintainLog.AddToLog(tFileLine, tempPath);
                                                }

                                                String serPath = outputPath + "\\" + convertedLastSerDate + "," + convertedSerTime + "," + timeCode + "," + stationName + "," + deviceName + "," + companyName + ".SER";

                                                // A .SER file already in outputPath is deleted first
                                                // because File.Move does not overwrite; a successful
                                                // move adds one to both counters.
                                                if (File.Exists(tempPath))
                                                {
                                                    if (File.Exists(serPath))
                                                    {
                                                        File.Delete(serPath);
                                                    }
                                                    File.Move(tempPath, serPath);
                                                    totalNoFiles++;
                                                    filesDownloaded++;
                                                }
                                                    MaintainLog.AddToLog("Moving SER file " + serPath, activityLog);
                                                }
                                                else
                                                {
                                                    MaintainLog.AddToLog("Skipping SER file with invalid time stamp " + convertedLastSerDate + "," + convertedSerTime, activityLog);
                                                }
                                            }
                                        }
                                    }
                                }
                                // Runs only when the RF reply was valid, after the downloads and
                                // the .SER step.
                                CommonFileOperations.LogConnectionResults(filesDownloaded, activityLog);
                            }
                            else
                            {
                                // An RF reply without BE1 on its first line ends here: nothing is
                                // downloaded and LogConnectionResults is not called.
                                MaintainLog.AddToLog("Failed to receive fault summary listing", activityLog);
                            }

                        }
                        else
                        {
                            MaintainLog.AddToLog("Failed to login", activityLog);
                        }

                        // Logs out and hangs up on the normal path whether or not login succeeded;
                        // when an exception cuts the run short, finally does this instead if
                        // connection is 1.
                        TransmitAndReceive(Com, "EXIT" + '\r');
                        SuperCom.RSH_HangUp(Com);


                    }
                }
                else
                {
                    // With a non-numeric port nothing is sent, and finally still writes progress
                    // lines and, for remote runs, a Connection Failed health line.
                    MaintainLog.AddToLog("Please ensure the port number is numeric.", activityLog);
                    MaintainLog.AddToLog("", activityLog);
                }

            }
            catch (Exception ex)
            {
                //is exception detected, produce message and log the error.
                MaintainLog.AddToLog("Exception encountered in TCP/IP connection, please see exception error details: " + ex.Message, activityLog);
                MaintainLog.AddToLog("", activityLog);

                // Marks the run as failed so finally returns taskFileTime and writes N/A in the
                // progress file.
                exception = 1;
            }
            finally
            {
                //If the serial connection was unsuccessful, the there is not much more to log and the connection is closed
                if (connection != 1)
                {
                    // Covers both a missing carrier and an exception thrown before connection was
                    // set.
                    if (isRemote == 1 && noLogs == 0)
                    {
                        MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + DateTime.Now.ToString() + ",Connection Failed", healthLog);
                    }
                }

                if (exception == 1)
                {
                    // After an exception the returned time is the unchanged task time, even if
                    // some files were received before it.
                    error = taskFileTime;

                    // Logs out and hangs up as a run without an exception does.
                    if (connection == 1)
                    {
                        TransmitAndReceive(Com, "EXIT" + '\r');
                        SuperCom.RSH_HangUp(Com);
                    }

                    // Progress lines record state, device, files evaluated and files received; the
                    // last device, where lineCount equals totalLines (e.g. 3 of 3), writes
                    // Complete, earlier ones Running.
                    if (isRemote == 0)
                    {
                        if (lineCount != totalLines)
                        {
                            MaintainLog.AddToLog("Running," + deviceName + ",N/A,N/A", progressPath);
                        }
                        else
                        {
                            MaintainLog.AddToLog("Complete," + deviceName + ",N/A,N/A", progressPath);
                        }
                    }

                    // Exception and close health lines are written only when the carrier had been
                    // detected; the Connection Failed line above covers the other case.
                    if (isRemote == 1 && noLogs == 0 && connection == 1)
                    {
                        MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + DateTime.Now.ToString() + ",Exception Detected During Polling", healthLog);

                        MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + DateTime.Now.ToString() + ",Connection Closed", healthLog);
                    }
                }
                else
                {
                    // finalFileTime still equals taskFileTime when no XMODEM receive succeeded.
                    error = finalFileTime;

                    if (isRemote == 0)
                    {
                        if (lineCount != totalLines)
                        {
                            // totalNoFiles is the ParseFaultSummaryDir count plus any .SER file,
                            // so it can differ from the number of commands in fileList.
                            MaintainLog.AddToLog("Running," + deviceName + "," + totalNoFiles.ToString() + "," + filesDownloaded.ToString(), progressPath);
                        }
                        else
                        {
                            MaintainLog.AddToLog("Complete," + deviceName + "," + totalNoFiles.ToString() + "," + filesDownloaded.ToString(), progressPath);
                        }
                    }

                    if (isRemote == 1 && noLogs == 0 && connection == 1)
                    {
                        MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + DateTime.Now.ToString() + ",Files Polled: " + filesDownloaded.ToString(), healthLog);

                        MaintainLog.AddToLog(companyName + "," + stationName + "," + deviceName + "," + DateTime.Now.ToString() + ",Connection Closed", healthLog);

                    }

                }

            }
            return error;
        }

        /// <summary>
        /// Reads the RF reply: valid when its first line contains BE1, then every row after the
        /// line holding "-#-" that has no '&gt;' is a record whose multi-space columns give the
        /// first column, date and time (1 and 2) and a file count (column 4). For each record later
        /// than taskFileTime with a positive count n, commands for .CFG and .DAT files numbered B1
        /// to Bn are appended, plus .HDR when the filter is "*" or lists HDR.
        /// </summary>
        private bool ParseFaultSummaryDir(string rfResponce, ref List<string> fileList, ref List<string> fileTimeList, ref int totalEvaluted)
        {
            bool validResponce = false;

            String[] rfResponceLines = rfResponce.Split('\r');

            // The large start value means no row is taken as a record until the "-#-" line has
            // been seen; without that line the reply is still valid but lists nothing.
            int count = 999999999;


            if (rfResponceLines[0].Contains("BE1"))
            {
                validResponce = true;
                MaintainLog.AddToLog("Successfully received fault summary listing", activityLog);
            }

            if (validResponce)
            {

                long timeToCheckLong = CommonFileOperations.GetUNIXTime(taskFileTime);
                for (int i = 0; i < rfResponceLines.Length; i++)
                {
                    // Drops the first character of each line before matching, the first line's
                    // included.
                    String currentLine = rfResponceLines[i].Substring(1, rfResponceLines[i].Length - 1);

                    if (currentLine.Contains("-#-"))
                    {
                        count = i;
                    }

                    if (i > count && !currentLine.Contains(">"))
                    {
                        String[] parsedLine = CommonFileOperations.ParseLineWMultiSpaces(currentLine);

                        String checkDate = parsedLine[1] + " " + parsedLine[2];
                        long currentLongFileTime = CommonFileOperations.GetUNIXTime(checkDate);


                        // Counts every record row, including ones skipped as too old, plus one per
                        // .CFG/.DAT pair and one per .HDR; e.g. a record with count 2 and filter
                        // "*" adds 5 here and 6 commands to fileList.
                        totalEvaluted++;
                        int noFilesPerFol = 0;
                        // Both sides go through GetUNIXTime, and only rows strictly later than
                        // taskFileTime with a numeric, positive column 4 produce commands.
                        if (currentLongFileTime > timeToCheckLong && Int32.TryParse(parsedLine[4], out noFilesPerFol) && noFilesPerFol > 0)
                        {
                            for (int j = 0; j < noFilesPerFol; j++)
                            {
                                int IDNo = j + 1;

                                // For first column "12" and j = 0 this gives "RO-12B1.CFG\r" and
                                // "RO-12B1.DAT\r", the exact text sent later.
                                String dataFile = "RO-" + parsedLine[0] + "B" + IDNo.ToString() + ".CFG" + '\r';
                                String configFile = "RO-" + parsedLine[0] + "B" + IDNo.ToString() + ".DAT" + '\r';
                                    
                                totalEvaluted++;
                                fileList.Add(dataFile);
                                fileList.Add(configFile);

                                // One time is added per command so fileTimeList stays parallel to
                                // fileList.
                                fileTimeList.Add(checkDate);
                                fileTimeList.Add(checkDate);

                                if (isStar == 1 || extensionlist.Contains("HDR"))
                                {
                                    String headerFile = "RO-" + parsedLine[0] + "B" + IDNo.ToString() + ".HDR" + '\r';
                                    totalEvaluted++;
                                    fileList.Add(headerFile);
                                    fileTimeList.Add(checkDate);
                                }
                            }
                        }
                    }
                }
            }
            return validResponce;
        }

        /// <summary>
        /// Reads the event listing of fixed-width rows after the "--DATE--" line, skipping rows
        /// with '&gt;', into lines "date,time,timeCode,station,device,description,state". Dated
        /// rows also append "date time" to the time list, while rows starting with a space take the
        /// date and time of the last dated row. Valid only when the first line contains BE1.
        /// </summary>
        private bool ParseSequenceOfEventsDir(string rsResponce, ref List<string> sequenceOfEvents, ref List<string> sequenceOfEventsTimeList)
        {
            bool validResponce = false;

            String lastDate = "";
            String lastTime = "";

            String[] rfResponceLines = rsResponce.Split('\r');

            // Same start value as in ParseFaultSummaryDir: no row is read until the header line
            // appears.
            int count = 999999999;

            if (rfResponceLines[0].Contains("BE1"))
            {
                validResponce = true;
                MaintainLog.AddToLog("Successfully received sequence of events listing", activityLog);
            }

            if (validResponce)
            {
                long timeToCheckLong = CommonFileOperations.GetUNIXTime(taskFileTime);
                for (int i = 0; i < rfResponceLines.Length; i++)
                {
                    String currentLine = rfResponceLines[i].Substring(1, rfResponceLines[i].Length - 1);


                    if (currentLine.Contains("--DATE--"))
                    {
                        count = i;
                    }

                    if (i > count && !currentLine.Contains(">"))
                    {
                        String dateLine = "";
                        String timeLine = "";
                        String descLine = "";
                        String stateLine = "";

                        String eventLine = "";
                        //Populate Arrays/lines

                        if (currentLine[0] == ' ')
                        {

                            // Only description (characters 22 to 58) and state (60 onward) are
                            // read here; such rows before any dated row get an empty date and
                            // time.
                            for (int j = 0; j < currentLine.Length; j++)
                            {
                                char currentChar = (char)currentLine[j];

                                if (j > 21 && j < 59)
                                {
                                    descLine += currentChar;
                                }
                                if (j > 59)
                                {
                                    stateLine += currentChar;
                                }
                            }



                            descLine = descLine.Trim();
                            stateLine = stateLine.Trim();
                            eventLine = lastDate + ',' + lastTime + "," + timeCode + "," + stationName + "," + deviceName + "," + descLine + "," + stateLine;

                            sequenceOfEvents.Add(eventLine);
                        }
                        else
                        {
                            // Characters 8, 21 and 59 fall between the ranges and are dropped, so
                            // date is characters 0-7, time 9-20, description 22-58 and state 60
                            // onward, the last two trimmed.
                            for (int j = 0; j < currentLine.Length; j++)
                            {
                                char currentChar = (char)currentLine[j];

                                if (j < 8)
                                {
                                    dateLine += currentChar;
                                }
                                if (j > 8 && j < 21)
                                {
                                    timeLine += currentChar;
                                }
                                if (j > 21 && j < 59)
                                {
                                    descLine += currentChar;
                                }
                                if (j > 59)
                                {
                                    stateLine += currentChar;
                                }
                            }
                            // Only dated rows feed the time list that names the .SER file;
                            // lastDate and lastTime carry over to the rows that follow.
                            String checkDateTime = dateLine + ' ' + timeLine;

                            lastDate = dateLine;
                            lastTime = timeLine;


                            descLine = descLine.Trim();
                            stateLine = stateLine.Trim();
                            eventLine = dateLine + ',' + timeLine + "," + timeCode + "," + stationName + "," + deviceName + "," + descLine + "," + stateLine;

                            sequenceOfEvents.Add(eventLine);

                            sequenceOfEventsTimeList.Add(checkDateTime);
                        }
                    }


                }
            }

            return validResponce;

        }

        /// <summary>
        /// True only for a non-empty name with no character from Path.GetInvalidFileNameChars, not
        /// "." or "..", and with no directory part, so "12B1.CFG" passes while an empty name or one
        /// holding a path separator fails.
        /// </summary>
        private static bool IsPlainFileName(string name)
        {
            return !String.IsNullOrEmpty(name)
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && name != "." && name != ".."
                && Path.GetFileName(name) == name;
        }

        /// <summary>
        /// Sends message and returns the reply as text, or "" when the write did not take every
        /// byte. After one MyDelay(1000) it reads up to 2048 bytes, then repeats a further delay
        /// and read while ComBufCount reports bytes waiting, so each exchange takes at least one
        /// delay and ends at the first quiet interval.
        /// </summary>
        string TransmitAndReceive(int Com, string message)
        {
            string response = "";

            MemoryStream buffMS = new MemoryStream();


            byte[] b = SuperCom.StringToByteArray(message);

            if (SuperCom.ComWriteEx(Com, b, b.Length) == b.Length)
            {
                MyDelay(1000);
                byte[] pBuf = new byte[2048];
                Int32 l = 0;
                l = SuperCom.ComReadEx(Com, pBuf, pBuf.Length);

                while (l > 0)
                {
                    buffMS.Write(pBuf, 0, l);

                    MyDelay(1000);

                    if (SuperCom.ComBufCount(Com, 0) > 0)
                    {
                        l = SuperCom.ComReadEx(Com, pBuf, pBuf.Length);
                    }
                    else
                    {
                        l = 0;
                    }
                }

                // All chunks are joined before conversion, so callers match their markers against
                // the whole reply.
                response = SuperCom.ByteArrayToString(buffMS.ToArray());

            }
            return response;
        }

        /// <summary>
        /// Receives one file by hand over the port: a first byte is written, 132-byte packets are
        /// collected, and each loses its 3 leading bytes and its last byte, leaving 128 data bytes.
        /// Each further packet is requested with an ack byte; on EOT a CAN byte is sent and reading
        /// goes on until "SUCCESS" is seen, then the data is written to filename. Returns true only
        /// when EOT arrived.
        /// </summary>
        bool DownloadViaXMODEM(int Com, String filename)
        {
            //Once EOT is received (0x4), send CAN (0x18) and consider the file transmission complete.

            var DataStack = new List<byte>();

            Int32 packetBytes = 0;
            Int32 BytesRead = 0;

            bool fileReceived = false;
            bool EOTReceived = false;
            bool fileReceivedResponce = false;

            MemoryStream buffMS = new MemoryStream();

            // After a one-second sleep the first packet must arrive whole in one read of 132
            // bytes; otherwise nothing is written and false is returned.
            byte[] b = SuperCom.StringToByteArray("\x15");
            SuperCom.ComWriteEx(Com, b, b.Length);
            System.Threading.Thread.Sleep(1000);

            byte[] firstPacket = new byte[132];
            BytesRead = SuperCom.ComReadEx(Com, firstPacket, firstPacket.Length);

            if (BytesRead == 132)
            {

                byte[] trimmedData = new byte[128];
                // Copies bytes 3 to 130: for a 132-byte packet that is 132 - 4 = 128 data bytes.
                Array.Copy(firstPacket, 3, trimmedData, 0, firstPacket.Length - 4);
                buffMS.Write(trimmedData, 0, 128);

                // Each round sends the ack byte, then gathers reads in DataStack until it holds
                // one whole 132-byte packet or begins with 0x04.
                while (fileReceivedResponce == false)
                {
                    //Write message to signify that we are awaiting the next frame.
                    byte[] ack = SuperCom.StringToByteArray("\x06");
                    SuperCom.ComWriteEx(Com, ack, ack.Length);

                    byte[] chunkFromRelay = new byte[132];
                    byte[] trimmedData2 = new byte[128];

                    //Check for EOT
                    while (packetBytes < 132)
                    {
                        BytesRead = SuperCom.ComReadEx(Com, chunkFromRelay, chunkFromRelay.Length);

                        if (BytesRead > 0)
                        {
                            for (int i = 0; i < BytesRead; i++)
                            {
                                DataStack.Add(chunkFromRelay[i]);
                            }
                        }

                        // A full packet is stripped like the first one, appended, and ends the
                        // inner loop by setting packetBytes to 132.
                        if (DataStack.Count == 132)
                        {
                            byte[] stackedBytes = DataStack.ToArray();
                            Array.Copy(stackedBytes, 3, trimmedData2, 0, stackedBytes.Length - 4);
                            buffMS.Write(trimmedData2, 0, trimmedData2.Length);
                            packetBytes = 132;
                            DataStack.Clear();
                        }

                        if (DataStack.Count > 0)
                        {
                            // EOT is recognised only as the first byte of the gathered data;
                            // DataStack is emptied before leaving.
                            if (DataStack[0] == 0x04)
                            {
                                EOTReceived = true;
                                DataStack.Clear();
                                break;
                            }
                        }
                    }


                    //Send CAN
                    if (EOTReceived == true)
                    {
                        // After EOT the CAN byte is sent and the outer loop ends with this round.
                        // When the last chunk lacks SUCCESS, its bytes and every later read are
                        // appended to buffMS until the text of the whole buffer contains SUCCESS.
                        ack = SuperCom.StringToByteArray("\x18");
                        SuperCom.ComWriteEx(Com, ack, ack.Length);
                        fileReceived = true;
                        fileReceivedResponce = true;

                        String stringFrame = SuperCom.ByteArrayToString(chunkFromRelay);

                        if (!stringFrame.Contains("SUCCESS"))
                        {
                            if (BytesRead > 0)
                            {
                                for (int i = 0; i < BytesRead; i++)
                                {
                                    DataStack.Add(chunkFromRelay[i]);
                                }
                            }

                            byte[] stackedBytes = DataStack.ToArray();
                            buffMS.Write(stackedBytes, 0, stackedBytes.Length);
                            BytesRead = 0;

                            while (!stringFrame.Contains("SUCCESS"))
                            {
                                BytesRead = SuperCom.ComReadEx(Com, chunkFromRelay, chunkFromRelay.Length);

                                if (BytesRead > 0)
                                {
                                    for (int i = 0; i < BytesRead; i++)
                                    {
                                        DataStack.Add(chunkFromRelay[i]);
                                    }
                                    stackedBytes = DataStack.ToArray();
                                    buffMS.Write(stackedBytes, 0, stackedBytes.Length);
                                    stringFrame = SuperCom.ByteArrayToString(buffMS.ToArray());
                                    if (stringFrame.Contains("SUCCESS"))
                                    {
                                        break;
                                    }
                                }
                                DataStack.Clear();
                            }
                        }

                    }
                    // Reset for the next round.
                    packetBytes = 0;
                    EOTReceived = false;

                }

                // The type is picked by substring in filename: names containing CFG or HDR are
                // written as text, DAT as raw bytes, and a name matching more than one is written
                // once per match.
                if (fileReceived == true)
                {
                    if (filename.Contains("CFG"))
                    {
                        //Convert data to string, write the text file.
                        String cfgResponce = SuperCom.ByteArrayToString(buffMS.ToArray());
                        System.IO.File.WriteAllText(filename, cfgResponce);
                    }

                    if (filename.Contains("DAT"))
                    {
                        byte[] unpackedReply = buffMS.ToArray();
                        System.IO.File.WriteAllBytes(filename, unpackedReply);
                    }

                    if (filename.Contains("HDR"))
                    {
                        String cfgResponce = SuperCom.ByteArrayToString(buffMS.ToArray());
                        System.IO.File.WriteAllText(filename, cfgResponce);
                    }
                }
                buffMS.Dispose();
            }

            return fileReceived;
        }

        /// <summary>
        /// Sets port Com's type to COM_RELAY through ComGetSetConfig and initialises it only if
        /// that call returns 1, logging a failure otherwise. A port left invalid whose ComResult is
        /// CR_PREMIUM_ONLY also gets a licence message.
        /// </summary>
        void Init(Int32 Com)
        {
            SuperCom.TSOCKETPARAMS SockP;
            SockP = new SuperCom.TSOCKETPARAMS();
            SockP.wFlags = CSPF_COMTYPE;
            SockP.ComType = COM_RELAY;

            if (SuperCom.ComGetSetConfig(Com, ref SockP) == 1)
            {
                /* specify RS driver */
                SuperCom.ComInit(Com);
            }
            else
            {
                MaintainLog.AddToLog("Unsupported ComType or SuperCom DLL missing, connection failed", activityLog);
            }

            /* invalid port ? */
            if (SuperCom.ComValid(Com) == 0)
            {
                if (SuperCom.ComResult(Com) == CR_PREMIUM_ONLY)
                {
                    MaintainLog.AddToLog("SuperCom software not licensed. See ComLicense", activityLog);
                }
            }
        }

        /// <summary>
        /// Does nothing unless the port is valid. The address goes over as a zero-terminated
        /// "address:port" string with an 81-byte buffer holding an empty string, DEF_CONN_TIMEOUT,
        /// BAUD_115200 and USER_DIAL_TONE; the outcome is not returned, so the caller checks
        /// RS_Carrier afterwards.
        /// </summary>
        void ConnectToRelay(Int32 Com, String strTCPServer)
        {
            if (SuperCom.ComValid(Com) == 1)
            {
                byte[] Buffer = new byte[1 + PASSWORDSIZE];
                byte[] UserData = null;
                byte[] StationNumberStr = null;

                Int32 ConnTimeout = DEF_CONN_TIMEOUT;

                StationNumberStr = SuperCom.CopyStringToZeroTerminatedBuffer(strTCPServer);

                // OnConnect is wrapped here so the try, success and failure stages of RS_ConnectEx
                // reach the activity log.
                OnConnectInfoProc = new EventOnConnect(Com, IntPtr.Zero, OnConnect);

                SuperCom.CopyStringToByteArray(ref Buffer, ""); /* passwords !!! */

                SuperCom.RS_ConnectEx(Com, ConnTimeout, BAUD_115200, Buffer, OnConnectInfoProc.UserEventProc, UserData, StationNumberStr, USER_DIAL_TONE);
            }
        }

    }

}
