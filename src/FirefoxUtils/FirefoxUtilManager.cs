/*
 * Finds files under each user's Mozilla application-data folder and manages running Firefox
 * processes. GetFirefoxFileLocations picks the per-user root by OS major version. It then searches
 * every user folder on each ready fixed drive through the recursive DirSearch. IsFireFoxRunning
 * and ShutDownFireFox both get their process list from FireFoxProcesses. File-system and
 * process-listing errors are caught and dropped, so a failure shows up only as fewer results.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;


using System.Diagnostics;
using System.Security;
using System.Security.Permissions;
using System.IO;
using Microsoft.Win32;
using System.Collections.Generic;

using MellaTor.IdVaultCore;

namespace FirefoxUtils
{
	public class FirefoxUtilManager :IDisposable
	{
		public static bool IsFireFoxRunning
		{
			get
			{
				// The processes are only counted, so each is disposed at once.
				List<Process> processes = FireFoxProcesses;
				processes.ForEach(process => process.Dispose());
				return (processes.Count > 0 ? true : false);
			}
		}
		public FirefoxUtilManager()
		{
		}
		public static List<string> GetFirefoxFileLocations(string fileToLookFor)
		{
			List<string> sFiles = new List<string>();

			// Major version 6 and above use Users\<name>\AppData\Roaming\Mozilla\, and older
			// versions use Documents and Settings\<name>\Application Data\Mozilla. For example,
			// the user folder "C:\Users\a" gives the search root
			// "C:\Users\a\AppData\Roaming\Mozilla\".
			if (IsVista)
			{
				foreach (string sDrive in DiskDrives)
				{
					// A drive without the user-folder directory throws here and is skipped;
					// results already found on other drives are kept.
					try
					{
						string[] subDirs = Directory.GetDirectories(sDrive + @"Users\");

						foreach (string subDir in subDirs)
						{
							DirSearch(subDir + @"\AppData\Roaming\Mozilla\", fileToLookFor, sFiles);
						}
					}
					catch (Exception ex)
					{

					}
				}
			}
			else
			{
				foreach (string sDrive in DiskDrives)
				{
					try
					{
						string[] subDirs = Directory.GetDirectories(sDrive + @"Documents and Settings\");
						foreach (string subDir in subDirs)
						{
							DirSearch(subDir + @"\Application Data\Mozilla", fileToLookFor, sFiles);
						}
					}
					catch (Exception ex)
					{

					}
				}
			}

			return sFiles;
		}

		/// <summary>
		/// Closes every Firefox process; one that has exited meanwhile is passed over, and a
		/// failure to close another is thrown once the rest have been closed.
		/// </summary>
		public void ShutDownFireFox()
		{
			Exception closeFailure = null;
			foreach (Process process in FireFoxProcesses)
			{
				if (process != null)
				{
					try
					{
						// CloseMainWindow returns false when the process has no main window or its
						// window cannot take the close message, and the process is then killed
						// outright. Each process adds a half-second pause.
						if (!process.CloseMainWindow())
							process.Kill();

						System.Threading.Thread.Sleep(500);
					}
					catch (InvalidOperationException)
					{
						// The process has already exited.
					}
					catch (Exception ex)
					{
						// Only the most recent failure is kept, and that one is rethrown after the
						// loop.
						closeFailure = ex;
					}
					finally
					{
						process.Dispose();
					}
				}
			}

			if (closeFailure != null)
				throw closeFailure;
		}

		

		

		private static bool IsVista
		{ 
			get 
			{
				// True for every OS with major version 6 or above.
				if (System.Environment.OSVersion.Version.Major >= 6)
					return true;
				else
					return false;
			}
		} 

		private static List<Process> FireFoxProcesses
		{
			get
			{
				List<Process> processes = new List<Process>();
				try
				{
					// The name has no ".exe" suffix, as GetProcessesByName expects. The caller
					// owns each Process in the returned list and must dispose it.
					foreach (Process process in Process.GetProcessesByName(@"firefox"))
						processes.Add(process);

				}
				catch (Exception ex)
				{
					
				}

				return processes;
			}
		}
		
		private static List<string> DiskDrives
		{
			get
			{
				List<string> diskDrives = new List<string>();

				DriveInfo[] drives = DriveInfo.GetDrives();
				foreach (DriveInfo drive in drives)
				{
					// Drive names such as "C:\" end in a backslash, which is why callers append
					// paths that start without one.
					if (drive.IsReady && drive.DriveType == DriveType.Fixed)
						diskDrives.Add(drive.Name);
				}

				return diskDrives;
			}
		}
		/// <summary>
		/// Collects files only from the subdirectories of sDir, at every depth, and never from sDir
		/// itself. FileName is a search pattern, so wildcards work. An unreadable subdirectory
		/// drops only its own subtree.
		/// </summary>
		private static void DirSearch(string sDir, string FileName, List<string> filesFound)
		{
			try
			{
				foreach (string d in Directory.GetDirectories(sDir))
				{

					try
					{
						foreach (string f in Directory.GetFiles(d, FileName, SearchOption.TopDirectoryOnly))
						{
							filesFound.Add(f);
						}
						DirSearch(d, FileName,filesFound);
					}
					catch (Exception ex)
					{

					}

				}
			}
			catch (Exception ex)
			{

			}
		}

		/// <summary>
		/// Holds no resources. MarshalAs makes the flag marshal as a one-byte bool.
		/// </summary>
		protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool  bFromUserCode)
		{
		}

		public void Dispose()
		{
			Dispose(true);

			GC.SuppressFinalize(this);
		}  

	};
}
