/*
 * Reads the disturbance-report status of one relay over an already open IEC 61850 connection and
 * logs each step as text. The calls must come in order. GetTechnicalKey finds the logical device
 * ending in LD0 and keeps its prefix, and ReadNodes reads three status attributes under it into a
 * name/value list. TriggerRelay then sets the flag from the record-made value, and OutputNodes
 * writes the list to a dated .LOG file. A read that fails is logged and skipped, so the list and
 * the file may hold fewer than three entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IEC61850.Client;
using IEC61850.Common;

namespace FTP_FileExtractionTool
{
    /// <summary>
    /// Reads the disturbance report nodes of an ABB/Hitachi 650/670 series relay: the technical
    /// key names the IED, whose LD0 holds the disturbance report (DRPRDRE1); a record made there
    /// sets the trigger flag.
    /// </summary>
    class ABB_650_670_LogicalNodeReader
    {
        /// <summary>
        /// Paths below the logical device; ReadNodes prefixes the technical key and "LD0/", e.g.
        /// key IED1 gives IED1LD0/DRPRDRE1.RcdMade.stVal.
        /// </summary>
        private static readonly string[] reportNodes = { "DRPRDRE1.RcdMade.stVal", "DRPRDRE1.RcdStr.stVal", "DRPRDRE1.FltNum.stVal" };

        private IedConnection con;
        private List<KeyValuePair<string, string>> myNodes = new List<KeyValuePair<string, string>>();
        private string technicalKey = "";
        private bool triggerFlag;
        private string deviceName = "";
        private string stationName = "";
        private string companyName = "";
        private string timeCode = "";
        private string outputDirectory = "";
        private List<string> activityLog = new List<string>();

        public ABB_650_670_LogicalNodeReader(string deviceName, string stationName, string companyName, string outputDirectory, string timeCode, IedConnection con)
        {
            this.deviceName = deviceName;
            this.stationName = stationName;
            this.companyName = companyName;
            this.timeCode = timeCode;
            this.outputDirectory = outputDirectory;
            this.con = con;
        }

        public void GetTechnicalKey()
        {
            string[] logicalDevices = con.GetServerDirectory(false);
            string ld0 = logicalDevices.FirstOrDefault(ld => ld.EndsWith("LD0"));
            // The trailing "LD0" is cut off, so IED1LD0 leaves the key IED1; with no such device
            // the key stays empty and the references start with "LD0/".
            technicalKey = ld0 != null ? ld0.Substring(0, ld0.Length - 3) : "";
            activityLog.Add(ld0 != null ? "Technical key: " + technicalKey : "No LD0 logical device found on " + deviceName);
        }

        public void ReadNodes()
        {
            foreach (string node in reportNodes)
            {
                string reference = technicalKey + "LD0/" + node;
                try
                {
                    // All three are read with the ST constraint, and each value is kept in its
                    // text form.
                    myNodes.Add(new KeyValuePair<string, string>(reference, con.ReadValue(reference, FunctionalConstraint.ST).ToString()));
                    activityLog.Add("Read " + reference + ": " + myNodes.Last().Value);
                }
                catch (IedConnectionException ex)
                {
                    activityLog.Add("Failed to read " + reference + ": " + ex.GetIedClientError().ToString());
                }
            }
        }

        public void TriggerRelay()
        {
            // Only the RcdMade entry counts, compared without case or surrounding spaces, so "
            // True " sets the flag while a failed read of it leaves the flag false.
            triggerFlag = myNodes.Any(n => n.Key.EndsWith("RcdMade.stVal") && n.Value.Trim().ToLower() == "true");
            activityLog.Add(triggerFlag ? "Relay has made a disturbance record." : "Relay has made no disturbance record.");
        }

        public void OutputNodes()
        {
            // The name is comma-separated: date as yyMMdd, time as HHmmss, then time code,
            // station, device, "61850_Nodes" and company.
            string filename = outputDirectory + "\\" + DateTime.Now.ToString("yyMMdd,HHmmss") + "," + timeCode + "," + stationName + "," + deviceName + ",61850_Nodes," + companyName + ".LOG";
            // WriteAllText starts the file anew with its header line, so a second write within the
            // same second replaces the first; AppendAllLines then adds one Key,Value line per node
            // read.
            System.IO.File.WriteAllText(filename, "Field_Name,Field_Value\r\n");
            System.IO.File.AppendAllLines(filename, myNodes.Select(n => n.Key + "," + n.Value));
            activityLog.Add("Node log written: " + filename);
        }

        public bool GetTriggerFlag()
        {
            return triggerFlag;
        }

        public List<string> GetActivity()
        {
            // The live list is returned, so entries added later also show up in it.
            return activityLog;
        }
    }
}
