using System;
using System.IO;
using System.Threading;

namespace Valmebex.Utilities
{
	/// <summary>
	/// Writes time-stamped lines to Error.log in the user's application data folder.
	/// </summary>
	public static class ErrorLogger
	{
		private static StreamWriter m_Writer;

		/// <summary>Opens Error.log for appending.</summary>
		public static void Open()
		{
			m_Writer = new StreamWriter(Path.Combine(ConfigFile.RoamingUserApplicationData, "Error.log"), true);
			m_Writer.AutoFlush = true;
		}

		public static void WriteLine(string strLine)
		{
			if (m_Writer != null)
			{
				m_Writer.WriteLine("{0}\t{1}", DateTime.Now, strLine);
			}
		}

		public static void Close()
		{
			if (m_Writer != null)
			{
				m_Writer.Close();
				m_Writer = null;
			}
		}
	}

	/// <summary>
	/// The folder of the message log files, and the lock that guards them.
	/// </summary>
	public class ApplicationLog
	{
		private static ApplicationLog m_Instance = new ApplicationLog();
		private static ReaderWriterLock m_LogFileLock = new ReaderWriterLock();
		private string m_strLocation;

		public static ApplicationLog Instance { get { return m_Instance; } }

		public static ReaderWriterLock LogFileLock { get { return m_LogFileLock; } }

		/// <summary>The log folder; setting it creates the folder when missing.</summary>
		public string Location
		{
			get { return m_strLocation; }
			set
			{
				m_strLocation = value;
				Directory.CreateDirectory(value);
			}
		}
	}

	/// <summary>
	/// Folders of the program's configuration.
	/// </summary>
	public static class ConfigFile
	{
		/// <summary>The user's roaming application data folder of the program, created when missing.</summary>
		public static string RoamingUserApplicationData
		{
			get
			{
				string l_strPath = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Valmebex"), "PrimeWorks");
				Directory.CreateDirectory(l_strPath);
				return l_strPath;
			}
		}
	}
}
