using System;
using System.Collections.Generic;
using System.IO;

namespace DradeLin
{ 
    /// <summary>
    /// Every path is built from the process's current directory, so these methods only find the
    /// files when the working folder is the one the background task writes to.
    /// </summary>
    class GetProgress
    {
        /// <summary>
        /// Determines whether the TaskSummary.txt file exists in the current directory
        /// </summary>
        /// <returns>An encoded value which represents whether the file exists</returns>
        /// <remarks>
        /// Return Value Descriptions
        /// 0: Indicates that the TaskSummary file could not be located
        /// 1: Indicates that the TaskSummary file exists
        /// </remarks>
        public static int CheckTaskSummary()
        {
            // Stays 0 unless the file is found, so any failure reads as "not located".
            int returnValue = 0;
            string currentPath = Directory.GetCurrentDirectory();

            try
            {
                // File.Exists returns false rather than throwing on a bad path or denied access,
                // so a missing file and an unreadable folder both give 0.
                if (File.Exists(currentPath + "\\TaskSummary.txt"))
                    returnValue = 1;
            }
            catch(Exception ex)
            {
                // Log the exception to ErrorLog.txt
                string fileName = currentPath + @"\ErrorLog.txt";
                string log = "Exception encountered while creating DIG file: " + ex.Message + "\n";
                // If writing to the error log fails too, that exception leaves the method
                // uncaught.
                File.AppendAllText(fileName, log);
            }

            return returnValue;
        }

        /// <summary>
        /// Returns an empty list when the file is missing, so callers cannot tell a missing file
        /// from an empty one.
        /// </summary>
        public static List<string> GetTaskSummary()
        {
            List<string> output = new List<string>();
            string currentPath = Directory.GetCurrentDirectory();

            // if the file exists, then read all of the contents of the file and store it to a List<string> to send back from the method
            try
            {
                string addr = currentPath + "\\TaskSummary.txt";

                // The existence check keeps a missing summary out of the error log; an exception
                // from the read is still caught and logged.
                if (File.Exists(addr))
                    output.AddRange(File.ReadAllLines(addr));
            }
            catch (Exception ex)
            {
                // Log the exception to ErrorLog.txt
                string fileName = currentPath + @"\ErrorLog.txt";
                string log = "Exception encountered while creating DIG file: " + ex.Message + "\n";
                File.AppendAllText(fileName, log);
            }

            return output;
        }


        /// <summary>
        /// Determines whether the ProgressTracker.txt file exists in the current directory
        /// </summary>
        /// <returns>An encoded value which represents whether the file exists</returns>
        /// <remarks>
        /// Return Value Descriptions
        /// 0: Indicates that the ProgressTracker file could not be located
        /// 1: Indicates that the ProgressTracker file exists
        /// </remarks>
        public static int CheckProgressFile()
        {
            int returnValue = 0;
            string currentPath = Directory.GetCurrentDirectory();

            try
            {
                if (File.Exists(currentPath + "\\ProgressTracker.txt"))
                    returnValue = 1;
            }
            catch (Exception ex)
            {
                // Log the exception to ErrorLog.txt
                string fileName = currentPath + @"\ErrorLog.txt";
                string log = "Exception encountered while creating DIG file: " + ex.Message + "\n";
                File.AppendAllText(fileName, log);
            }

            return returnValue;
        }

        /// <summary>
        /// Unlike GetTaskSummary, the file is read without checking that it exists first.
        /// </summary>
        public static List<string> GetProgressTracker()
        {
            List<string> output = new List<string>();
            string currentPath = Directory.GetCurrentDirectory();

            try
            {
                // Read the status of the process from the ProgressTracker.txt and return it as a List<string>
                string addr = currentPath + "\\ProgressTracker.txt";
                // A missing or locked file throws here and is logged below, and the caller gets an
                // empty list.
                output.AddRange(File.ReadAllLines(addr));
            }
            catch (Exception ex)
            {
                // Log the exception to ErrorLog.txt
                string fileName = currentPath + @"\ErrorLog.txt";
                string log = "Exception encountered while creating DIG file: " + ex.Message + "\n";
                File.AppendAllText(fileName, log);
            }

            // Any lines added before a failure would still be returned, but ReadAllLines either
            // returns every line or throws.
            return output;
        }
    }

}
