/*
 * Builds an error window in code: a read-only scrolling text box above a four-column details list
 * and a Close button. txtErr and lstErr are public so callers fill them directly after
 * construction.
 */
using System;
using System.Windows.Forms;

namespace PWMain
{
	/// <summary>
	/// Shows an exception: its text, and one row per exception of its chain.
	/// </summary>
	public class frmErrorView : Form
	{
		public TextBox txtErr;
		public ListView lstErr;
		private Button btnClose;

		public frmErrorView()
		{
			txtErr = new TextBox();
			txtErr.Multiline = true;
			txtErr.ReadOnly = true;
			txtErr.ScrollBars = ScrollBars.Both;
			txtErr.Dock = DockStyle.Fill;

			lstErr = new ListView();
			lstErr.View = View.Details;
			lstErr.Dock = DockStyle.Bottom;
			lstErr.Height = 120;
			lstErr.Columns.Add("Message", 200);
			lstErr.Columns.Add("Method", 120);
			lstErr.Columns.Add("Source", 100);
			lstErr.Columns.Add("Type", 150);

			btnClose = new Button();
			btnClose.Text = "Close";
			btnClose.Dock = DockStyle.Bottom;
			btnClose.DialogResult = DialogResult.OK;

			// Docking lays controls out from the last added to the first, so the button docks at
			// the very bottom, the list above it, and the text box takes the rest.
			Controls.Add(txtErr);
			Controls.Add(lstErr);
			Controls.Add(btnClose);
			// Close serves both Enter and Escape, and its OK DialogResult ends a modal showing.
			AcceptButton = btnClose;
			CancelButton = btnClose;
			Width = 600;
			Height = 400;
			StartPosition = FormStartPosition.CenterParent;
		}
	}
}
