// Stand-in for the database plug-in, which can't be had: it keeps a list of text records in a
// data file, shows them in the host's Database panel and in its records form.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using PrimeWorks.CommonData;
using PrimeWorks.DataBaseLibrary;
using PrimeWorks.PlugIn;

namespace PrimeWorks.DataBase
{
	/// <summary>
	/// The records, shown in the host's Database panel.
	/// </summary>
	public class RecordsBrowseCtrl : ListBox, IBrowseCtrl
	{
	}

	/// <summary>
	/// The database plug-in: text records kept in a data file.
	/// </summary>
	public class DataBasePlugIn : IPlugBI
	{
		private IHostBI m_objHost;
		private List<string> m_Records = new List<string>();
		private string m_strDataFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PrimeWorksRecords.txt");
		private RecordsBrowseCtrl m_ctlBrowse = new RecordsBrowseCtrl();
		private PWStatusBarPanel m_sbpCount = new PWStatusBarPanel();
		private PWMenuItem m_mniRecords = new PWMenuItem();
		private DatabasePropertiesControl m_ctlProperties;

		public DataBasePlugIn()
		{
			m_sbpCount.Width = 100;
			m_mniRecords.Title = "&Data";
			m_mniRecords.Text = "&Records...";
			m_mniRecords.Click += new EventHandler(mniRecords_Click);
		}

		#region Records
		/// <summary>The records, in the order they were added.</summary>
		public List<string> Records { get { return m_Records; } }

		/// <summary>Adds a record; an empty text is refused with an error message.</summary>
		public bool AddRecord(string strRecord)
		{
			if (strRecord == null || strRecord.Trim().Length == 0)
			{
				m_objHost.ErrorMessage("An empty record is refused.");
				return false;
			}
			m_Records.Add(strRecord);
			ShowRecords();
			return true;
		}

		private void LoadRecords()
		{
			m_Records.Clear();
			if (File.Exists(m_strDataFile))
			{
				m_Records.AddRange(File.ReadAllLines(m_strDataFile));
			}
			ShowRecords();
		}

		private void ShowRecords()
		{
			m_ctlBrowse.Items.Clear();
			m_ctlBrowse.Items.AddRange(m_Records.ToArray());
			m_sbpCount.Text = m_Records.Count + " records";
		}

		private void mniRecords_Click(object sender, EventArgs e)
		{
			m_objHost.CreatePlugInForm(this, 0, null, PlugInFormFlags.NONE);
		}
		#endregion

		#region IPlugBI Members
		public string PlugID { get { return "DataBase"; } }
		public string Name { get { return "Database"; } }
		public string Version { get { return "1.0"; } }

		public bool Support(string strAction)
		{
			return strAction == "$Database";
		}

		public IHostBI Host
		{
			get { return m_objHost; }
			set { m_objHost = value; }
		}

		public void Init()
		{
			LoadRecords();
			m_objHost.Execute(new PlugCmd(this, "Host", "integratecontrol", m_ctlBrowse));
		}

		public void Term()
		{
		}

		public IPlugInForm CreateForm(int iPlugInFormIndex, object objData)
		{
			return (iPlugInFormIndex == 0) ? new RecordsForm(this) : null;
		}

		public PWStatusBarPanel[] StatusBarPanels { get { return new PWStatusBarPanel[] { m_sbpCount }; } }
		public PWToolBar[] ToolBars { get { return null; } }
		public PWMenuItem[] MenuItems { get { return new PWMenuItem[] { m_mniRecords }; } }

		public PWTabPage[] PropertyPages
		{
			get
			{
				m_ctlProperties = new DatabasePropertiesControl();
				m_ctlProperties.DataFilePath = m_strDataFile;
				return new PWTabPage[] { new PWTabPage(this, Name, m_ctlProperties) };
			}
		}

		public PWContextMenuItem[] ContextMenuItems(string a_strLoggerName, PWObject objPWObject)
		{
			return null;
		}

		public bool Exec(PlugCmd a_objPlugCommand)
		{
			switch (a_objPlugCommand.Cmd)
			{
				case "postinitall":
					m_objHost.Message(m_Records.Count + " records in " + m_strDataFile);
					return true;
				case "savedatabase":
					File.WriteAllLines(m_strDataFile, m_Records.ToArray());
					return true;
			}
			return false;
		}

		public void ApplyProperties(object sender, PlugInPropertiesEventArgs e)
		{
			m_strDataFile = m_ctlProperties.DataFilePath;
			LoadRecords();
			RecordsForm frmRecords = m_objHost.GetPlugInForm(this, 0) as RecordsForm;
			if (frmRecords != null)
			{
				frmRecords.ShowRecords();
			}
		}
		#endregion
	}
}
