using System.IO;

namespace DradeLin
{
    /// <summary>
    /// Callers must call CreateLog before AddToLog, because AddToLog never creates the file.
    /// </summary>
    class MaintainLogs
    {
        /// <summary>
        /// Adds specified message into a text file
        /// </summary>
        /// <param name="message">Data to be added to the file</param>
        /// <param name="activityLog">Path of the file specified</param>
        public static void AddToLog(string message, string activityLog)
        {
            // If the file does not exist, the message is silently dropped.
            if (File.Exists(activityLog))
            {
                // Opening in append mode keeps earlier lines, and disposing the writer flushes and
                // releases the file after each message.
                using (StreamWriter file = new StreamWriter(activityLog, true))
                {
                    file.WriteLine(message);
                }
            }
        }

        /// <summary>
        /// Deletes an existing file or creates a new instance of the file specified.
        /// </summary>
        /// <param name="activityLog">Path of the file specified</param>
        /// <remarks>
        /// A file is deleted primarily because the files can become large after a log has been written.
        /// </remarks>
        public static void CreateLog(string activityLog)
        {
            if (File.Exists(activityLog))
            {
                File.Delete(activityLog);
                // File.Create returns an open stream, so Close frees the handle and later AddToLog
                // calls can open the file.
                File.Create(activityLog).Close();
            }
            else
            {
                File.Create(activityLog).Close();
            }
        }

    }
}
