/*
 * Wraps an IEC 61850 connection, builds the relay reader named by a driver string, runs it and
 * exposes its trigger flag and messages. MaintainLog supplies the text log, where CreateLog must
 * run first because AddToLog writes only to an existing file.
 */
using System.IO;
using System.Collections.Generic;
using IEC61850.Client;
using IEC61850.Common;
using System.Windows.Forms;

namespace FTP_FileExtractionTool
{
	internal class IEC61850_LogicalNodes
	{
		private IEC61850.Client.IedConnection  	con = null;
		private bool relayTriggered;
		private ABB_650_670_LogicalNodeReader abb650670Driver;
		private TestMode_LogicalNodeReader myModelBrowser;
		private string ipAddress = "";
		private string deviceName = "";
		private string stationName = "";
		private string companyName = "";
		private string timeCode = "";
		private string outputDirectory = "";
		private string logicalNodeDriver = "";
		
		/// <summary>
		/// Grows across ReadFromDriver calls; GetActivity returns this list itself.
		/// </summary>
		private List<string> activityLog = new List<string>();
		
		public IEC61850_LogicalNodes(  IEC61850.Client.IedConnection con,  string ipAddress,  string deviceName,  string stationName,
		                       string companyName,  string logicalNodeDriver,  string timeCode,  string outputDirectory)
		{
			this.con = con;
			this.ipAddress = ipAddress;
			this.deviceName = deviceName;
			this.stationName = stationName;
			this.companyName = companyName;
			this.timeCode = timeCode;
			this.logicalNodeDriver = logicalNodeDriver;
			this.outputDirectory = outputDirectory;
		}
		
		/// <summary>
		/// Names must match exactly; any other leaves both readers null, so ReadFromDriver does
		/// nothing.
		/// </summary>
		private void SetDriver()
		{
			if(logicalNodeDriver == "ABB/Hitachi-650/670")
				abb650670Driver = new ABB_650_670_LogicalNodeReader(deviceName, stationName, companyName, outputDirectory, timeCode, con);
			if(logicalNodeDriver == "Test")
				myModelBrowser = new TestMode_LogicalNodeReader(deviceName, stationName, companyName, outputDirectory, timeCode, con);
		}
		
		public bool GetTriggerFlag()
		{
			return relayTriggered;
		}
		
		public List<string> GetActivity()
		{
			return activityLog;
		}
		
		public void ReadFromDriver()
		{			
			SetDriver();
			if(logicalNodeDriver == "ABB/Hitachi-650/670")
			{
				// Steps run key, read, trigger, output; results are copied afterwards.
				abb650670Driver.GetTechnicalKey();
				abb650670Driver.ReadNodes();
				abb650670Driver.TriggerRelay();
				abb650670Driver.OutputNodes();
				relayTriggered = abb650670Driver.GetTriggerFlag();
				activityLog.AddRange(abb650670Driver.GetActivity());
			}
			// Test mode leaves relayTriggered and the activity list untouched.
			if(logicalNodeDriver == "Test")
			{
				myModelBrowser.BrowseDataModel();
				myModelBrowser.OutputNodes();
			}
		}
	}
	
	public class MaintainLog
	{
		public static void AddToLog( string message,  string activityLog)
		{
			// Messages are dropped when the log file is missing.
			if(File.Exists(activityLog))
			{
				using(StreamWriter sw = new StreamWriter(activityLog, true))
				{
					sw.WriteLine(message);
				}
			}
		}
		
		public static void CreateLog( string activityLog)
		{
			if(File.Exists(activityLog))
			{
				File.Delete(activityLog);
				// Close frees the handle so appends can open the file.
				File.Create(activityLog).Close();
			}
			else
				File.Create(activityLog).Close();
		}
	}
}
