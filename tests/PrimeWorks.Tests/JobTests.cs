/*
 * Exercises the running program end to end, one user-facing job per test. Most tests pass a
 * delegate to App.Run and inspect the main form, its menus, the plug-in host and the database
 * plug-in, reaching private members through App.Get and App.Call. All tests share one host, main
 * form and database plug-in. Tests that register a TestPlug therefore remove it in a finally
 * block, and tests that hide the database panel show it again before leaving. Checks on the log
 * file or the records are made after App.Run returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrimeWorks.CommonLib;
using PrimeWorks.DataBaseLibrary;
using PrimeWorks.PlugIn;
using PWMain;
using Xunit;

/// <summary>One test a job of the program, through the program as it starts.</summary>
public class JobTests
{
	/// <summary>
	/// Reads the database plug-in's Records property by reflection and casts it to
	/// List&lt;string&gt;; it throws if the property is missing or has another type.
	/// </summary>
	static List<string> Records()
	{
		return (List<string>)App.Database.GetType().GetProperty("Records").GetValue(App.Database, null);
	}

	[Fact]
	public void Job01_StartShowsTheSplashThenTheMenusWithPlugInMenusBeforeHelp()
	{
		App.Run(delegate
		{
			// The plug-in's Data menu must sit between File and Help, checked by menu text.
			Assert.Equal(new[] { "&File", "&Data", "&Help" }, App.Top.Menu.MenuItems.Cast<MenuItem>().Select(m => m.Text));
			frmSplash splash = new frmSplash();
			Assert.Equal("Copyright © " + DateTime.Now.Year, App.Get<string>(splash, "m_Copyright"));
			Assert.Equal("Version: 1.0.0.0", App.Get<string>(splash, "m_Version"));
			splash.Dispose();
		});
	}

	[Fact]
	public void Job02_PlugInsAreLoadedFromThePluginsFolderAndSorted()
	{
		PlugItem[] plugs = Singleton.Instance.Plugs.Cast<PlugItem>().ToArray();
		// Expects the host followed by the database plug-in; plugs[1] is then taken to be that
		// plug-in when its file path is checked.
		Assert.Equal(new[] { "PlugHost", "DataBasePlugIn" }, plugs.Select(p => p.ToString()));
		Assert.Equal(Path.Combine(App.PlugInDir, "DataBase.dll"), plugs[1].Assem.Filename);
		// The database plug-in must hold the very host instance the tests use.
		Assert.Same(App.Host, App.Database.Host);
	}

	[Fact]
	public void Job03_PlugInMenuItemsAndPermanentPanelsAreAdded()
	{
		App.Run(delegate
		{
			Assert.Equal("&Records...", App.Top.Menu.MenuItems[1].MenuItems[0].Text);
			StatusBar bar = App.Top.Controls.OfType<StatusBar>().Single();
			// Contains uses default equality, so the panel object the plug-in exposes must itself
			// be in the status bar.
			Assert.Contains(App.Database.StatusBarPanels[0], bar.Panels.Cast<StatusBarPanel>());
		});
	}

	[Fact]
	public void Job04_TheDatabasePlugInIsFoundAndPostInitAllReachesIt()
	{
		Assert.Equal("DataBase", App.Database.PlugID);
		// The log line that proves post-initialisation ran includes the config folder, so only
		// that part is matched.
		Assert.Contains("records in " + App.ConfigHome, File.ReadAllText(App.TodaysLog()));
	}

	[Fact]
	public void Job05_AnInterfaceTargetReachesThePlugInsSupportingIt()
	{
		ArrayList result = null;
		// A target starting with $ names an interface; the single result shows the database
		// plug-in was the one addressed.
		App.Run(delegate { Assert.True(App.Host.ExecuteReturn(new PlugCmd(null, "$Database", "PostInitAll", null), out result)); });
		Assert.Same(App.Database, ((PlugCmd)Assert.Single(result)).DestPlug);
	}

	[Fact]
	public void Job06_CreateInstanceTakesTheNameAfterThePrefix()
	{
		ArrayList result = null;
		// The argument carries a prefix before the type name; the assertions show the name after
		// it decides the type and that a new instance is made, not the loaded one returned.
		App.Run(delegate { App.Host.ExecuteReturn(new PlugCmd(null, "Host", "CreateInstance", "PrimeWorks'/'DataBasePlugIn"), out result); });
		object created = ((PlugCmd)Assert.Single(result)).ArgOut;
		Assert.Equal("DataBasePlugIn", created.GetType().Name);
		Assert.NotSame(App.Database, created);
	}

	[Fact]
	public void Job07_APlugInFormOpensAsMdiChildAndKeepsItsPlace()
	{
		App.Run(delegate
		{
			// Clicking the plug-in's first menu item opens its form under index 0, which
			// GetPlugInForm then finds.
			App.Database.MenuItems[0].PerformClick();
			Form form = (Form)App.Host.GetPlugInForm(App.Database, 0);
			Assert.Same(App.Top, form.MdiParent);
			// Creating again while the form is open returns the same form.
			Assert.Same(form, App.Host.CreatePlugInForm(App.Database, 0, null, PlugInFormFlags.NONE));
			// The moved location must come back after close and reopen, so closing records it and
			// creation reapplies it.
			form.Location = new Point(40, 30);
			form.Close();
			Assert.Null(App.Host.GetPlugInForm(App.Database, 0));
			Form again = (Form)App.Host.CreatePlugInForm(App.Database, 0, null, PlugInFormFlags.NONE);
			Assert.NotSame(form, again);
			Assert.Equal(new Point(40, 30), again.Location);
			again.Close();
		});
	}

	[Fact]
	public void Job08_PrintFollowsTheActivePrintingFormAndReportsItsPages()
	{
		App.Run(delegate
		{
			Form form = (Form)App.Host.CreatePlugInForm(App.Database, 0, null, PlugInFormFlags.NONE);
			MenuItem print = App.Get<MenuItem>(App.Top, "mniPrint");
			Assert.True(print.Enabled);
			Assert.Equal("Print...", print.Text);
			Assert.Equal("Database Page Setup", App.Get<MenuItem>(App.Top, "mnuPageSetup").Text);
			print.PerformClick();
			form.Close();
			// Once the only printing form is closed, print is disabled and the toolbar with Add
			// record is gone.
			Assert.False(print.Enabled);
			Assert.DoesNotContain(App.Top.m_toolStripContainer.TopToolStripPanel.Controls.OfType<ToolStrip>(), t => t.Items.Cast<ToolStripItem>().Any(i => i.Text == "Add record"));
		});
		// Printing is confirmed through the logged message after App.Run returns.
		Assert.Contains(App.LogMessages(), m => m.Message.StartsWith("Printed 1 page(s)"));
	}

	[Fact]
	public void Job09_MessagesAreLoggedAndShownFromAnyThread()
	{
		// A unique text lets the log and list lookups find this run's message among earlier ones.
		string text = "job 9 " + Guid.NewGuid();
		App.Run(delegate { App.Host.Message(text); App.Host.ErrorMessage(text + " error"); });
		Assert.Contains(text, File.ReadAllText(App.TodaysLog()));
		App.Host.ShowMessages(true);
		App.Run(delegate
		{
			ListView list = App.Get<Form>(App.Top, "m_frmMessages").Controls.OfType<ListView>().Single();
			// The third column of the messages list holds the message text.
			Assert.Contains(list.Items.Cast<ListViewItem>(), i => i.SubItems[2].Text == text);
			Assert.Contains(text + " error", App.Get<Valmebex.Utilities.ListMsgBox>(App.Top, "frmError").lstMsg.Items.Cast<string>());
		});
		App.Host.ShowMessages(false);
	}

	[Fact]
	public void Job10_TheDatabasePanelIsHiddenAndShownAgain()
	{
		App.Run(delegate
		{
			Panel panel = App.Top.GetBrowserPanel();
			MenuItem view = App.Get<MenuItem>(App.Top, "m_mniViewDatabase");
			// The view item toggles the panel, so two clicks leave it visible.
			view.PerformClick();
			Assert.False(panel.Visible);
			view.PerformClick();
			Assert.True(panel.Visible);
			App.Call(App.Top, "btnCloseDB_Click", null, EventArgs.Empty);
			// The close button hides the panel and unchecks the item; the last call shows the
			// panel again for the tests that follow.
			Assert.False(panel.Visible || view.Checked);
			App.Top.SetDatabaseMenuItem(true);
		});
	}

	[Fact]
	public void Job11_PropertiesShowTheDatabasePageFirstAndOkAppliesIt()
	{
		// A second data file whose two lines must become the records once OK is applied.
		string file = Path.Combine(App.ConfigHome, "other records.txt");
		File.WriteAllLines(file, new[] { "one", "two" });
		TestPlug plug = new TestPlug();
		plug.Pages = new[] { new PWTabPage(plug, "Test", new UserControl()) };
		// The registered test plug-in adds one more page, giving two tabs with the database page
		// first.
		App.Host.Register(plug);
		try
		{
			App.Run(delegate
			{
				PropertiesForm dialog = new PropertiesForm(App.Host);
				App.Call(App.Top, "GetPropertyPages", dialog);
				TabControl tabs = dialog.Controls.OfType<TabControl>().Single();
				Assert.Equal(2, tabs.TabPages.Count);
				((DatabasePropertiesControl)((PWTabPage)tabs.TabPages[0]).PropertyPageControl).DataFilePath = file;
				App.Call(dialog, "btnOK_Click", null, EventArgs.Empty);
			});
		}
		finally
		{
			// Removed even when an assertion fails, so other tests see only the loaded plug-ins.
			App.Unregister(plug);
		}
		Assert.Equal(new[] { "one", "two" }, Records());
		// OK applied the test page once and switched the database page to the new file.
		Assert.Equal(1, plug.Applied);
	}

	[Fact]
	public void Job12_PlugInInfoListsEachLoadedPlugIn()
	{
		App.Run(delegate
		{
			ListView list = new frmPlugInfo().lstPlugIns;
			Assert.Equal(new[] { "Host switchboard", "Database" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
			// The fifth column holds the plug-in ID.
			Assert.Equal("DataBase", list.Items[1].SubItems[4].Text);
		});
	}

	[Fact]
	public void Job13_AboutShowsVersionAndContacts()
	{
		App.Run(delegate
		{
			frmAbout about = new frmAbout();
			Assert.Equal("Version:1.0.0.0", App.Get<Label>(about, "lblVersion").Text);
			Assert.Equal("Phone: +00 000 000 000", App.Get<Label>(about, "lblPhone").Text);
			Assert.Equal("E-mail: info@example.com", App.Get<LinkLabel>(about, "linkEmail").Text);
			about.Dispose();
		});
	}

	[Fact]
	public void Job14_AMissingManualIsNamed()
	{
		// The returned list holds the dialog texts shown during the call; the missing manual must
		// be named by its full path next to the program.
		List<string> shown = App.RunClosingDialogs(delegate { App.Call(App.Top, "mniManual_Click", null, EventArgs.Empty); });
		Assert.Contains(Path.Combine(Application.StartupPath, "Manual.pdf") + " does not exist.", shown);
	}

	[Fact]
	public void Job15_SettingsAreRestoredAndSaveDatabaseWritesTheRecords()
	{
		App.Run(delegate
		{
			// Hides the panel, saves, then shows it, so LoadSettings must bring back the saved
			// hidden state.
			App.Top.SetDatabaseMenuItem(false);
			App.Call(App.Top, "SaveSettings");
			App.Top.SetDatabaseMenuItem(true);
			App.Call(App.Top, "LoadSettings");
			Assert.False(App.Top.GetBrowserPanel().Visible);
			App.Top.SetDatabaseMenuItem(true);
			App.Database.GetType().GetMethod("AddRecord").Invoke(App.Database, new object[] { "saved" });
		});
		// The command is given in lower case; it must write the added record to the file named by
		// m_strDataFile.
		Assert.True(App.Host.Execute(new PlugCmd(null, "DataBase", "savedatabase", null)));
		Assert.Contains("saved", File.ReadAllLines(App.Get<string>(App.Database, "m_strDataFile")));
	}

	[Fact]
	public void Job16_TheHostsCallsForPlugIns()
	{
		TestPlug plug = new TestPlug();
		Assert.True(App.Host.Register(plug));
		try
		{
			// A second Register of the same instance is refused.
			Assert.False(App.Host.Register(plug));
		}
		finally
		{
			App.Unregister(plug);
		}
		HostAppInfo info = App.Host.GetAppInfo();
		Assert.Same(App.Top, info.MainForm);
		Assert.Same(App.Database, info.Database);
		Assert.Same(App.Top, App.Host.MainForm);
		Assert.Empty(App.Host.GetPlugInContextMenuItems("logger", null));
		Assert.NotNull(App.Host.GetSynchronizationContext());
	}
}
