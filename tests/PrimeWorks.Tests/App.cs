/*
 * Starts the program once for the whole test run. The static constructor points the configuration
 * folder at a temporary one and copies the database plug-in into the Plugins folder. It then
 * starts a background STA thread with a message loop and initializes and shows the main window
 * there. Tests reach that thread through Run, which marshals a delegate and rethrows its failure,
 * or through RunClosingDialogs, which also dismisses modal windows by timer and collects their
 * texts. Reflection helpers read private members, and TestPlug and TestForm are fakes whose fields
 * tests set and inspect.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PrimeWorks.CommonData;
using PrimeWorks.PlugIn;
using PWMain;
using Valmebex.Utilities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program once, as Program.Main and the splash's timer do, on one UI thread with a
/// message loop; the tests run their UI work there.
/// </summary>
static class App
{
	/// <summary>
	/// Control created on the UI thread. Its Invoke is how every other thread runs code there, so
	/// it must exist before Run is first called.
	/// </summary>
	static Control s_Invoker;
	/// <summary>
	/// The process id keeps test runs that overlap from sharing a configuration folder.
	/// </summary>
	public static readonly string ConfigHome = Path.Combine(Path.GetTempPath(), "pw-tests-" + Process.GetCurrentProcess().Id);
	/// <summary>PlugList.Load reads the Plugins folder beside the running executable.</summary>
	public static readonly string PlugInDir = Path.Combine(Application.StartupPath, "Plugins");

	static App()
	{
		// On Unix, .NET takes the ApplicationData folder from XDG_CONFIG_HOME, so this must come
		// before any lookup of that folder for the program's files to land under ConfigHome.
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigHome);
		Directory.CreateDirectory(PlugInDir);
		// Overwrite is true, so a copy left over from an earlier run does not make the copy fail.
		File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins", "DataBase.dll"), Path.Combine(PlugInDir, "DataBase.dll"), true);
		AppDomain.CurrentDomain.DomainUnload += delegate
		{
			// The message loop is ended on its own thread before the folders it may still use are
			// deleted.
			s_Invoker.Invoke((MethodInvoker)Application.ExitThread);
			Directory.Delete(PlugInDir, true);
			Directory.Delete(ConfigHome, true);
		};
		// The UI thread must not touch App's statics while this constructor runs.
		ManualResetEvent ready = new ManualResetEvent(false);
		Control invoker = null;
		// The control is made on the new thread so it belongs to it. CreateControl forces its
		// handle, which Invoke needs, before ready is signalled and Application.Run starts
		// pumping.
		Thread ui = new Thread(delegate () { invoker = new Control(); invoker.CreateControl(); ready.Set(); Application.Run(); });
		// A background thread does not keep the test process alive once the tests end.
		ui.IsBackground = true;
		// Windows Forms needs a single-threaded apartment.
		ui.SetApartmentState(ApartmentState.STA);
		ui.Start();
		ready.WaitOne();
		// Assigned here, after ready, so the UI thread never writes App's statics while this
		// constructor runs.
		s_Invoker = invoker;
		// The error log is opened first, because ErrorLogger drops lines while it is closed and
		// Init's errors would be lost.
		Run(delegate { ErrorLogger.Open(); Singleton.Instance.FormTop.Init(); Singleton.Instance.FormTop.Show(); });
	}

	public static frmTop Top { get { return Singleton.Instance.FormTop; } }
	public static IHostBI Host { get { return Singleton.Instance.Host; } }
	public static IPlugBI Database { get { return Singleton.Instance.Database; } }

	/// <summary>Runs the action on the UI thread and rethrows what it threw.</summary>
	public static void Run(Action a)
	{
		Exception err = null;
		// Invoke waits for the delegate. Catching inside hands the exception back to this thread,
		// and TargetInvocationException keeps it as InnerException.
		s_Invoker.Invoke((MethodInvoker)delegate { try { a(); } catch (Exception e) { err = e; } });
		if (err != null)
			throw new TargetInvocationException(err);
	}

	/// <summary>Runs the action, closing each modal window it opens; returns their texts.</summary>
	public static List<string> RunClosingDialogs(Action a)
	{
		List<string> texts = new List<string>();
		Run(delegate
		{
			// A Windows Forms timer ticks on this UI thread, so it only fires while a() pumps
			// messages, as a modal dialog's own loop does.
			System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
			closer.Interval = 300;
			closer.Tick += delegate
			{
				// OpenForms is copied first, because closing a form changes it during enumeration.
				foreach (Form form in new List<Form>(ListForms()))
				{
					if (form.Modal)
					{
						texts.Add(form.Text);
						// Every private string field's value is gathered as well, which picks up
						// texts a dialog holds but does not put in Text. A null field adds a null
						// entry.
						foreach (FieldInfo field in form.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
							if (field.FieldType == typeof(string))
								texts.Add((string)field.GetValue(form));
						if (form is frmErrorView)
						{
							texts.Add(((frmErrorView)form).txtErr.Text);
							foreach (ListViewItem row in ((frmErrorView)form).lstErr.Items)
								texts.Add(string.Join("\t", row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(cell => cell.Text)));
						}
						form.Close();
					}
				}
			};
			closer.Start();
			// Stopping in finally ends the ticks even when a() throws.
			try { a(); } finally { closer.Stop(); }
		});
		return texts;
	}

	static IEnumerable<Form> ListForms()
	{
		// Turns the non-generic OpenForms into IEnumerable<Form> so it can be copied into a List.
		foreach (Form form in Application.OpenForms)
			yield return form;
	}

	/// <summary>Takes a plug-in of the tests' own out of the host's list again.</summary>
	public static void Unregister(IPlugBI plug)
	{
		for (int i = 0; i < Singleton.Instance.Plugs.Count; i++)
			if (Singleton.Instance.Plugs.Item(i).Instance == plug)
				Singleton.Instance.Plugs.Remove(i);
	}

	/// <summary>Today's message log file.</summary>
	public static string TodaysLog()
	{
		// The name is today's date in the "dd MMMM yyyy" pattern of the current culture plus
		// ".log", in the folder held by the main window's private field.
		return Path.Combine(Get<string>(Top, "m_MessageLogDirectory"), DateTime.Today.ToString("dd MMMM yyyy") + ".log");
	}

	/// <summary>The messages the main window holds.</summary>
	public static List<PWMessage> LogMessages()
	{
		return Get<List<PWMessage>>(Top, "m_LogMessages");
	}

	public static object Call(object obj, string method, params object[] args)
	{
		// Matches by name alone, so the name must not be overloaded, or GetMethod throws
		// AmbiguousMatchException.
		return obj.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).Invoke(obj, args);
	}

	public static T Get<T>(object obj, string field)
	{
		// Only fields declared on the runtime type itself are found; private fields of a base
		// class are not.
		return (T)obj.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(obj);
	}
}

/// <summary>A plug-in of the tests' own.</summary>
class TestPlug : IPlugBI, IPlugInFileFormat
{
	public bool Export;
	public string ID = "Test";
	public string Title = "Test";
	/// <summary>
	/// Support returns true for "$Database" only while this is set.
	/// </summary>
	public bool IsDatabase;
	public bool Throws;
	/// <summary>
	/// Command names in the order Exec received them, already lower-cased by PlugCmd.
	/// </summary>
	public List<string> Received = new List<string>();
	public TestForm Form;
	public PWTabPage[] Pages;
	/// <summary>
	/// Counts ApplyProperties calls: PropertiesForm calls it once per tab, so a plug-in with two
	/// pages has 2 after one OK.
	/// </summary>
	public int Applied;

	public bool ExportSupport { get { return Export; } }
	public string PlugID { get { return ID; } }
	public string Name { get { return Title; } }
	public string Version { get { return "1"; } }
	public bool Support(string strAction) { return IsDatabase && strAction == "$Database"; }
	public IHostBI Host { get; set; }
	public void Init() { }
	public void Term() { }
	/// <summary>
	/// The same form comes back for any index and data, and null until a test sets Form.
	/// </summary>
	public IPlugInForm CreateForm(int iPlugInFormIndex, object objData) { return Form; }
	public PWStatusBarPanel[] StatusBarPanels { get { return null; } }
	public PWToolBar[] ToolBars { get { return null; } }
	public PWMenuItem[] MenuItems { get { return null; } }
	public PWTabPage[] PropertyPages { get { return Pages; } }
	public PWContextMenuItem[] ContextMenuItems(string a_strLoggerName, PWObject objPWObject) { return null; }
	public void ApplyProperties(object sender, PlugInPropertiesEventArgs e) { Applied++; }

	public bool Exec(PlugCmd a_objPlugCommand)
	{
		// The throw comes before recording, so a failing call leaves Received unchanged.
		if (Throws)
			throw new InvalidOperationException("failing plug-in");
		Received.Add(a_objPlugCommand.Cmd);
		return true;
	}
}

/// <summary>A plug-in form of the tests' own.</summary>
class TestForm : Form, IPlugInForm, IPlugInFormPrinting
{
	public TestPlug Plug;
	public bool CloseAfter;
	/// <summary>
	/// Starts true, so the File menu's print entry stays available unless a test clears it.
	/// </summary>
	public bool PrintEnabled = true;
	public System.Drawing.Printing.PageSettings Settings;

	public IPlugBI SourcePlugIn { get { return Plug; } }
	public bool CloseAfterCreate { get { return CloseAfter; } }
	public PWStatusBarPanel[] StatusBarPanels { get { return null; } }
	public PWToolBar[] ToolBars { get { return null; } }
	public bool EnableFilePrint { get { return PrintEnabled; } }
	public bool EnableFilePrintPreview { get { return true; } }
	public void Print() { }
	public void PrintPreview() { }
	public System.Drawing.Printing.PageSettings PrinterSettings { get { return Settings; } set { Settings = value; } }
}
