/*
 * Checks the rules the jobs rest on. These are command routing by ID, interface and empty target;
 * the one-database rule of InitAll; CreateInstance matching; the report and import/export lists;
 * form flags; print labels; the message and error logs; settings checks; and which files the
 * loader accepts. Tests that change shared state undo it in finally blocks, whether that state is
 * a registered plug-in, a Singleton list, the database or a file in the plug-in folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using PrimeWorks.PlugIn;
using PWMain;
using Valmebex.Utilities;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
	[Fact]
	public void Routing_PlugIdInAnyCase_EmptyTargetToAll_AndFaultsAsPlugHostExceptions()
	{
		TestPlug plug = new TestPlug();
		// The ID is given in mixed case, so the upper-case target below shows IDs match regardless
		// of case.
		plug.ID = "Probe";
		App.Host.Register(plug);
		try
		{
			App.Host.Execute(new PlugCmd(null, "PROBE", "Ping", null));
			App.Host.Execute(new PlugCmd(null, "$Database", "Ping", null));
			ArrayList all;
			// An empty target reaches every plug-in; the single result shows only the test plug-in
			// answered Ping2.
			App.Host.ExecuteReturn(new PlugCmd(null, "", "Ping2", null), out all);
			// The $Database call does not reach the test plug-in, which is not marked as a
			// database, so two names are recorded, lower-cased.
			Assert.Equal(new[] { "ping", "ping2" }, plug.Received);
			Assert.Same(plug, ((PlugCmd)Assert.Single(all)).DestPlug);
			// A missing method, a missing target and an exception thrown by the plug-in all
			// surface as PlugHostException.
			Assert.Throws<PlugHostException>(() => App.Host.Execute(new PlugCmd(null, "Probe", null, null)));
			Assert.Throws<PlugHostException>(() => App.Host.Execute(new PlugCmd(null, null, "Ping", null)));
			plug.Throws = true;
			Assert.Throws<PlugHostException>(() => App.Host.Execute(new PlugCmd(null, "Probe", "Ping", null)));
		}
		finally
		{
			App.Unregister(plug);
		}
	}

	[Fact]
	public void InitAll_NeedsExactlyOneDatabasePlugIn()
	{
		// InitAll may change the singleton's database, so the real one is saved and restored
		// whatever the outcome.
		IPlugBI database = Singleton.Instance.Database;
		try
		{
			PlugList none = new PlugList();
			none.Add(new PlugItem { Instance = new TestPlug() });
			// With no database plug-in the message is direct; with two it is the inner exception's
			// message.
			Assert.Equal("No database plugin found", Assert.Throws<PlugListException>(() => none.InitAll()).Message);
			PlugList two = new PlugList();
			two.Add(new PlugItem { Instance = new TestPlug { IsDatabase = true } });
			two.Add(new PlugItem { Instance = new TestPlug { IsDatabase = true } });
			Assert.StartsWith("Multiple databases", Assert.Throws<PlugListException>(() => two.InitAll()).InnerException.Message);
		}
		finally
		{
			Singleton.Instance.Database = database;
		}
	}

	[Fact]
	public void CreateInstance_WithoutPrefixMatchesTheNameEnd_AndGivesNullForNoMatch()
	{
		ArrayList result = null;
		// Without a prefix the name is matched against the end of a type name, so BrowseCtrl finds
		// RecordsBrowseCtrl.
		App.Run(delegate { App.Host.ExecuteReturn(new PlugCmd(null, "Host", "createinstance", "BrowseCtrl"), out result); });
		Assert.Equal("RecordsBrowseCtrl", ((PlugCmd)Assert.Single(result)).ArgOut.GetType().Name);
		App.Host.ExecuteReturn(new PlugCmd(null, "Host", "createinstance", "NoSuchService"), out result);
		// An unmatched name still gives one result, with a null ArgOut and no exception.
		Assert.Null(((PlugCmd)Assert.Single(result)).ArgOut);
	}

	[Fact]
	public void ReportAndImportExportLists_GiveTheirPlugIns_ExportersOnly()
	{
		TestPlug report = new TestPlug();
		TestPlug exporter = new TestPlug { Export = true };
		Singleton.Instance.ReportPlugIns.Add(new PlugItem { Instance = report });
		Singleton.Instance.ImportExportPlugIns.Add(new PlugItem { Instance = exporter });
		// This importer has no Export set and must be left out of the list.
		Singleton.Instance.ImportExportPlugIns.Add(new PlugItem { Instance = new TestPlug() });
		try
		{
			ArrayList result;
			App.Host.ExecuteReturn(new PlugCmd(null, "Host", "GetReportPlugins", null), out result);
			Assert.Equal(new object[] { report }, ((ArrayList)((PlugCmd)Assert.Single(result)).ArgOut).ToArray());
			App.Host.ExecuteReturn(new PlugCmd(null, "Host", "GetImportExportPlugins", null), out result);
			Assert.Equal(new object[] { exporter }, ((ArrayList)((PlugCmd)Assert.Single(result)).ArgOut).ToArray());
		}
		finally
		{
			// Clears the shared lists, which the assertions assume held only the items added here.
			Singleton.Instance.ReportPlugIns.Clear();
			Singleton.Instance.ImportExportPlugIns.Clear();
		}
	}

	[Fact]
	public void CreatePlugInForm_HideKeepsItHidden_AndCloseAfterCreateClosesIt()
	{
		TestPlug plug = new TestPlug();
		App.Run(delegate
		{
			plug.Form = new TestForm { Plug = plug };
			// HIDE keeps the form invisible while it is still made an MDI child and registered
			// under its index.
			Form hidden = (Form)App.Host.CreatePlugInForm(plug, 1, null, PlugInFormFlags.HIDE);
			Assert.False(hidden.Visible);
			Assert.Same(App.Top, hidden.MdiParent);
			Assert.Same(hidden, App.Host.GetPlugInForm(plug, 1));
			// A form that closes itself during creation leaves nothing registered for index 2.
			plug.Form = new TestForm { Plug = plug, CloseAfter = true };
			App.Host.CreatePlugInForm(plug, 2, null, PlugInFormFlags.NONE);
			Assert.True(plug.Form.IsDisposed);
			Assert.Null(App.Host.GetPlugInForm(plug, 2));
			hidden.Dispose();
		});
	}

	[Fact]
	public void PrintMenuLabels_FollowThePlugInName()
	{
		App.Run(delegate
		{
			MenuItem print = App.Get<MenuItem>(App.Top, "mniPrint");
			MenuItem setup = App.Get<MenuItem>(App.Top, "mnuPageSetup");
			// Both print labels are derived from the plug-in title, as each title and expected
			// text below shows; a null form restores the plain Page Setup and disables it.
			App.Top.UpdatePlugInFormResources(new TestForm { Plug = new TestPlug { Title = "Sales Graph" } });
			Assert.Equal("Print Graph...", print.Text);
			Assert.Equal("Graph Page Setup", setup.Text);
			// The form can disable print while page setup still takes a title-based label.
			App.Top.UpdatePlugInFormResources(new TestForm { Plug = new TestPlug { Title = "CSV Format" }, PrintEnabled = false });
			Assert.False(print.Enabled);
			Assert.Equal("CSV Page Setup", setup.Text);
			App.Top.UpdatePlugInFormResources(null);
			Assert.False(setup.Enabled);
			Assert.Equal("Page Setup", setup.Text);
		});
	}

	[Fact]
	public void PageSetup_WithoutPageSettingsSaysThePlugInGivesNone()
	{
		TestPlug plug = new TestPlug();
		App.Run(delegate
		{
			plug.Form = new TestForm { Plug = plug };
			App.Host.CreatePlugInForm(plug, 3, null, PlugInFormFlags.NONE);
		});
		// The test form gives no page settings, so page setup shows the srPlugPrintSupport
		// message.
		List<string> shown = App.RunClosingDialogs(delegate { App.Call(App.Top, "mnuPageSetup_Click", null, EventArgs.Empty); });
		// Closed so the form does not stay active for later tests.
		App.Run(plug.Form.Close);
		Assert.Contains(frmTop.resourceManager.GetString("srPlugPrintSupport"), shown);
	}

	[Fact]
	public void MessageLog_RoundTripsTodaysLines_AndDeletesFilesPastFiveDays()
	{
		string dir = Path.GetDirectoryName(App.TodaysLog());
		// Log names use the day, month name and year; a file five days old must be deleted while
		// one four days old stays.
		string old = Path.Combine(dir, DateTime.Today.AddDays(-5).ToString("dd MMMM yyyy") + ".log");
		string recent = Path.Combine(dir, DateTime.Today.AddDays(-4).ToString("dd MMMM yyyy") + ".log");
		File.AppendAllText(old, "");
		File.AppendAllText(recent, "");
		string text = "round trip " + Guid.NewGuid();
		App.Run(delegate
		{
			// Saving then loading must return the same text and Warning type as the last logged
			// message.
			App.Top.SaveMessage(new PWMessage(text, MessageType.MessageEnum.Warning));
			App.Top.LoadMessages();
		});
		Assert.False(File.Exists(old));
		Assert.True(File.Exists(recent));
		PWMessage back = App.LogMessages().Last();
		Assert.Equal(text, back.Message);
		Assert.Equal(MessageType.MessageEnum.Warning, back.Type);
	}

	[Fact]
	public void LoadSettings_RefusesAForeignSettingsFile()
	{
		using (FileStream file = File.Create(Path.Combine(ConfigFile.RoamingUserApplicationData, "AppSettings.dat")))
		{
			// A file of the expected serialized shape but foreign content, an ArrayList holding an
			// empty Hashtable, must be refused with the srAppSettingsUpdated warning.
			new BinaryFormatter().Serialize(file, new ArrayList { new Hashtable() });
		}
		App.Run(delegate { App.Call(App.Top, "LoadSettings"); });
		PWMessage warning = App.LogMessages().Last();
		Assert.Equal(frmTop.resourceManager.GetString("srAppSettingsUpdated"), warning.Message);
		Assert.Equal(MessageType.MessageEnum.Warning, warning.Type);
	}

	[Fact]
	public void Load_SkipsFilesThatAreNoAssembliesAndTheLibraryNames()
	{
		string native = Path.Combine(App.PlugInDir, "native.dll");
		string library = Path.Combine(App.PlugInDir, "CommonLib.dll");
		// A non-assembly file and an assembly under a library name sit beside DataBase.dll; only
		// DataBase.dll may reach OnLoad.
		File.WriteAllText(native, "not an assembly");
		File.Copy(Path.Combine(App.PlugInDir, "DataBase.dll"), library, true);
		List<string> loaded = new List<string>();
		try
		{
			App.Run(delegate
			{
				PlugList list = new PlugList();
				list.OnLoad += loaded.Add;
				list.Load();
			});
		}
		finally
		{
			// Both files are deleted even on failure, so later loads see only the real plug-ins.
			File.Delete(native);
			File.Delete(library);
		}
		Assert.Equal(new[] { "DataBase.dll" }, loaded);
	}

	[Fact]
	public void ShowError_ShowsTheChainAndWritesItToTheErrorLog()
	{
		string outer = "outer " + Guid.NewGuid();
		Exception error = new InvalidOperationException(outer, new ArgumentException("inner cause"));
		List<string> shown = App.RunClosingDialogs(delegate { App.Host.Execute(new PlugCmd(null, "Host", "ShowError", error)); });
		// One shown text holds the whole chain with the stack trace, the inner message on its own
		// line.
		string text = shown.Single(t => t != null && t.StartsWith(outer) && t.Contains("Stack Trace"));
		Assert.Contains("\r\ninner cause", text);
		// Another shown text is tab-separated and starts with the outer message; its fourth field
		// holds the exception type.
		string[] row = shown.Single(t => t != null && t.StartsWith(outer + "\t")).Split('\t');
		Assert.Equal(typeof(InvalidOperationException).ToString(), row[3]);
		// Opened with ReadWrite sharing so the log can be read while the program may still hold it
		// open.
		using (StreamReader log = new StreamReader(new FileStream(Path.Combine(ConfigFile.RoamingUserApplicationData, "Error.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
		{
			string lines = log.ReadToEnd();
			// Each message of the chain is written followed by a semicolon and a space.
			Assert.Contains(outer + "; ", lines);
			Assert.Contains("inner cause; ", lines);
		}
	}
}
