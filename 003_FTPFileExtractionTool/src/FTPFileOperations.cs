/*
 * Helpers that decide which listed files to download, stamp and check them, and unpack zips,
 * writing outcomes to an activity log through MaintainLog.AddToLog. EvaluateFile and GetFinalTime
 * compare times via CommonFileOperations.GetUNIXTime, and FormatFTPTime turns a 12-hour date-time
 * string into a compact stamp. After a download, TestDownload confirms the file is on disk,
 * ExtractZipFile unpacks a zip into an Extracts folder, and CheckZIPFiles scans that listing for
 * .CFG entries.
 */
using System;
using System.Linq;
using FluentFTP;
using System.Timers;
using System.Runtime.CompilerServices;
using Renci.SshNet.Sftp;
using Renci.SshNet;
using System.IO;

namespace FTP_FileExtractionTool
{
	internal class FTPFileOperations : CommonFileOperations
	{
		public static string GetFinalTime( long filetime,  string sfiletime,  string finalFileTime, string[] lineElements)
		{
			long fileTime = 0;
			
			// The time is compared only when the listing line split into exactly 16 elements;
			// otherwise finalFileTime comes back unchanged.
			if(lineElements.Length==16)
			{				
				fileTime = CommonFileOperations.GetUNIXTime(finalFileTime);
				// Keeps the later time: if filetime is newer, its string form sfiletime replaces
				// finalFileTime.
				if(filetime > fileTime)
					finalFileTime = sfiletime;
			}
			
			return finalFileTime;
			
		}
		
		/// <summary>
		/// Expects date with '/', time with ':', then AM or PM, all separated by spaces; fewer
		/// parts throw. Example: "3/7/2021 1:05:09 PM" gives "20210307,130509", or "210307,130509"
		/// with IEEE.
		/// </summary>
		public static string FormatFTPTime( string fileTime,  string renameOption)
		{
			string[] splitTime = new string[3];
			string[] splitTimeRHS = new string[3];
			string[] splitTimeLHS = new string[3];
			int intTimePMElement = 0;
			string outputString="";
			
			splitTime = fileTime.Split(' ');
			splitTimeRHS = splitTime[0].Split('/');
			splitTimeLHS = splitTime[1].Split(':');
			// 12 PM stays 12, and 12 AM becomes 00.
			if(splitTime[2] == "PM" && null != splitTimeLHS[0] && Int32.TryParse(splitTimeLHS[0], out intTimePMElement) && intTimePMElement < 12)
			{
				intTimePMElement += 12;
				splitTimeLHS[0] = intTimePMElement.ToString();
			}
			if(splitTime[2] == "AM" && splitTimeLHS[0] == "12")
				splitTimeLHS[0] = "00";
			if(splitTimeLHS[1] == "00")
				splitTimeLHS[1] = "01";
			if(splitTimeLHS[2] == "00")
				splitTimeLHS[2] = "01";
			// Single-digit fields are zero-padded so each is two characters wide, the year
			// excepted.
			if(null != splitTimeRHS[1] && splitTimeRHS[1].Length==1)
				splitTimeRHS[1] = "0" + splitTimeRHS[1];
			if(null != splitTimeRHS[0] && splitTimeRHS[0].Length==1)
				splitTimeRHS[0] = "0" + splitTimeRHS[0];
			if(renameOption == "IEEE")	
			{
				// For example, 2021 becomes 21.
				if(null != splitTimeRHS[2] && splitTimeRHS[2].Length > 2)
					splitTimeRHS[2] =  splitTimeRHS[2].Substring(2,2);		
			}
			if(null != splitTimeLHS[1] && splitTimeLHS[1].Length==1)
				splitTimeLHS[1] = "0" + splitTimeLHS[1];
			if(null != splitTimeLHS[0] && splitTimeLHS[0].Length==1)
				splitTimeLHS[0] = "0" + splitTimeLHS[0];
			if(null!=splitTimeLHS[2] && splitTimeLHS[2].Length==1)
			{
				splitTimeLHS[2] = "0" + splitTimeLHS[2];
			}
				
			// Order is third date field, first, second, a comma, then hours, minutes, seconds.
			outputString = splitTimeRHS[2] + splitTimeRHS[0] + splitTimeRHS[1] + "," + splitTimeLHS[0] + splitTimeLHS[1] + splitTimeLHS[2];		
			
			return outputString;
		}
		
		/// <summary>
		/// Returns 1 to add the file and 0 otherwise. With isStar 0 it needs a dot and an
		/// upper-cased extension found in extensionlist, so the list must hold upper-case entries;
		/// a name without a dot is rejected with no log line. Other isStar values apply only the
		/// time test.
		/// </summary>
		public static int EvaluateFile( string filename,  string filetime,  string taskFileTime, string activityLog, string[] extensionlist, int isStar)
		{
			string extension = "";
			string extensionUpper = "";
			long intFileTime = 0;
			long intTaskFileTime = 0;
			int nameIndex = 0;
			int addFile = 0;
			
			if(isStar == 0)
			{
				if(filename.Contains('.'))
				{
					extension = CommonFileOperations.GetExtension(filename);
					extensionUpper = extension.ToUpper();
					
					if(extensionlist.Contains(extensionUpper))
					{
						intFileTime = CommonFileOperations.GetUNIXTime(filetime);
						intTaskFileTime = CommonFileOperations.GetUNIXTime(taskFileTime);
						// A GetUNIXTime result of 0 counts as a failed conversion.
						if(intFileTime!=0)
						{
							// Equal times are rejected; the file must be strictly newer.
							if(intTaskFileTime < intFileTime)
							{
								nameIndex = filename.LastIndexOf(".");
								// Only the log text sees the rebuilt name, as filename is a local
								// copy.
								filename = filename.Substring(0,nameIndex) + "." + extension;
								MaintainLog.AddToLog(filename + " adding to download list.", activityLog);
								addFile = 1;
							}
							else
								MaintainLog.AddToLog(filename + " file is older then the time specified in the task file, this file will not be downloaded.", activityLog);
						}
						else
							MaintainLog.AddToLog(filename + " failed to get filetime, this file will not be downloaded.", activityLog);
					}
					else
						MaintainLog.AddToLog(filename + " does not have an extension that matches one of the extensions listed in the task file, this file will not be downloaded.", activityLog);
				}
				

			}
			else
			{
				intFileTime = CommonFileOperations.GetUNIXTime(filetime);
				intTaskFileTime = CommonFileOperations.GetUNIXTime(taskFileTime);
				if(intFileTime != 0)
				{
					if(intTaskFileTime < intFileTime)
					{					
						if(filename.Contains('.'))
						{
							extension = CommonFileOperations.GetExtension(filename);
							nameIndex = filename.LastIndexOf(".");
							filename = filename.Substring(0,nameIndex) + "." + extension;
						}
						MaintainLog.AddToLog(filename + " adding to download list.", activityLog);
						addFile = 1;
					}
					else
						MaintainLog.AddToLog(filename + " file is older then the time specified in the task file, this file will not be downloaded.", activityLog);
				}
				else
					MaintainLog.AddToLog(filename + " failed to get filetime, this file will not be downloaded.", activityLog);
			}
			
			return addFile;
		}
		
		/// <summary>
		/// Existence on disk is the only test.
		/// </summary>
		public static int TestDownload( string downloadPath, string activityLog )
		{
			int downloaded = 0;
			
			if(File.Exists(downloadPath))
				downloaded = 1;
			else
			{
				// Only the file name goes to the log.
				downloadPath = Path.GetFileName(downloadPath);
				MaintainLog.AddToLog("Failed to download: " + downloadPath, activityLog);
			}
			
			return downloaded;
		}
		
		public static string[] ExtractZipFile( string filename,  string localPath)
		{
			string[] fileList;			
			localPath += "\\Extracts";
			
			// If extraction throws, the zip is not deleted.
			System.IO.Compression.ZipFile.ExtractToDirectory(filename,localPath);	
			
			File.Delete(filename);
			
			// Returns full paths of top-level files only, including any already in Extracts.
			fileList = Directory.GetFiles(localPath);
			Array.Sort(fileList);
			
			return fileList;
			
		}
		
		/// <summary>
		/// Matches .CFG or .cfg anywhere in a path, not mixed case such as .Cfg; an empty array
		/// gives 0.
		/// </summary>
		public static int CheckZIPFiles( string[] files)
		{
			int ifileExt = 0;
			
			foreach(string z in files)
			{
				if(z.Contains(".CFG") || z.Contains(".cfg"))
				{
					ifileExt = 1;
				}
			}
			
			return ifileExt;
		}
	}
}
