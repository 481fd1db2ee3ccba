using System.Windows.Forms;
using PrimeWorks.CommonData;

namespace PrimeWorks.PlugIn
{
	/// <summary>
	/// The contract every plug-in, and the host itself, offers.
	/// </summary>
	public interface IPlugBI
	{
		string PlugID { get; }
		string Name { get; }
		string Version { get; }
		/// <summary>True when the plug-in supports the named "$Interface".</summary>
		bool Support(string strAction);
		IHostBI Host { get; set; }
		void Init();
		void Term();
		IPlugInForm CreateForm(int iPlugInFormIndex, object objData);
		PWStatusBarPanel[] StatusBarPanels { get; }
		PWToolBar[] ToolBars { get; }
		PWMenuItem[] MenuItems { get; }
		PWTabPage[] PropertyPages { get; }
		PWContextMenuItem[] ContextMenuItems(string a_strLoggerName, PWObject objPWObject);
		/// <summary>Runs a command; true when the plug-in accepted it.</summary>
		bool Exec(PlugCmd a_objPlugCommand);
		void ApplyProperties(object sender, PlugInPropertiesEventArgs e);
	}

	/// <summary>
	/// The host's side of the contract, which plug-ins call through their Host.
	/// </summary>
	public interface IHostBI : IPlugBI
	{
		IPlugInForm GetPlugInForm(IPlugBI objSourcePlugIn, int iFormID);
		IPlugInForm CreatePlugInForm(IPlugBI objSourcePlugIn, int iFormID, object objData, PlugInFormFlags ePlugInFormFlags);
		bool Execute(PlugCmd aobjIn);
		bool ExecuteReturn(PlugCmd aobjIn, out System.Collections.ArrayList aobjOut);
		bool Register(IPlugBI objPlug);
		HostAppInfo GetAppInfo();
		Form MainForm { get; }
		PWContextMenuItem[] GetPlugInContextMenuItems(string a_strLoggerFamily, PWObject objPWObject);
		void Message(string strMessage);
		void InternetMessage(string strMessage);
		void ShowMessages(bool bShow);
		void ErrorMessage(bool showErrorWindow, string strMessage);
		void ErrorMessage(string strMessage);
		void WarningMessage(string strMessage);
		void DebugMessage(string strMessage);
		System.Threading.SynchronizationContext GetSynchronizationContext();
	}

	/// <summary>Options for IHostBI.CreatePlugInForm.</summary>
	[System.Flags]
	public enum PlugInFormFlags
	{
		NONE = 0,
		/// <summary>The form is integrated but kept hidden.</summary>
		HIDE = 1
	}

	/// <summary>A form created by a plug-in and shown by the host.</summary>
	public interface IPlugInForm
	{
		IPlugBI SourcePlugIn { get; }
		bool CloseAfterCreate { get; }
		PWStatusBarPanel[] StatusBarPanels { get; }
		PWToolBar[] ToolBars { get; }
	}

	/// <summary>A plug-in form that the File menu can print.</summary>
	public interface IPlugInFormPrinting
	{
		bool EnableFilePrint { get; }
		bool EnableFilePrintPreview { get; }
		void Print();
		void PrintPreview();
		System.Drawing.Printing.PageSettings PrinterSettings { get; set; }
	}

	/// <summary>A plug-in that reads or writes a file format.</summary>
	public interface IPlugInFileFormat
	{
		bool ExportSupport { get; }
	}

	/// <summary>A plug-in that makes reports.</summary>
	public interface IPlugInReporting
	{
	}

	/// <summary>A control that the host's Database panel accepts.</summary>
	public interface IBrowseCtrl
	{
	}
}
