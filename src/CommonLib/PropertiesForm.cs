using System;
using System.Windows.Forms;
using PrimeWorks.PlugIn;

namespace PrimeWorks.CommonLib
{
	/// <summary>
	/// The File > Properties dialog: one tab a property page; OK applies each page through its
	/// plug-in.
	/// </summary>
	public class PropertiesForm : Form
	{
		private TabControl tabPages;
		private Button btnOK;
		private Button btnCancel;

		/// <param name="objHost">the host whose plug-ins give the pages</param>
		public PropertiesForm(IHostBI objHost)
		{
			tabPages = new TabControl();
			tabPages.Dock = DockStyle.Fill;
			btnOK = new Button();
			btnOK.Text = "OK";
			btnOK.Click += new EventHandler(btnOK_Click);
			btnCancel = new Button();
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;

			FlowLayoutPanel pnlButtons = new FlowLayoutPanel();
			pnlButtons.Dock = DockStyle.Bottom;
			pnlButtons.FlowDirection = FlowDirection.RightToLeft;
			pnlButtons.Height = 34;
			pnlButtons.Controls.Add(btnCancel);
			pnlButtons.Controls.Add(btnOK);

			Controls.Add(tabPages);
			Controls.Add(pnlButtons);
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			Text = "Properties";
			Width = 460;
			Height = 360;
			StartPosition = FormStartPosition.CenterParent;
		}

		/// <summary>Adds a tab, in call order.</summary>
		public void AddTabPage(PWTabPage page)
		{
			tabPages.TabPages.Add(page);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			foreach (PWTabPage page in tabPages.TabPages)
			{
				page.PlugIn.ApplyProperties(this, new PlugInPropertiesEventArgs());
			}
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
