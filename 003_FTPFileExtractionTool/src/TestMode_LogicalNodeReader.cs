/*
 * Walks the data model of an IEC 61850 server through an open IedConnection, reads its leaf
 * attributes and writes their names and values to a comma-separated log file. BrowseDataModel
 * descends from the server directory through logical devices and their listed nodes to each
 * functionally constrained directory entry, then hands that entry's variable specification to
 * TraverseStructure. TraverseStructure recurses through nested structures and reads each leaf.
 * Readings accumulate in myNodes, so BrowseDataModel must run before OutputNodes, and a second
 * browse adds the same entries again.
 */
using System;
using System.Collections.Generic;
using IEC61850.Client;
using IEC61850.Common;

namespace FTP_FileExtractionTool
{
    class TestMode_LogicalNodeReader
    {
        // Inner node class
        private class Node
        {
            private string fieldName = "";
            private string fieldValue = "";

            public Node(string fieldName, string fieldValue)
            {
                this.fieldName = fieldName;
                this.fieldValue = fieldValue;
            }

            public string GetName()
            {
                return fieldName;
            }

            public string GetValue()
            {
                return fieldValue;
            }
        }

        /// <summary>
        /// Supplied by the caller; this class never opens or closes it.
        /// </summary>
        private IedConnection con;
        /// <summary>
        /// Filled only by TraverseStructure and never cleared, so it holds every reading from all
        /// browses on this instance.
        /// </summary>
        private List<Node> myNodes = new List<Node>();
        private string deviceName = "";
        private string stationName = "";
        private string companyName = "";
        private string timeCode = "";
        private string outputDirectory = "";
        private List<string> activityLog = new List<string>();
        /// <summary>
        /// Stores the values used to build the output file name and keeps the caller's connection;
        /// nothing is read until BrowseDataModel runs.
        /// </summary>
        public TestMode_LogicalNodeReader(string deviceName, string stationName, string companyName, string outputDirectory, string timeCode, IedConnection con)
        {
            this.deviceName = deviceName;
            this.stationName = stationName;
            this.companyName = companyName;
            this.timeCode = timeCode;
            this.outputDirectory = outputDirectory;
            this.con = con;
        }
        /// <summary>
        /// For a structure, appends each child's name to the reference, so "A.B" with child "c"
        /// becomes "A.B.c", and recurses. At a leaf it reads the value using the functional
        /// constraint parsed from dataDirectory.
        /// </summary>
        private void TraverseStructure(MmsVariableSpecification element, string daReference, string dataDirectory, IedConnection con)
        {
            if (element.GetType() == MmsType.MMS_STRUCTURE)
            {
                //Loop to next structure
                for (int i = 0; i < element.Size(); i++)
                {
                    string nextReference = daReference + "." + element.GetElement(i).GetName();
                    TraverseStructure(element.GetElement(i), nextReference, dataDirectory, con);
                }
            }
            else
            {
                MmsValue nodeValue = con.ReadValue(daReference, ObjectReference.getFC(dataDirectory));
               
                // Values whose text contains "error" are left out of the output.
                if (!nodeValue.ToString().Contains("error"))
                {
                    myNodes.Add(new Node(daReference, nodeValue.ToString()));
                }
            }
        }

        /// <summary>
        /// A directory or read call that throws stops the browse, and the readings gathered so far
        /// stay in myNodes.
        /// </summary>
        public void BrowseDataModel()
        {
            //Get list of all network devices
            string[] devices = con.GetServerDirectory(false);
            foreach (string device in devices)
            {
                //Get list of all logical devices on each network device
                string[] logicalDevices = con.GetLogicalDeviceDirectory(device);
                foreach (string logicalDevice in logicalDevices)
                {
                    // Logical device references take the form device/logicalDevice, and deeper
                    // levels are joined with dots.
                    string combinedLogicalDevice = device + "/" + logicalDevice;
                    //Get list of all logical nodes on each logical device
                    string[] logicalNodes = con.GetLogicalNodeDirectory(combinedLogicalDevice, ACSIClass.ACSI_CLASS_DATA_OBJECT);
                    foreach (string logicalNode in logicalNodes)
                    {
                        //Get list of Data objects T for each logical node
                        string[] logicalDataDirectories = con.GetDataDirectoryFC(combinedLogicalDevice + "." + logicalNode);
                        foreach (string logicalDataDirectory in logicalDataDirectories)
                        {
                            // The reference and the functional constraint both come from the same
                            // directory entry, so the specification lookup and the later reads use
                            // a matching pair.
                            string daReference = combinedLogicalDevice + "." + logicalNode + "." + ObjectReference.getElementName(logicalDataDirectory);

                            MmsVariableSpecification element = con.GetVariableSpecification(daReference, ObjectReference.getFC(logicalDataDirectory));

                            //Read values here...
                            TraverseStructure(element, daReference, logicalDataDirectory, con);
                        }

                    }

                }
            }
        }
        /// <summary>
        /// Writes a header row, then one name,value line per reading. At 03:05:09 PM on 03/07/2024
        /// the file is
        /// outputDirectory\240307,150509,timeCode,stationName,deviceName,61850_Nodes,companyName.LOG.
        /// </summary>
        public void OutputNodes()
        {
            // Builds the file name stamp by splitting the current time, formatted month/day/year
            // with '/' and ':' separators and an AM/PM marker whatever the machine's culture.
            string[] datetime = DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture).Split(' ');
            string[] dateSplit = datetime[0].Split('/');
            string[] timeSplit = datetime[1].Split(':');

            // A part shorter than two digits gets a leading zero, so each field of the stamp is
            // two characters.
            if (dateSplit[0].Length == 1)
            {
                dateSplit[0] = "0" + dateSplit[0];
            }
            if (dateSplit[1].Length == 1)
            {
                dateSplit[1] = "0" + dateSplit[1];
            }
            // Keeps the last two digits of a four-digit year, so 2024 becomes 24.
            if (dateSplit[2].Length == 4)
            {
                dateSplit[2] = dateSplit[2].Substring(2, 2);
            }
            if (timeSplit[0].Length == 1)
            {
                timeSplit[0] = "0" + timeSplit[0];
            }
            if (timeSplit[1].Length == 1)
            {
                timeSplit[1] = "0" + timeSplit[1];
            }
            if (timeSplit[2].Length == 1)
            {
                timeSplit[2] = "0" + timeSplit[2];
            }
            // The third element is the AM/PM marker; without it the hour is left as it is.
            if (datetime.Length == 3)
            {
                // Converts 12-hour time to 24-hour: 3 PM becomes 15, 12 PM stays 12, and 12 AM
                // becomes 00.
                if (datetime[2] == "PM" && timeSplit[0] != "12")
                {
                    int intHourPM = Int32.Parse(timeSplit[0]);
                    intHourPM = intHourPM + 12;
                    timeSplit[0] = intHourPM.ToString();
                }
                if (datetime[2] == "AM" && timeSplit[0] == "12")
                {
                    int intHourPM = Int32.Parse(timeSplit[0]);
                    // Padded here, because padding has already been done above.
                    intHourPM = intHourPM - 12;
                    timeSplit[0] = intHourPM.ToString("00");
                }
            }

            string date_YMD = dateSplit[2] + dateSplit[0] + dateSplit[1];
            string time_HMS = timeSplit[0] + timeSplit[1] + timeSplit[2];

            string filename = outputDirectory + "\\" + date_YMD + "," + time_HMS + "," + timeCode + "," + stationName + "," + deviceName + ",61850_Nodes," + companyName + ".LOG";
            if (System.IO.File.Exists(filename))
            {
                System.IO.File.Delete(filename);
            }
            // One line per reading, in the order TraverseStructure added them.
            string[] outputLines = new string[myNodes.Count];
            int index = 0;
            foreach (Node node in myNodes)
            {
                string outputString = node.GetName() + "," + node.GetValue();
                outputLines[index] = outputString;
                index++;
            }
            // Each row holds the name and the value.
            System.IO.File.WriteAllText(filename, "Field_Name,Field_Value\r\n");
            // With no readings the file holds only the header row.
            System.IO.File.AppendAllLines(filename, outputLines);
        }
    }
}
