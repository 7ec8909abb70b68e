/*
 * Logs in to a remote device over a raw TCP connection, sends it a fixed command script, saves
 * everything it sends back to a text file and then pulls a date and time out of that file. The
 * connection settings are static fields set by the constructor, so every instance uses whichever
 * values were set last. TCPConnect returns the download path, which a caller can pass to
 * ParseFile. ParseFile picks candidate lines and hands each one to ParseTimeLine, keeping the last
 * result.
 */
using System;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Linq;
using System.IO;


namespace FTP_FileExtractionTool
{
    class TCPConnection
    {
        private static string IPAddress;
        private static string password;
        private static string activityLog;
        private static string username;
        private static int portNumber;
        public TCPConnection(string param_IPAddress, string param_username, string param_password, int param_portNumber, string param_activityLog)
        {
            IPAddress = param_IPAddress;
            username = param_username;
            password = param_password;
            portNumber = param_portNumber;
            activityLog = param_activityLog;
        }

        /// <summary>
        /// Splits a line on runs of spaces and returns the last token containing '/' and the last
        /// containing ':', joined by a space; for "07/03/24 15:05:09 OK " it returns "07/03/24
        /// 15:05:09". A part with no match is empty, so a line with neither gives a single space.
        /// </summary>
        private string ParseTimeLine(string line)
        {
            string[] splits = new string[20];
            string date = "";
            string time = "";
            string temp = "";
            int index = 0;
            for(int i=0; i<20; i++)
            {
                splits[i] = "";
            }
            // A token is stored only when a space follows it, so a token at the end of the line is
            // dropped. The array grows by 20 empty slots when a line holds more tokens.
            foreach(char c in line.ToCharArray())
            {
                if (c != ' ')
                {
                    temp += c.ToString();
                }
                if (c == ' ' && (temp.Length != 0))
                {
                    if (index == splits.Length)
                        splits = splits.Concat(Enumerable.Repeat("", 20)).ToArray();
                    splits[index] = temp;
                    index++;
                    temp = "";
                }
            }
            // Later matches overwrite earlier ones, and a token holding both '/' and ':' fills
            // both parts.
            foreach(string split in splits)
            {
                if (split.Contains("/"))
                {
                    date = split;
                }
                if (split.Contains(":"))
                {
                    time = split;
                }
            }
            return (date + " " + time);
        }

        public string TCPConnect()
        {
            // The file name is fixed, so each call replaces the previous download in the working
            // directory.
            string downloadFile = Directory.GetCurrentDirectory() + "\\newfile.txt";
            try
            {
                //Delete file if it exists
                if (File.Exists(downloadFile))
                {
                    File.Delete(downloadFile);
                }
                TcpClient client = new TcpClient();
                client.Connect(IPAddress, portNumber);

                // Finds this socket in the machine's active TCP connection table by matching both
                // endpoints, and goes on only when that entry reports Established; if no entry
                // matches, nothing is logged or sent and the path is still returned.
                TcpConnectionInformation[] arr_information = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections()
                .Where(x => ((x.LocalEndPoint.Equals(client.Client.LocalEndPoint)) && (x.RemoteEndPoint.Equals(client.Client.RemoteEndPoint))))
                .ToArray();
                if (arr_information != null && arr_information.Length > 0)
                {
                    if (arr_information.First().State == TcpState.Established)
                    {
                        MaintainLog.AddToLog("Successfully connected to: " + IPAddress + ":" + portNumber + " via TCP", activityLog);
                        //Write commands to Gemini
                        String value = "\r" + username + "\r" + password + "\rhis 1\rquit\r";
                        // Translate the passed message into ASCII and store it as a Byte array.
                        Byte[] data = System.Text.Encoding.ASCII.GetBytes(value);

                        // Get a client stream for reading and writing.
                        NetworkStream stream = client.GetStream();

                        //Send commands to Gemini
                        stream.Write(data, 0, data.Length);


                        //Read file from Gemini and write to file on disk
                        if (stream.CanRead)
                        {
                            // Reads in 1024-byte chunks and appends each chunk to the file as it
                            // arrives; the loop ends when no data is waiting after the four-second
                            // pause.
                            data = new Byte[1024];
                            do
                            {
                                // A zero-byte read appends nothing to the file.
                                int bytesRead = stream.Read(data, 0, data.Length);

                                //Write result to file
                                using (FileStream fileStream = new FileStream(downloadFile, FileMode.Append))
                                {
                                    fileStream.Write(data, 0, bytesRead);
                                }
                                Thread.Sleep(4000);
                            } while (stream.DataAvailable);
                        }
                        stream.Close();
                        client.Close();
                    }
                    else
                    {
                        MaintainLog.AddToLog("Failed to connect to " + IPAddress + ":" + portNumber + " via TCP", activityLog);
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is rethrown unchanged after its source is printed, so the caller
                // sees it and gets no path.
                if (e.Source != null)
                    Console.WriteLine("IOException source: {0}", e.Source);
                throw;
            }
            return downloadFile;
        }

        /// <summary>
        /// Returns the timestamp from the last line longer than 32 characters whose first 32
        /// characters contain both '/' and ':'; the whole line is passed on, and an empty string is
        /// returned when no line qualifies.
        /// </summary>
        public string ParseFile(string filename)
        {
            string[] lines = File.ReadAllLines(filename);
            string timestamp = "";

            foreach (string line in lines)
            {
                if (line.Length > 32)
                {
                    string candidateLine = line.Substring(0, 32);
                    if (candidateLine.Contains("/") && candidateLine.Contains(":"))
                    {
                        timestamp = ParseTimeLine(line);
                    }
                }

            }
            return timestamp;
        }
    }
}
