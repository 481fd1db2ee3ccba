using System;
using System.Windows.Forms;

namespace PrimeWorks.PlugIn
{
	/// <summary>A status bar panel given by a plug-in or a plug-in form.</summary>
	public class PWStatusBarPanel : StatusBarPanel
	{
		private StatusBarDrawItemEventHandler m_OnStatusBarDrawItemEventHandler;

		/// <summary>Handler the host adds to its status bar's DrawItem, if any.</summary>
		public StatusBarDrawItemEventHandler OnStatusBarDrawItemEventHandler
		{
			get { return m_OnStatusBarDrawItemEventHandler; }
			set { m_OnStatusBarDrawItemEventHandler = value; }
		}
	}

	/// <summary>A tool bar given by a plug-in or a plug-in form.</summary>
	public class PWToolBar : ToolStrip
	{
	}

	/// <summary>A menu item that the host puts under the top-level menu named by Title.</summary>
	public class PWMenuItem : MenuItem
	{
		private string m_strTitle = "";

		public string Title
		{
			get { return m_strTitle; }
			set { m_strTitle = value; }
		}
	}

	/// <summary>A context menu item given by a plug-in.</summary>
	public class PWContextMenuItem : MenuItem
	{
	}

	/// <summary>A property page given by a plug-in; its control fills the tab.</summary>
	public class PWTabPage : TabPage
	{
		private Control m_ctlPropertyPage;
		private IPlugBI m_objPlugIn;

		/// <summary>Constructor.</summary>
		/// <param name="objPlugIn">the plug-in whose ApplyProperties applies the page</param>
		/// <param name="strText">tab caption</param>
		/// <param name="ctlPropertyPage">the page's control</param>
		public PWTabPage(IPlugBI objPlugIn, string strText, Control ctlPropertyPage) : base(strText)
		{
			m_objPlugIn = objPlugIn;
			m_ctlPropertyPage = ctlPropertyPage;
			ctlPropertyPage.Dock = DockStyle.Fill;
			Controls.Add(ctlPropertyPage);
		}

		public Control PropertyPageControl { get { return m_ctlPropertyPage; } }
		public IPlugBI PlugIn { get { return m_objPlugIn; } }
	}

	/// <summary>Arguments of IPlugBI.ApplyProperties.</summary>
	public class PlugInPropertiesEventArgs : EventArgs
	{
	}

	/// <summary>What the host tells a plug-in about the application.</summary>
	public class HostAppInfo
	{
		private Form m_frmMain;
		private IPlugBI m_objDatabase;

		public HostAppInfo(Form mainForm, IPlugBI database)
		{
			m_frmMain = mainForm;
			m_objDatabase = database;
		}

		public Form MainForm { get { return m_frmMain; } }
		public IPlugBI Database { get { return m_objDatabase; } }
	}
}

namespace PrimeWorks.CommonData
{
	/// <summary>An object of the program that plug-ins receive.</summary>
	public class PWObject
	{
		/// <summary>True when running inside the main program.</summary>
		public static bool M_bIsPrimeWorks;
	}
}
