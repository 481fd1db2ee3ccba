/*
 * Fills a six-column details list once, at construction, from the plug-ins in
 * Singleton.Instance.Plugs. Each column caption is a resource key looked up through frmTop's
 * resource manager.
 */
using System;
using System.Windows.Forms;
using PrimeWorks.PlugIn;

namespace PWMain
{
	/// <summary>
	/// Help > Plug-in info: one row per loaded plug-in.
	/// </summary>
	public class frmPlugInfo : Form
	{
		public ListView lstPlugIns;

		public frmPlugInfo()
		{
			lstPlugIns = new ListView();
			lstPlugIns.View = View.Details;
			lstPlugIns.Dock = DockStyle.Fill;
			foreach (string strColumn in new string[] { "srName", "srVersion", "srPlugID", "srType", "srAssembly", "srIsUserControl" })
			{
				lstPlugIns.Columns.Add(frmTop.resourceManager.GetString(strColumn), 110);
			}

			foreach (PlugItem objPlugItem in Singleton.Instance.Plugs)
			{
				IPlugBI objIPlugBI = objPlugItem.Instance as IPlugBI;
				// The cells follow the column order: name, version, id, the entry's ToString, its
				// assembly name and IsUserControl.
				lstPlugIns.Items.Add(new ListViewItem(new string[] {
					objIPlugBI.Name,
					objIPlugBI.Version,
					objIPlugBI.PlugID,
					objPlugItem.ToString(),
					(objPlugItem.Assem == null) ? "" : objPlugItem.Assem.AssemName,
					objPlugItem.IsUserControl.ToString() }));
			}

			Controls.Add(lstPlugIns);
			Text = frmTop.resourceManager.GetString("srLoadedPlugins");
			Width = 700;
			Height = 200;
		}
	}
}
