using System.Windows.Forms;

namespace Valmebex.Utilities
{
	/// <summary>
	/// A window listing messages, one a line.
	/// </summary>
	public class ListMsgBox : Form
	{
		private bool m_bHideOnClose;
		public ListBox lstMsg;

		/// <summary>Constructor.</summary>
		/// <param name="hideOnClose">closing by the user hides the window, so it can be shown again</param>
		/// <param name="title">window title</param>
		public ListMsgBox(bool hideOnClose, string title)
		{
			m_bHideOnClose = hideOnClose;
			Text = title;
			lstMsg = new ListBox();
			lstMsg.Dock = DockStyle.Fill;
			lstMsg.HorizontalScrollbar = true;
			Controls.Add(lstMsg);
			Width = 500;
			Height = 200;
		}

		/// <summary>Appends a line and shows the window.</summary>
		public void AddMsg(string strMsg)
		{
			lstMsg.Items.Add(strMsg);
			lstMsg.TopIndex = lstMsg.Items.Count - 1;
			Show();
			BringToFront();
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (m_bHideOnClose && e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
			}
			base.OnFormClosing(e);
		}
	}
}
