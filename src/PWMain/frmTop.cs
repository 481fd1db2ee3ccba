/*
 * Runs the main MDI window of a plug-in host: it loads plug-ins, merges their menus, status bar
 * panels and toolbars into its own, and swaps per-form resources as MDI children are activated.
 * Start-up runs through ShowSplash, whose timer calls Init once the splash dialog is up. Init
 * loads and sorts the plug-ins, files each into one or more shared lists, and adds their permanent
 * resources. Messages go to an in-memory list, a dated log file and the messages window if it is
 * open. On load the log and window layout are read back, and on close the layout is saved.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Windows.Forms;
using PrimeWorks.CommonLib;
using PrimeWorks.CommonData;
using PrimeWorks.PlugIn;
using PrimeWorks.DataBaseLibrary;
using System.Reflection;
using Valmebex.Utilities;
using Valmebex.Mapping;
using System.Globalization;
using System.Threading;


namespace PWMain
{
	public class frmTop : System.Windows.Forms.Form
	{
		/// <summary>
		/// Shared by every method here that needs a localized string. Keys such as "srError" and
		/// "srPrint" are looked up on each call.
		/// </summary>
		public static Valmebex.Utilities.ResourceManagerEx resourceManager = new Valmebex.Utilities.ResourceManagerEx("PrimeWorks.Language", Assembly.GetExecutingAssembly());

		[DllImport("shell32.dll")]
		public static extern uint ShellExecuteA(uint hWnd, string lpszOp, string lpszFile, string lpszParams, string lpszDir, uint FsShowCmd);

		[DllImport("user32")]
		public static extern uint GetDesktopWindow();

		private const int WM_CLOSE = 0x0010;
		/// <summary>
		/// WM_CLOSE is seen here before the close sequence starts, so m_AppClosing is already true
		/// when MDI children, the messages window among them, receive their Closing events.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_CLOSE)
			{
				this.m_AppClosing = true;
			}
			base.WndProc(ref m);
		}

		const string MESSAGELOG_DIRECTORY = @"Valmebex\PrimeWorks\Log";

		/// <summary>
		/// Read by m_frmMessages_Closing. While true, closing the messages window leaves its saved
		/// Visible flag set, so the window opens again on the next start.
		/// </summary>
		private bool m_AppClosing = false;

		#region Standard Plugin specific menu items
		/// <summary>
		/// Builds a new snapshot on each read, so changing the returned object has no effect on the
		/// window. The setter applies a stored snapshot, including the browse panel's visibility
		/// and splitter position.
		/// </summary>
		private AppSettings Settings
		{
			get
			{
				AppSettings mySettings = new AppSettings();
				mySettings.Left = this.Left;
				mySettings.Top = this.Top;
				mySettings.Height = this.Height;
				mySettings.Width = this.Width;
				mySettings.Visible = panBrowse.Visible;
				mySettings.SplitterBrowsePos = splBrowse.SplitPosition;

				return mySettings;
			}
			set
			{
				this.Left = value.Left;
				this.Top = value.Top;
				this.Height = value.Height;
				this.Width = value.Width;
				panBrowse.Visible = value.Visible;
				splBrowse.SplitPosition = value.SplitterBrowsePos;
			}
		}
		private MessagesCtrlSettings m_MsgSettings = new MessagesCtrlSettings();
		#endregion

		#region Log
		/// <summary>
		/// Lets SaveMessage call itself again on the UI thread when it is called from another
		/// thread.
		/// </summary>
		private delegate void SaveMessageDelegate(PWMessage a_MessageToSave);
		List<PWMessage> m_LogMessages = new List<PWMessage>();
		private const int PLUGIN_STATUS_BAR_PANEL_INDEX		= 1;
		/// <summary>
		/// Number of status bar panels that stay when MDI children change. SetupPlugInResources
		/// resets it to the current panel count, and AddStatusBarPanel raises it for each permanent
		/// panel. UpdatePlugInFormResources removes panels until only this many remain.
		/// </summary>
		private int m_iPermanentStatusBarPanelsCount;

		private const int PLUGIN_MENU_INDEX					= 1;

		public int m_iPermanentToolBarsCount;
		#endregion

		#region Attributes
		public ArrayList				PlugInFormPositions = new ArrayList();
		#endregion

		#region Designer generated controls
		private System.Windows.Forms.MenuItem mniManual;
		private System.Windows.Forms.MenuItem m_mniView;
		private System.Windows.Forms.MenuItem m_mniViewDatabase;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem m_mniViewMessages;
		private PrimeWorks.CommonLib.ValmebexBtn btnCloseDB;
		private PrimeWorks.CommonLib.PrimeWorksHeader PWHeadDatabase;
		private System.Windows.Forms.MainMenu mnuTop;
		private System.Windows.Forms.MenuItem mnuFile;
		private System.Windows.Forms.MenuItem mnuPageSetup;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem mmnuMain;
		private System.Windows.Forms.MenuItem mnuFileProperties;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem mnuFileExit;
		private System.Windows.Forms.Splitter splBrowse;
		private System.Windows.Forms.Panel panBrowse;
		private System.Windows.Forms.StatusBarPanel sbpDefault;
		private System.Windows.Forms.StatusBar staMain;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mniPlugInfo;
		private System.Windows.Forms.MenuItem mniAbout;
		private System.Windows.Forms.MenuItem mniPrint;
		private System.Windows.Forms.MenuItem mniPrintPreview;
		private System.Windows.Forms.Panel m_pnlDB;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		#endregion

		frmMessages				m_frmMessages;
		Valmebex.Utilities.ListMsgBox frmError;
		public System.Windows.Forms.ToolStripContainer m_toolStripContainer;
        private string m_Version = "";
        private frmSplash m_frmSplash;
        private System.Windows.Forms.Timer m_Timer;
        private string m_MessageLogDirectory;

        public frmTop()
        {
            // The log directory sits under the machine-wide application data folder, not the
            // user's. ApplicationLog is pointed at the same place, so both write to one directory.
            m_MessageLogDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), MESSAGELOG_DIRECTORY);
            ApplicationLog.Instance.Location = m_MessageLogDirectory;
            // Makes resource lookups use the same culture as formatting, so localized strings and
            // dates agree.
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CurrentCulture;
            
			InitializeComponent(); //Required for Windows Form Designer support

			// Under Mono a click into an MDI child's controls activates it without raising
			// MdiChildActivate, so each child's own Activated event updates the resources too. A
			// closed child leaves without one either, so its removal updates them as well.
			foreach (Control ctl in Controls)
			{
				if (ctl is MdiClient)
				{
					ctl.ControlAdded += delegate(object sender, ControlEventArgs e) { ((Form)e.Control).Activated += frmTop_MdiChildActivate; };
					ctl.ControlRemoved += frmTop_MdiChildActivate;
				}
			}

			// Running with "-dev" on the command line only drops the background image.
			if (Environment.GetCommandLineArgs().Contains("-dev"))
			{
				BackgroundImage = null;
			}
			
			string strError = resourceManager.GetString("srError");
			// The error list window is an MDI child of this form. ErrorMessage adds lines to it.
			frmError = new Valmebex.Utilities.ListMsgBox(true, strError);
			frmError.MdiParent = this;

			PWHeadDatabase.LabelText = resourceManager.GetString("srDatabase");
			m_Version = Singleton.Instance.GetVersion(resourceManager.GetString("srVersion"));
			m_frmSplash = new frmSplash();
			
		}

		public Panel GetBrowserPanel()
		{
			return this.panBrowse;
		}
		/// <summary>
		/// The Windows Forms timer ticks on the UI thread while the modal splash dialog runs its
		/// message loop. Init therefore runs about 3 seconds after the splash appears, with the
		/// dialog still open.
		/// </summary>
		public void ShowSplash()
		{
			
			m_Timer = new System.Windows.Forms.Timer();
			m_Timer.Interval = 3000;	// 3 sec
			m_Timer.Tick += new System.EventHandler(this.timer_Tick);
			m_Timer.Start();
	
			m_frmSplash.ShowDialog();
		}

		/// <summary>
		/// The timer is stopped and released before Init, so Init runs once for each ShowSplash
		/// call.
		/// </summary>
		private void timer_Tick(object sender, EventArgs e)
		{
			m_Timer.Stop();
			m_Timer = null;

			this.Init();
		}

		/// <summary>
		/// Any exception while loading or initializing plug-ins goes to the host's ShowError
		/// command and does not leave this method. In every case the splash is asked to fade out at
		/// the end.
		/// </summary>
		public void Init()
		{
			try
			{
				// With no plug-in yet, this takes only the host's permanent counts, which then hold even
				// when no plug-in loads or loading fails.
				SetupPlugInResources();

				// Register itself as a host
				Singleton.Instance.Host.Register(Singleton.Instance.Host);

				// Load PrimeWorks PlugIn's from the Plugins folder
				PlugList plugs = new PlugList();
				// Each plug-in name reported while loading is shown on the splash screen.
				plugs.OnLoad += new PlugList.Loading(this.alPlugIns_OnLoad);
				if (plugs.Load())
				{
					plugs.Sort();

					// Assign plugs to their proper array list
					foreach (PlugItem plug in plugs)
					{
						// One plug-in can implement several interfaces and then lands in several
						// lists. The interface is checked by its full name, not by a type
						// reference.
						if (ReflectionUtilities.DoesObjectSupportInterface(plug.Instance, "PrimeWorks.PlugIn.IPlugBI"))
							Singleton.Instance.Plugs.Add(plug);
						if (ReflectionUtilities.DoesObjectSupportInterface(plug.Instance, "PrimeWorks.PlugIn.IPlugInReporting"))
							Singleton.Instance.ReportPlugIns.Add(plug);
						if (ReflectionUtilities.DoesObjectSupportInterface(plug.Instance, "PrimeWorks.PlugIn.IPlugInFileFormat"))
							Singleton.Instance.ImportExportPlugIns.Add(plug);
					}

					// Add host menu items of IPlugBI plugs to main menu
					SetupPlugInResources();

					// Initialize IPlugBI plugs
					Singleton.Instance.Plugs.InitAll();
				}

			}
			catch (System.Exception e)
			{
				Singleton.Instance.Host.Execute(new PlugCmd(null, "Host", "ShowError", e));
			}

			if (m_frmSplash != null)
			{
				m_frmSplash.FadeOut();
			}
		}

		private void	alPlugIns_OnLoad(string strPlug)
		{
			if (m_frmSplash != null)
			{
				m_frmSplash.Message(strPlug);
			}
		}

		#region Dispose
		/// <summary>
		/// Only components registered with the designer container are released here. Forms created
		/// later, such as m_frmMessages, are not in it.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region WindowsFormDesigner generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTop));
			this.m_toolStripContainer = new System.Windows.Forms.ToolStripContainer();
			this.mnuTop = new System.Windows.Forms.MainMenu(this.components);
			this.mnuFile = new System.Windows.Forms.MenuItem();
			this.mniPrint = new System.Windows.Forms.MenuItem();
			this.mniPrintPreview = new System.Windows.Forms.MenuItem();
			this.mnuPageSetup = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.m_mniView = new System.Windows.Forms.MenuItem();
			this.m_mniViewDatabase = new System.Windows.Forms.MenuItem();
			this.m_mniViewMessages = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnuFileProperties = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mnuFileExit = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mniPlugInfo = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.mniAbout = new System.Windows.Forms.MenuItem();
			this.mniManual = new System.Windows.Forms.MenuItem();
			this.staMain = new System.Windows.Forms.StatusBar();
			this.sbpDefault = new System.Windows.Forms.StatusBarPanel();
			this.splBrowse = new System.Windows.Forms.Splitter();
			this.panBrowse = new System.Windows.Forms.Panel();
			this.m_pnlDB = new System.Windows.Forms.Panel();
			this.btnCloseDB = new PrimeWorks.CommonLib.ValmebexBtn();
			this.PWHeadDatabase = new PrimeWorks.CommonLib.PrimeWorksHeader();
			this.m_toolStripContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sbpDefault)).BeginInit();
			this.panBrowse.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.btnCloseDB)).BeginInit();
			this.SuspendLayout();
			// 
			// m_toolStripContainer
			// 
			this.m_toolStripContainer.AccessibleRole = System.Windows.Forms.AccessibleRole.MenuBar;
			this.m_toolStripContainer.BottomToolStripPanelVisible = false;
			// 
			// m_toolStripContainer.ContentPanel
			// 
			this.m_toolStripContainer.ContentPanel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.m_toolStripContainer.ContentPanel, "m_toolStripContainer.ContentPanel");
			resources.ApplyResources(this.m_toolStripContainer, "m_toolStripContainer");
			this.m_toolStripContainer.LeftToolStripPanelVisible = false;
			this.m_toolStripContainer.Name = "m_toolStripContainer";
			this.m_toolStripContainer.RightToolStripPanelVisible = false;
			// 
			// mnuTop
			// 
			this.mnuTop.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFile,
            this.mnuHelp});
			// 
			// mnuFile
			// 
			this.mnuFile.Index = 0;
			this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mniPrint,
            this.mniPrintPreview,
            this.mnuPageSetup,
            this.menuItem4,
            this.m_mniView,
            this.menuItem1,
            this.mnuFileProperties,
            this.menuItem2,
            this.mnuFileExit});
			resources.ApplyResources(this.mnuFile, "mnuFile");
			// 
			// mniPrint
			// 
			resources.ApplyResources(this.mniPrint, "mniPrint");
			this.mniPrint.Index = 0;
			this.mniPrint.Click += new System.EventHandler(this.mniPrint_Click);
			// 
			// mniPrintPreview
			// 
			resources.ApplyResources(this.mniPrintPreview, "mniPrintPreview");
			this.mniPrintPreview.Index = 1;
			this.mniPrintPreview.Click += new System.EventHandler(this.mniPrintPreview_Click);
			// 
			// mnuPageSetup
			// 
			resources.ApplyResources(this.mnuPageSetup, "mnuPageSetup");
			this.mnuPageSetup.Index = 2;
			this.mnuPageSetup.Click += new System.EventHandler(this.mnuPageSetup_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 3;
			resources.ApplyResources(this.menuItem4, "menuItem4");
			// 
			// m_mniView
			// 
			this.m_mniView.Index = 4;
			this.m_mniView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_mniViewDatabase,
            this.m_mniViewMessages});
			resources.ApplyResources(this.m_mniView, "m_mniView");
			// 
			// m_mniViewDatabase
			// 
			this.m_mniViewDatabase.Index = 0;
			resources.ApplyResources(this.m_mniViewDatabase, "m_mniViewDatabase");
			this.m_mniViewDatabase.Click += new System.EventHandler(this.m_mniViewDatabase_Click);
			// 
			// m_mniViewMessages
			// 
			this.m_mniViewMessages.Index = 1;
			resources.ApplyResources(this.m_mniViewMessages, "m_mniViewMessages");
			this.m_mniViewMessages.Click += new System.EventHandler(this.m_mniViewMessages_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 5;
			resources.ApplyResources(this.menuItem1, "menuItem1");
			// 
			// mnuFileProperties
			// 
			this.mnuFileProperties.Index = 6;
			resources.ApplyResources(this.mnuFileProperties, "mnuFileProperties");
			this.mnuFileProperties.Click += new System.EventHandler(this.mnuFileProperties_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 7;
			resources.ApplyResources(this.menuItem2, "menuItem2");
			// 
			// mnuFileExit
			// 
			this.mnuFileExit.Index = 8;
			resources.ApplyResources(this.mnuFileExit, "mnuFileExit");
			this.mnuFileExit.Click += new System.EventHandler(this.mnuFileExit_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.Index = 1;
			this.mnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mniPlugInfo,
            this.menuItem5,
            this.mniAbout,
            this.mniManual});
			resources.ApplyResources(this.mnuHelp, "mnuHelp");
			// 
			// mniPlugInfo
			// 
			this.mniPlugInfo.Index = 0;
			resources.ApplyResources(this.mniPlugInfo, "mniPlugInfo");
			this.mniPlugInfo.Click += new System.EventHandler(this.mniPlugInfo_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 1;
			resources.ApplyResources(this.menuItem5, "menuItem5");
			// 
			// mniAbout
			// 
			this.mniAbout.Index = 2;
			resources.ApplyResources(this.mniAbout, "mniAbout");
			this.mniAbout.Click += new System.EventHandler(this.mniHelpAboutClick);
			// 
			// mniManual
			// 
			this.mniManual.Index = 3;
			resources.ApplyResources(this.mniManual, "mniManual");
			this.mniManual.Click += new System.EventHandler(this.mniManual_Click);
			// 
			// staMain
			// 
			resources.ApplyResources(this.staMain, "staMain");
			this.staMain.Name = "staMain";
			this.staMain.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.sbpDefault});
			this.staMain.ShowPanels = true;
			this.staMain.SizingGrip = false;
			// 
			// sbpDefault
			// 
			this.sbpDefault.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			resources.ApplyResources(this.sbpDefault, "sbpDefault");
			// 
			// splBrowse
			// 
			this.splBrowse.BackColor = System.Drawing.SystemColors.Control;
			this.splBrowse.Cursor = System.Windows.Forms.Cursors.VSplit;
			resources.ApplyResources(this.splBrowse, "splBrowse");
			this.splBrowse.Name = "splBrowse";
			this.splBrowse.TabStop = false;
			// 
			// panBrowse
			// 
			this.panBrowse.BackColor = System.Drawing.SystemColors.Window;
			this.panBrowse.Controls.Add(this.m_pnlDB);
			this.panBrowse.Controls.Add(this.btnCloseDB);
			this.panBrowse.Controls.Add(this.PWHeadDatabase);
			resources.ApplyResources(this.panBrowse, "panBrowse");
			this.panBrowse.Name = "panBrowse";
			this.panBrowse.Resize += new System.EventHandler(this.panBrowse_Resize);
			// 
			// m_pnlDB
			// 
			resources.ApplyResources(this.m_pnlDB, "m_pnlDB");
			this.m_pnlDB.Name = "m_pnlDB";
			// 
			// btnCloseDB
			// 
			resources.ApplyResources(this.btnCloseDB, "btnCloseDB");
			this.btnCloseDB.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnCloseDB.MouseDownImage")));
			this.btnCloseDB.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("btnCloseDB.MouseOverImage")));
			this.btnCloseDB.MouseUpImage = ((System.Drawing.Image)(resources.GetObject("btnCloseDB.MouseUpImage")));
			this.btnCloseDB.Name = "btnCloseDB";
			this.btnCloseDB.TabStop = false;
			this.btnCloseDB.Click += new System.EventHandler(this.btnCloseDB_Click);
			// 
			// PWHeadDatabase
			// 
			this.PWHeadDatabase.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.PWHeadDatabase, "PWHeadDatabase");
			this.PWHeadDatabase.LabelText = "Database";
			this.PWHeadDatabase.Name = "PWHeadDatabase";
			this.PWHeadDatabase.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// frmTop
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackgroundImage = global::PrimeWorks.Language.worldlog_2;
			this.Controls.Add(this.splBrowse);
			this.Controls.Add(this.panBrowse);
			this.Controls.Add(this.staMain);
			this.Controls.Add(this.m_toolStripContainer);
			this.DoubleBuffered = true;
			this.IsMdiContainer = true;
			this.Menu = this.mnuTop;
			this.Name = "frmTop";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closed += new System.EventHandler(this.frmTop_Closed);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmTop_FormClosed);
			this.Load += new System.EventHandler(this.frmTop_Load);
			this.MdiChildActivate += new System.EventHandler(this.frmTop_MdiChildActivate);
			this.m_toolStripContainer.ResumeLayout(false);
			this.m_toolStripContainer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sbpDefault)).EndInit();
			this.panBrowse.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.btnCloseDB)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region appearance
		/// <summary>
		/// Keeps the check mark and the messages window in step. delShowMessagesFrm creates or
		/// closes the window and records its visibility in m_MsgSettings.
		/// </summary>
		public void	SetMessagesMenuItem(bool a_blnChecked)
		{
			m_mniViewMessages.Checked	= a_blnChecked;
			delShowMessagesFrm(a_blnChecked);
		}
		/// <summary>
		/// The splitter is hidden with the panel so no empty splitter bar is left when the database
		/// panel is closed.
		/// </summary>
		public void	SetDatabaseMenuItem(bool a_blnChecked)
		{
			m_mniViewDatabase.Checked		= a_blnChecked;
			splBrowse.Visible	= a_blnChecked;
			panBrowse.Visible	= a_blnChecked;
		}

		/// <summary>
		/// Items with the same Title are grouped under one top-level menu, matched by exact text. A
		/// new top-level menu is inserted before the last one. With File and Help, a "Tools" item
		/// goes to index 1, between them. mmnuMain is left pointing at the menu that received the
		/// item.
		/// </summary>
		public void	AddHostMenuItem(PWMenuItem aobjItem)
		{
			// Check if main menu item already exists
			MenuItem objMainItem = null;
			foreach (MenuItem curItem in mnuTop.MenuItems)
			{
				if (curItem.Text == aobjItem.Title)
				{
					objMainItem = curItem;
					break;
				}
			}

			// If not existing create it
			if (objMainItem == null)
			{
				objMainItem = new MenuItem(aobjItem.Title);
				mnuTop.MenuItems.Add(mnuTop.MenuItems.Count - 1, objMainItem);
			}

			// Add submenu
			if (objMainItem != null)
				objMainItem.MenuItems.Add(aobjItem);

			// Assign it to the menu item to be changed if necessary
			mmnuMain = objMainItem;
		}
		#endregion

		#region General functions
		/// <summary>
		/// Plug-ins are terminated before the error logger closes, so errors raised while they shut
		/// down can still be logged.
		/// </summary>
		private static void Shutdown()
		{
			Singleton.Instance.Plugs.TermAll();
			
			ErrorLogger.Close();
		}

		#endregion

		#region Message Handling
		/// <summary>
		/// Appends one tab-separated line (date, type, text) to today's log file. Calls from other
		/// threads are queued to the UI thread with BeginInvoke and return right away. Today's date
		/// picks the file, so a message written just after midnight goes into the new day's file.
		/// </summary>
		public void SaveMessage(PWMessage a_MessageToSave)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new SaveMessageDelegate(SaveMessage), new object[] { a_MessageToSave });
				return;
			}

			lock (m_LogMessages)
			{
                // The name uses the current culture's full month name, for example "05 March
                // 2024.log". LoadMessages builds names the same way, so both must keep this
                // format.
                string strFileName = Path.Combine(m_MessageLogDirectory, DateTime.Today.ToString("dd MMMM yyyy") + ".log");

                // The shared reader/writer lock keeps LoadMessages from reading the file while a
                // line is being appended.
                ApplicationLog.LogFileLock.AcquireWriterLock(10000);
                try
                {
                    using (StreamWriter sw = new StreamWriter(strFileName, true))
                    {
                        string strLogMessage = String.Format("{0}\t{1}\t{2}", a_MessageToSave.Date.ToString(), a_MessageToSave.Type.ToString(), a_MessageToSave.Message);
                        sw.WriteLine(strLogMessage);
                    }
                }
                finally
                {
                    ApplicationLog.LogFileLock.ReleaseWriterLock();
                }
            }
		}

		/// <summary>
		/// Keeps log files for today and the previous four days and deletes the rest. It then loads
		/// at most the last 100 lines of today's file into m_LogMessages. frmTop_Load calls it
		/// before LoadSettings, so the list is filled before a messages window restored from
		/// settings is created with it.
		/// </summary>
		public void LoadMessages()
		{
			string[] strLogFiles = new string[5];

			for (int i = 0; i < 5; i++)
				strLogFiles[i] = Path.Combine(m_MessageLogDirectory, DateTime.Today.AddDays(i * -1).ToString("dd MMMM yyyy") + ".log");

			// Delete any old files
			DirectoryInfo directory = new DirectoryInfo(m_MessageLogDirectory);

            if (!Directory.Exists(m_MessageLogDirectory))
            {
                Directory.CreateDirectory(m_MessageLogDirectory);
            }
			// Any file in the directory whose name is not one of the five names is deleted,
			// whatever its origin. The directory is created first so GetFiles does not
			// throw on a first run.
			foreach (FileInfo logFile in directory.GetFiles())
			{
				bool keepFile = false;
				foreach (string keepFiles in strLogFiles)
				{
					if (logFile.Name == Path.GetFileName(keepFiles))
					{
						keepFile = true;
					}
				}
				if (!keepFile)
				{
					logFile.Delete();
				}
			}

			// Load today's events
			List<PWMessage> logMessages = new List<PWMessage>();

			// If today's file does not exist yet, m_LogMessages keeps its current contents.
			if (File.Exists(strLogFiles[0]))
			{
                ApplicationLog.LogFileLock.AcquireReaderLock(10000);
				List<String> fileLines = new List<string>();
                try
                {
                    using (StreamReader sr = new StreamReader(strLogFiles[0]))
                    {
                        while (sr.EndOfStream == false)
                        {
                            fileLines.Add(sr.ReadLine());
                        }
                    }
                }
                finally
                {
                    ApplicationLog.LogFileLock.ReleaseReaderLock();
                }

				// Cap the number of file lines to the last 100
				if (fileLines.Count > 100)
				{
					fileLines.RemoveRange(0, fileLines.Count - 100);
				}

				foreach (string fileLine in fileLines)
				{
					string[] logEntry = fileLine.Split(new string[] { "\t" }, StringSplitOptions.None);

					DateTime logDate = DateTime.MinValue;
					// Lines whose first field does not parse as a date in the LanguageConversion
					// format are skipped silently. Every other failure in a line, such as a
					// missing field or an unknown type name, is shown in a message box for that
					// line.
					if (DateTime.TryParse(logEntry[0], new LanguageConversion().DateTimeFormat, System.Globalization.DateTimeStyles.None, out logDate))
					{
						try
						{
							PWMessage message = new PWMessage(logDate, logEntry[2], (MessageType.MessageEnum)Enum.Parse(typeof(MessageType.MessageEnum), logEntry[1]));
							logMessages.Add(message);
						}
						catch (Exception exc)
						{
							MessageBox.Show(exc.Message);
						}
					}
				}

				// Replaces the list object itself. A messages window created earlier keeps the
				// list it was given.
				m_LogMessages = logMessages;
			}
		}
		#endregion

		#region control events
		private void mniHelpAboutClick(object sender, System.EventArgs e)
		{
			frmAbout		objfrmAbout = new frmAbout();
			objfrmAbout.ShowDialog();
		}

		private void mnuFileExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Any failure while building or showing the properties dialog is rethrown as a
		/// PlugListException, so it leaves this click handler.
		/// </summary>
		private void mnuFileProperties_Click(object sender, System.EventArgs e)
		{
			try
			{
				PropertiesForm propertiesForm = new PropertiesForm(Singleton.Instance.Host);

				GetPropertyPages(propertiesForm);
				
				propertiesForm.ShowDialog();
			}
			catch (System.Exception	exc)
			{
				throw new PlugListException(resourceManager.GetString("srError"), exc);
			}

		}

		/// <summary>
		/// Pages are keyed by the type of their control, so if two plug-ins supply pages with the
		/// same control type, the one seen last wins. The database page is always added first. The
		/// indexer throws KeyNotFoundException when no plug-in supplied a DatabasePropertiesControl
		/// page.
		/// </summary>
		private void GetPropertyPages(PropertiesForm propertiesFrm)
		{
			Dictionary<Type, PWTabPage> dictPages = new Dictionary<Type, PWTabPage>();
			foreach (PlugItem plug in Singleton.Instance.Plugs)
			{
				IPlugBI pl = plug.Instance as IPlugBI;
				if (pl.PropertyPages != null)
				{
					foreach (PWTabPage page in pl.PropertyPages)
					{
						dictPages[page.PropertyPageControl.GetType()] = page;
					}
				}
			}

			// Add the datbase property page first
			propertiesFrm.AddTabPage(dictPages[typeof(DatabasePropertiesControl)]);
			// Removing the database page keeps it from being added a second time in the loop
			// below.
			dictPages.Remove(typeof(DatabasePropertiesControl));

			// Add the rest
			foreach (PWTabPage page in dictPages.Values)
			{
				propertiesFrm.AddTabPage(page);
			}

		}

		private void mnuPlug_Click(object sender, System.EventArgs e)
		{
		}

		private void mnuToolbar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
		}
		private void mniPlugInfo_Click(object sender, System.EventArgs e)
		{
			frmPlugInfo l_Info = new frmPlugInfo();
			l_Info.MdiParent = this;
			l_Info.Show();
		}
		/// <summary>
		/// Works only when the active MDI child prints. Any exception is shown in a message box and
		/// not rethrown.
		/// </summary>
		private void mnuPageSetup_Click(object sender, System.EventArgs e)
		{
			try
			{
				IPlugInFormPrinting objPlugInPrinting = ActivePlugInForm as IPlugInFormPrinting;
				if (objPlugInPrinting != null && IsPlugInFormPrinting(objPlugInPrinting as Form))
				{
					if (objPlugInPrinting.EnableFilePrintPreview || objPlugInPrinting.EnableFilePrint)
					{
						PageSetupDialog pageSetupDialog = new PageSetupDialog();

						// initialize page settings
						System.Drawing.Printing.PageSettings pageSettings = objPlugInPrinting.PrinterSettings;

						if (pageSettings != null)
						{
							pageSetupDialog.PageSettings = pageSettings;

							// The original margins are saved so they can be put back if the dialog
							// is cancelled, undoing the conversion below.
							int top = pageSetupDialog.PageSettings.Margins.Top;
							int bottom = pageSetupDialog.PageSettings.Margins.Bottom;
							int left = pageSetupDialog.PageSettings.Margins.Left;
							int right = pageSetupDialog.PageSettings.Margins.Right;

							// only convert to centimetres if the region is metric
							if(RegionInfo.CurrentRegion.IsMetric)
							{
								// Scales each margin by 2.54 in metric regions. A 100 margin
								// becomes 254, and 0.5 becomes 1 after truncation.
								pageSetupDialog.PageSettings.Margins.Top = (int)(pageSetupDialog.PageSettings.Margins.Top*2.54);
								pageSetupDialog.PageSettings.Margins.Bottom = (int)(pageSetupDialog.PageSettings.Margins.Bottom*2.54);
								pageSetupDialog.PageSettings.Margins.Left = (int)(pageSetupDialog.PageSettings.Margins.Left*2.54);
								pageSetupDialog.PageSettings.Margins.Right = (int)(pageSetupDialog.PageSettings.Margins.Right*2.54);
							}

							// On OK, the dialog's page settings, as the user left them, are handed
							// back to the plug-in form.
							if(pageSetupDialog.ShowDialog() == DialogResult.OK)
							{
								// assign page settings
								objPlugInPrinting.PrinterSettings = pageSetupDialog.PageSettings;
							}
							else
							{
								// reset the margins to before we did any conversions
								pageSetupDialog.PageSettings.Margins.Top = top;
								pageSetupDialog.PageSettings.Margins.Bottom = bottom;
								pageSetupDialog.PageSettings.Margins.Left = left;
								pageSetupDialog.PageSettings.Margins.Right = right;
							}
						}
						else
						{
							MessageBox.Show(resourceManager.GetString("srPlugPrintSupport"));
						}
					}
				}
			}
			catch (System.Exception	exc)
			{
				System.Windows.Forms.MessageBox.Show(exc.Message, "PrimeWorks", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		#endregion

		#region Error Handling
		#endregion

		private void panBrowse_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		
		}

		/// <summary>
		/// Skipped in design mode so the designer does not write settings or terminate plug-ins.
		/// </summary>
		private void frmTop_Closed(object sender, System.EventArgs e)
		{
			if (!DesignMode)
			{
				this.SaveSettings();
				Shutdown();
			}
		}

		/// <summary>
		/// Menu checks are synced to the designer state first. LoadMessages runs before
		/// LoadSettings, because LoadSettings may open the messages window and may log warnings.
		/// </summary>
		private void frmTop_Load(object sender, System.EventArgs e)
		{
			if (!DesignMode)
			{
				m_mniViewDatabase.Checked = panBrowse.Visible;
				m_mniViewMessages.Checked = false;
				splBrowse.Visible = panBrowse.Visible;
				this.LoadMessages();
				this.LoadSettings();
			}
		}

		/// <summary>
		/// Controls that do not implement IBrowseCtrl are ignored without an error.
		/// </summary>
		public void AddBrowseControl(Control ctrl)
		{
			if (ctrl as IBrowseCtrl != null)
			{
				m_pnlDB.Controls.Add(ctrl);
			}
		}

		/// <summary>
		/// Writes a two-item ArrayList (window layout, messages settings) to AppSettings.dat in the
		/// roaming user folder. FileMode.Create truncates the file first. Any serialization error
		/// is swallowed, so a failed save can leave a truncated file, which LoadSettings then
		/// reports as a warning.
		/// </summary>
		private void SaveSettings()
		{
			Stream writerFile = new FileStream(Path.Combine(ConfigFile.RoamingUserApplicationData,"AppSettings.dat"), FileMode.Create);
			try
			{
				ArrayList settings = new ArrayList();
				settings.Add(Settings);
				settings.Add(m_MsgSettings);
				IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				formatter.Serialize(writerFile, settings);
			}
			catch
			{
			}
			finally
			{
				writerFile.Close();
			}
		}

		private void LoadSettings()
		{
			string strSettingsFile = Path.Combine(ConfigFile.RoamingUserApplicationData,"AppSettings.dat");
			if (!File.Exists(strSettingsFile))
			{
				return;
			}
			// Entries are matched by type, not position. The first AppSettings and the first
			// MessagesCtrlSettings in the list are used, and anything else is ignored.
			Stream readerFile = new FileStream(strSettingsFile, FileMode.Open);
			try
			{
				MessagesCtrlSettings msgSettings	= null;
				AppSettings			 setSettings	= null;

				IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				// The binder limits which types the file may create; see SettingsBinder.
				formatter.Binder = new SettingsBinder();
				ArrayList AppSettingsList;
				try
				{
					AppSettingsList = (ArrayList)formatter.Deserialize(readerFile);
					foreach (object o in AppSettingsList)
					{
						if (setSettings == null)
						{
							setSettings = o as AppSettings;
						}
						if (msgSettings == null)
						{
							msgSettings = o as MessagesCtrlSettings;
						}
					}
				}
				catch
				{
					// If reading fails, including a type the binder rejects, a warning is logged
					// and the current layout stays.
					this.WarningMessage(resourceManager.GetString("srAppSettingsUpdated"));
				}

				if (setSettings != null)
				{
					// The menu check is synced after the setter, because the setter is what
					// changes panBrowse.Visible.
					Settings = setSettings;
					m_mniViewDatabase.Checked = panBrowse.Visible;
				}

				if (msgSettings != null)
				{
					m_MsgSettings = msgSettings;
					// If the messages window was visible when settings were saved, this opens it
					// again.
					this.SetMessagesMenuItem(msgSettings.Visible);
				}
			}
			catch (System.Runtime.Serialization.SerializationException exc)
			{
				this.ErrorMessage (true, "Load Settings Error: " + exc.Message);
			}
			finally
			{
				readerFile.Close();
			}
		}

		// Only lets the settings file create the types it is expected to hold
		private sealed class SettingsBinder : SerializationBinder
		{
			/// <summary>
			/// The type is resolved from its name without throwing. Any unresolved or disallowed
			/// type raises SerializationException, which stops the whole read.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName, false);
				if (type == null || !IsAllowed(type))
				{
					throw new SerializationException("Unexpected type in settings file: " + typeName);
				}
				return type;
			}

			/// <summary>
			/// Arrays and List&lt;T&gt; are accepted only if their element type is allowed. For
			/// example, int[] and List&lt;AppSettings&gt; pass, while a Dictionary or a List of an
			/// unlisted class does not.
			/// </summary>
			private static bool IsAllowed(Type type)
			{
				if (type == typeof(ArrayList) || type == typeof(AppSettings) || type == typeof(MessagesCtrlSettings) ||
					type == typeof(object) || type == typeof(string) || type == typeof(DateTime) ||
					type.IsPrimitive || type.IsEnum)
				{
					return true;
				}
				if (type.IsArray)
				{
					return IsAllowed(type.GetElementType());
				}
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				{
					return IsAllowed(type.GetGenericArguments()[0]);
				}
				return false;
			}
		}

		#region InterFace IPlugBI
		/// <summary>
		/// Toolbars are placed on row 1 of the top panel, to the right of the existing ones. With
		/// visible bars 100 and 150 pixels wide, the offset is 103 + 153 = 256. "tlbrBrowse" counts
		/// even when hidden. The foreach cast throws if the panel holds a strip that is not a
		/// PWToolBar.
		/// </summary>
		private void AddToolBar(PWToolBar objToolBar, bool bPermanent)
		{
			int	iWidth = 0;

			objToolBar.GripStyle = ToolStripGripStyle.Hidden;

			// An unnamed toolbar gets a fixed name. UpdatePlugInFormResources removes toolbars by
			// name, and this name is not on its keep list.
			if (objToolBar.Name == "")
			{
				objToolBar.Name = "Plugin Toolbar";
			}

			foreach (PWToolBar curObjToolBar in m_toolStripContainer.TopToolStripPanel.Controls)
			{
				if ((curObjToolBar.Visible == true) || curObjToolBar.Name == "tlbrBrowse")
				{
					iWidth += curObjToolBar.Width + 3;
				}
			}

			m_toolStripContainer.TopToolStripPanel.Join(objToolBar, iWidth, 1);

			if (bPermanent)
				m_iPermanentToolBarsCount++;
		}

		/// <summary>
		/// Permanent panels are inserted at the end of the permanent block. Per-form panels always
		/// go in at index 1, so forms A then B give [default, B, A, permanent...]. Only a panel
		/// that is not already in a status bar is accepted; otherwise an exception with a localized
		/// message is thrown.
		/// </summary>
		public void AddStatusBarPanel(PWStatusBarPanel objPWStatusBarPanel, bool bPermanent)
		{
			int		iPosition;

			if (bPermanent)
				iPosition = m_iPermanentStatusBarPanelsCount;
			else
				iPosition = PLUGIN_STATUS_BAR_PANEL_INDEX;

			if (objPWStatusBarPanel.Parent == null)
			{
				staMain.Panels.Insert(iPosition, objPWStatusBarPanel);
				// Mono's Panels.Insert and RemoveAt leave the Spring panel's width as it was; setting a
				// width lays the panels out again, as .NET does by itself.
				sbpDefault.Width = sbpDefault.Width;
				// The panel's draw handler is hooked to the whole status bar.
				// UpdatePlugInFormResources unhooks it when the panel is removed.
				if (objPWStatusBarPanel.OnStatusBarDrawItemEventHandler != null)
					staMain.DrawItem += objPWStatusBarPanel.OnStatusBarDrawItemEventHandler;
			}
			else
				throw new Exception(resourceManager.GetString("srStatusBarPanelsmustbenewlycreated"));

			if (bPermanent)
				m_iPermanentStatusBarPanelsCount++;
		}
		#endregion

		#region PlugIn Resources and Information
		/// <summary>
		/// The counts are reset to the current totals before plug-in resources are added. Each call
		/// therefore treats everything already present as permanent, and the panels and toolbars
		/// added here raise those counts further. Any failure is rethrown as a PlugListException.
		/// </summary>
		public void SetupPlugInResources()
		{
			try
			{
				m_iPermanentStatusBarPanelsCount	= staMain.Panels.Count;
				m_iPermanentToolBarsCount			= m_toolStripContainer.TopToolStripPanel.Controls.Count;
				foreach (object objPlug in Singleton.Instance.Plugs)
				{
					IPlugBI		objIPlugBI = ((PlugItem) objPlug).Instance as IPlugBI;
					if (objIPlugBI != null)
					{
						if (objIPlugBI.MenuItems != null)
						{
							foreach (PWMenuItem objItem in objIPlugBI.MenuItems)
							{
								AddHostMenuItem(objItem);
							}
						}
						if (objIPlugBI.StatusBarPanels != null)
						{
							foreach (PWStatusBarPanel objPWStatusBarPanel in objIPlugBI.StatusBarPanels)
							{
								AddStatusBarPanel(objPWStatusBarPanel, true);
							}
						}
						if (objIPlugBI.ToolBars != null)
						{
							foreach (PWToolBar objToolBar in objIPlugBI.ToolBars)
							{
								AddToolBar(objToolBar, true);
							}
						}
					}
				}
			}
			catch (System.Exception	exc)
			{
				throw new PlugListException(resourceManager.GetString("srError"), exc);
			}
		}

		/// <summary>
		/// Called whenever the active MDI child changes, and with null when none is a plug-in form.
		/// It removes the previous form's panels and toolbars, adds those of objPlugInForm, and
		/// enables and relabels the print menu items for it.
		/// </summary>
		public void UpdatePlugInFormResources(IPlugInForm objPlugInForm)
		{
			// Host resources

			// Remove PlugIn StatusBarPanels
			while (staMain.Panels.Count > m_iPermanentStatusBarPanelsCount)
			{
				// Per-form panels always occupy index 1 onward, so repeatedly removing index 1
				// until only the permanent count remains strips exactly those panels, and their
				// draw handlers, which AddStatusBarPanel adds again on the next activation.
				staMain.DrawItem -= ((PWStatusBarPanel) staMain.Panels[PLUGIN_STATUS_BAR_PANEL_INDEX]).OnStatusBarDrawItemEventHandler;
				staMain.Panels.RemoveAt(PLUGIN_STATUS_BAR_PANEL_INDEX);
			}
			sbpDefault.Width = sbpDefault.Width; // Lays the panels out again under Mono, as in AddStatusBarPanel.

			// Remove ToolBars from form
			foreach (Form form in this.MdiChildren)
			{
				// The toolbars are copied first because removing controls while enumerating the
				// panel's Controls collection would break the enumeration.
				List<Control> toolStripsTemp = new List<Control>();

				// This removal pass runs once for each open MDI child, so it runs only while at
				// least one child is open. Later passes find nothing left to remove.
				m_toolStripContainer.TopToolStripPanel.SuspendLayout();

				foreach (ToolStrip toolStrip in m_toolStripContainer.TopToolStripPanel.Controls)
				{
					toolStripsTemp.Add(toolStrip);
				}

				foreach (ToolStrip toolStrip in toolStripsTemp)
				{
					// Toolbars with these names stay whichever form is active. Every other toolbar
					// is removed, permanent plug-in toolbars included.
					if (toolStrip.Name != "tlbrBrowse" &&
						toolStrip.Name != "InternetSMSBar" &&
						toolStrip.Name != "FtpDownloadBar" &&
						toolStrip.Name != "XiLog+Bar" && 
						toolStrip.Name != "PrimeWebDownloadBar")
					{
						m_toolStripContainer.TopToolStripPanel.Controls.Remove(toolStrip);
					}
				}

				m_toolStripContainer.TopToolStripPanel.ResumeLayout();
			}

			// Update PlugIn Resources
			String strPlugResourceType = "";
			if (objPlugInForm != null)
			{
				//Update StatusBarPanels
				if (objPlugInForm.StatusBarPanels != null)
				{
					foreach (PWStatusBarPanel objPWStatusBarPanel in objPlugInForm.StatusBarPanels)
					{
						AddStatusBarPanel(objPWStatusBarPanel, false);
					}
				}

				//Update Toolbars
                if (objPlugInForm.ToolBars != null) 
				{
                    foreach (PWToolBar toolbar in objPlugInForm.ToolBars) 
					{
                        AddToolBar(toolbar, false);
                    }
                }
			}

			// Update Print Item
			mniPrint.Enabled = (objPlugInForm != null) && IsPlugInFormPrinting(objPlugInForm as Form) && (objPlugInForm as IPlugInFormPrinting).EnableFilePrint;
			if (mniPrint.Enabled)
			{
                // Key/label pairs: even indices hold the text searched for in the plug-in name,
                // odd ones the label to show. If both keys match, the later pair, "Report", wins.
                String[] strReports = { "Graph", resourceManager.GetString("srGraph"), "Report", resourceManager.GetString("srReport") };
				for (int i = 0; i+1 < strReports.Length; i += 2)
				{
					if (objPlugInForm.SourcePlugIn.Name.LastIndexOf(strReports[i]) != -1)
					{
						strPlugResourceType = " " + strReports[i + 1];
					}
				}
                mniPrint.Text = resourceManager.GetString("srPrint") + strPlugResourceType + "...";
			}
			else
			{
                mniPrint.Text = resourceManager.GetString("srPrint") + "...";
            }

			// Update Print Preview Item
			mniPrintPreview.Enabled = (objPlugInForm != null) && IsPlugInFormPrinting(objPlugInForm as Form) && (objPlugInForm as IPlugInFormPrinting).EnableFilePrintPreview;

            // Update Page Setup Item
            mnuPageSetup.Enabled = mniPrint.Enabled || mniPrintPreview.Enabled;
			if (mnuPageSetup.Enabled)
			{
				// Without a Graph or Report label, the plug-in's name is used, minus a trailing "
				// FORMAT" (7 characters, any case). "CSV Format" gives "CSV Page Setup" if
				// srPageSetup is "Page Setup". This also covers a form that allows preview but not
				// print.
				if (strPlugResourceType.Length == 0)
				{
					strPlugResourceType = objPlugInForm.SourcePlugIn.Name;
					if (strPlugResourceType.ToUpper().EndsWith(" FORMAT"))
					{
						strPlugResourceType = strPlugResourceType.Substring(0, strPlugResourceType.Length - 7);
					}
				}
				mnuPageSetup.Text = strPlugResourceType.Trim() + " " + resourceManager.GetString("srPageSetup");
			}
			else
			{
				mnuPageSetup.Text = resourceManager.GetString("srPageSetup");
			}
        }

		/// <summary>
		/// Null when no MDI child is active or the active child does not implement IPlugInForm.
		/// </summary>
		public IPlugInForm	ActivePlugInForm
		{
			get
			{
				IPlugInForm objIPlugInForm = null;
				if ((ActiveMdiChild != null) && IsPlugInForm(ActiveMdiChild))
				{
					objIPlugInForm = ActiveMdiChild as IPlugInForm;
				}
				return objIPlugInForm;
			}
		}

		public bool IsPlugInForm(Form objForm)
		{
			return ReflectionUtilities.DoesObjectSupportInterface(objForm, "PrimeWorks.PlugIn.IPlugInForm");
		}
		public bool IsPlugInFormPrinting(Form objForm)
		{
			return ReflectionUtilities.DoesObjectSupportInterface(objForm, "PrimeWorks.PlugIn.IPlugInFormPrinting");
		}

		/// <summary>
		/// Also hooked to each child's Activated event and to MDI client removals in the
		/// constructor, so resources are updated on those paths too.
		/// </summary>
		private void frmTop_MdiChildActivate(object sender, System.EventArgs e)
		{
			IPlugInForm	objPlugInForm = ActivePlugInForm;
			UpdatePlugInFormResources(objPlugInForm);
		}

		/// <summary>
		/// Matches on the form's full type name and returns the first entry found, or null if none
		/// matches.
		/// </summary>
		public PlugInFormPosition	FindPlugInFormPosition(Form objForm)
		{
			String		strName = objForm.GetType().ToString();
			PlugInFormPosition	objReturnValue = null;
			foreach (PlugInFormPosition curPlugInFormPosition in PlugInFormPositions)
			{
				if (curPlugInFormPosition.Name == strName)
				{
					objReturnValue = curPlugInFormPosition;
					break;
				}
			}
			return objReturnValue;
		}
		#endregion

		/// <summary>
		/// Does nothing unless the active child prints and currently allows printing. The menu
		/// state can lag behind the form's own flags.
		/// </summary>
		private void mniPrint_Click(object sender, System.EventArgs e)
		{
			IPlugInFormPrinting objPlugInPrinting = ActivePlugInForm as IPlugInFormPrinting;
			if (objPlugInPrinting != null && IsPlugInFormPrinting(objPlugInPrinting as Form) && objPlugInPrinting.EnableFilePrint)
			{
				objPlugInPrinting.Print();
			}
		}

		private void mniPrintPreview_Click(object sender, System.EventArgs e)
		{
			IPlugInFormPrinting objPlugInPrinting = ActivePlugInForm as IPlugInFormPrinting;
			if (objPlugInPrinting != null && IsPlugInFormPrinting(objPlugInPrinting as Form) && objPlugInPrinting.EnableFilePrintPreview)
			{
				objPlugInPrinting.PrintPreview();
			}
		}

		private void mniManual_Click(object sender, System.EventArgs e)
		{
			// The manual's path comes from the resources, relative to the program folder.
			string strFullPath = Path.Combine(Application.StartupPath, resourceManager.GetString("strManualPath"));

			if (File.Exists(strFullPath))
			{
				// Only a return value of 31 (SE_ERR_NOASSOC, no program for the file type) is
				// reported as a missing reader. Other failure codes show nothing.
				int nError = 31;

				if (ShellExecuteA(GetDesktopWindow(), "Open", strFullPath, "", "", 1) == nError)		// SW_NORMAL
				{
					MessageBox.Show(resourceManager.GetString("srNoPDFReader"), resourceManager.GetString("srNotInstalled"));
				}
			}
			else
			{
				MessageBox.Show(strFullPath + " " + resourceManager.GetString("strDontExist"));
			}
		}


		#region SHOW MESSAGES
		public void Message(string strMessage)
		{
			AddLogMessage(strMessage, MessageType.MessageEnum.Message);
		}

		public void InternetMessage(string strMessage)
		{
			AddLogMessage(strMessage, MessageType.MessageEnum.InternetMessage);
		}
		
		/// <summary>
		/// Each message is kept in the shared list, written to today's log file, and shown at once
		/// if the messages window is open.
		/// </summary>
		private void AddLogMessage(string strMessage, MessageType.MessageEnum a_Type)
		{
			PWMessage message = new PWMessage(strMessage, a_Type);
			m_LogMessages.Add(message);
			this.SaveMessage(message);
			if (m_frmMessages != null)
			{
				m_frmMessages.AddMessage(message);
			}
		}

		delegate void	ShowMessagesFrm(bool bShow);
		/// <summary>
		/// Invoke runs the change on the UI thread and blocks the caller until it is done.
		/// </summary>
		public void ShowMessages(bool bShow)
		{
			ShowMessagesFrm showMessagesFrm = new ShowMessagesFrm(delShowMessagesFrm);
			this.Invoke(showMessagesFrm, new object [] {bShow});
		}
		/// <summary>
		/// The window is created lazily with the shared message list. Hiding it closes and releases
		/// it rather than hiding it, so the next show builds a new one. The Visible flag is stored
		/// either way, so SaveSettings keeps it.
		/// </summary>
		private void delShowMessagesFrm(bool bShow)
		{
			m_MsgSettings.Visible = bShow;

			if (bShow)
			{
				if (m_frmMessages == null)
				{
					m_frmMessages = new frmMessages(m_LogMessages);
					m_frmMessages.Closing += new CancelEventHandler(m_frmMessages_Closing);
					m_frmMessages.MdiParent = this;
				}
				m_frmMessages.Visible = bShow;
				m_frmMessages.setColumnWidth(m_MsgSettings);
			}
			else
			{
				if (m_frmMessages != null)
				{
					m_frmMessages.Close();
					m_frmMessages = null;
				}
			}
		}

		/// <summary>
		/// The error window gets the text only on request, but the message is always logged.
		/// </summary>
		public void ErrorMessage(bool showErrorWindow, string strMessage)
		{
			if (showErrorWindow)
			{
				frmError.AddMsg(strMessage);
			}
			AddLogMessage(strMessage, MessageType.MessageEnum.Error);
		}

		public void WarningMessage(string strMessage)
		{
			AddLogMessage(strMessage, MessageType.MessageEnum.Warning);
		}

		public void	DebugMessage(string strMessage)
		{
		}
		/// <summary>
		/// Flips the check mark together with the window's state.
		/// </summary>
		private void m_mniViewMessages_Click(object sender, System.EventArgs e)
		{
			if (m_mniViewMessages.Checked)
			{
				delShowMessagesFrm(false);
				m_mniViewMessages.Checked = false;
			}
			else
			{
				delShowMessagesFrm(true);
				m_mniViewMessages.Checked = true;
			}
		}

		#endregion

		private void m_mniViewDatabase_Click(object sender, System.EventArgs e)
		{
			m_mniViewDatabase.Checked = !m_mniViewDatabase.Checked;
			panBrowse.Visible = m_mniViewDatabase.Checked;
			splBrowse.Visible = m_mniViewDatabase.Checked;
		}

		private void btnCloseDB_Click(object sender, System.EventArgs e)
		{
			this.SetDatabaseMenuItem(false);
		}

		/// <summary>
		/// Column widths are copied into m_MsgSettings before the window is dropped, so
		/// SaveSettings stores them.
		/// </summary>
		private void m_frmMessages_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			m_frmMessages.getColumnWidth(m_MsgSettings);

			m_frmMessages = null;
			// During application close, Visible stays true so the window is restored on the next
			// start.
			if (!m_AppClosing)
			{
				m_mniViewMessages.Checked = false;
				m_MsgSettings.Visible = false;
			}
		}

		/// <summary>
		/// Map children are told about the resize because changing the browse panel's width changes
		/// the MDI client area.
		/// </summary>
		private void panBrowse_Resize(object sender, System.EventArgs e)
		{
			foreach (Form child in this.MdiChildren)
			{
				MapForm map = child as MapForm;
				if (map != null)
				{
					map.OnResise();
				}
			}
		}

		private void frmTop_FormClosed(object sender, FormClosedEventArgs e)
		{
            // Closing this form ends the application's message loop, even if other top-level
            // windows are still open.
            Application.Exit();
		}
	}
}
