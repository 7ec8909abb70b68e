using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace FTP_FileExtractionTool
{
    /// <summary>
    /// Static helpers for MMS polling: time comparison, zip unpacking and file transfer.
    /// </summary>
    class MMSFileOperations:CommonFileOperations
    {
        //Step 7: Determine the finalFileTime from the list of all file times.
        public static string GetFinalTime(long filetime, string sfiletime, string finalFileTime)
        {
            long finalFileTimeInt = 0;
            finalFileTimeInt = CommonFileOperations.GetUNIXTime(finalFileTime);
            if (filetime > finalFileTimeInt)
            {
                finalFileTime = sfiletime;
            }
            return finalFileTime;
        }

        /// <summary>
        /// Returns 1 and deletes the local copy when the record is not newer than the task time;
        /// equal times count as old.
        /// </summary>
        public static int EvaluateCFGFileTime(string localFilename, string taskFileTime, string activityLog, string filename, string cfgFileTime)
        {
            int EvaluationResult = 0;
            //Step 2: Convert value to UNIX for comparison.
            long filetimeInt = CommonFileOperations.GetUNIXTime(cfgFileTime);
            if (CommonFileOperations.GetUNIXTime(taskFileTime) >= filetimeInt)
            {
                if (System.IO.File.Exists(localFilename))
                {
                    System.IO.File.Delete(localFilename);
                    MaintainLog.AddToLog(filename + " file is older then the time specified in the task file, this file will be deleted and the rest of the record will not be downloaded.", activityLog);
                }
                EvaluationResult = 1;
            }
            return EvaluationResult;
        }

        /// <summary>
        /// Extracts only when the archive holds a CFG or CFF; the zip is deleted either way.
        /// </summary>
        public static List<string> ExtractZipFile(string filename, string localPath, string activityLog)
        {
            MaintainLog.AddToLog("Searching for CFG file within zip file contents.", activityLog);
            List<String> extractedFiles = new List<string>();
            //Step 1: Check the zip file contents for a CFG or CFF file.
            int cfgExists = 0;
            // The archive is scanned first, so a zip without a record is never unpacked.
            using (ZipArchive archive = ZipFile.OpenRead(filename)) {
                foreach (ZipArchiveEntry entry in archive.Entries) {
                    MaintainLog.AddToLog("Checking " + entry.FullName.ToString() + " file extension.", activityLog);
                    string subfilenameExtension = CommonFileOperations.GetExtension(entry.FullName.ToString());
                    subfilenameExtension = subfilenameExtension.ToUpper();
                    if (subfilenameExtension == "CFG" || subfilenameExtension == "CFF") { 
                        MaintainLog.AddToLog("CFG or CFF File found in zip file contents.", activityLog);
                        cfgExists = 1;
                    }
                }
            }

            if (cfgExists == 1) {
                MaintainLog.AddToLog("Extracting zip file contents to Extracts subdirectory.", activityLog);
                localPath = localPath + "\\" + "Extracts";
                // ExtractToDirectory throws if a file of the same name already exists in Extracts,
                // so files left there by an earlier zip make this one fail.
                ZipFile.ExtractToDirectory(filename, localPath);
                System.IO.File.Delete(filename);
                //Step 2: Get the Filenames of the CFG and Files that were extracted and determine the filetime.
                string[] fileList = Directory.GetFiles(localPath);
                foreach (string fileListFilename in fileList) {
                    extractedFiles.Add(fileListFilename);
                }
                // Sorted so a CFG comes before its same-named DAT, which gets its time from that
                // CFG.
                extractedFiles.Sort();
            }
            else {
                MaintainLog.AddToLog("No CFG files found within ZIP file contents, this zip file will be deleted.", activityLog);
                // Marker checked by MMSZipExtractor, which treats it as no files.
                extractedFiles.Add("No CFG file found");
                System.IO.File.Delete(filename);
            }
            return extractedFiles;
        }

        //Define the GetFileHandler for the GetFile method in IEC61850.
        public static bool GetFileHandler(object parameter, byte[] data)
        {
            ((BinaryWriter)parameter).Write(data);
            // Returning true asks the library to continue with the next block of the transfer.
            return true;
        }

        //Virtual Filename is the file as it appears on the remote server.
        //local Filename is the path where the files should be downloaded, to the temporary local directory.
        public static void DownloadFile(string filename, string localFilename, IEC61850.Client.IedConnection con)
        {
            // FileMode.Create overwrites an existing local file of the same name.
            Stream stream = new FileStream(localFilename, FileMode.Create);
            BinaryWriter writer = new BinaryWriter(stream);
            try
            {
                con.GetFile(filename, GetFileHandler, writer);
            }
            finally
            {
                // The writer is disposed before the stream, which flushes the buffered data; an
                // exception from GetFile closes the file too.
                writer.Dispose();
                stream.Dispose();
            }
        }

        //Check the file downloaded successfully.
        public static int CheckFileDownload(string localFilename, string activityLog)
        {
            // Returns 1 only for a file that exists and is not empty; an empty file is deleted.
            int done = 0;
            if (System.IO.File.Exists(localFilename))
            {
                if (new System.IO.FileInfo(localFilename).Length > 0)
                {
                    done = 1;
                    MaintainLog.AddToLog("Successfully downloaded: " + localFilename, activityLog);
                }
                else
                {
                    System.IO.File.Delete(localFilename);
                    MaintainLog.AddToLog("Failed to download, or file has no contents. Please check file size on server to confirm: " + localFilename, activityLog);
                }
            }
            return done;
        }


      
    }
}
