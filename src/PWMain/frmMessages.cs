/*
 * Shows messages in a three-column details list. The constructor loads the given list through each
 * message's GetListViewItem, AddMessage appends later ones, and the two width methods copy column
 * widths to and from a MessagesCtrlSettings object, so a layout can be saved and restored.
 * Captions and the title come from frmTop's shared resource manager.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PWMain
{
	/// <summary>
	/// The View > Messages window: one row a message.
	/// </summary>
	internal class frmMessages : Form
	{
		private ListView lstMessages;
		private ColumnHeader colTime;
		private ColumnHeader colType;
		private ColumnHeader colMessage;

		public frmMessages(List<PWMessage> a_Messages)
		{
			lstMessages = new ListView();
			lstMessages.View = View.Details;
			lstMessages.FullRowSelect = true;
			lstMessages.Dock = DockStyle.Fill;
			// The returned headers are kept so the width methods can reach each column directly
			// instead of by index.
			colTime = lstMessages.Columns.Add(frmTop.resourceManager.GetString("srTime"), 120);
			colType = lstMessages.Columns.Add(frmTop.resourceManager.GetString("srType"), 80);
			colMessage = lstMessages.Columns.Add(frmTop.resourceManager.GetString("srMessage"), 400);
			foreach (PWMessage message in a_Messages)
			{
				lstMessages.Items.Add(message.GetListViewItem());
			}
			Controls.Add(lstMessages);
			Text = frmTop.resourceManager.GetString("srMessages");
			Width = 640;
			Height = 200;
		}

		/// <summary>Appends one message.</summary>
		public void AddMessage(PWMessage a_Message)
		{
			// EnsureVisible scrolls the list so the new row is in view.
			lstMessages.Items.Add(a_Message.GetListViewItem()).EnsureVisible();
		}

		/// <summary>Applies the saved column widths; a width of 0 keeps the default.</summary>
		public void setColumnWidth(MessagesCtrlSettings a_Settings)
		{
			// Zero stands for no saved width; any other value replaces the default, so a saved 240
			// widens the time column from 120.
			if (a_Settings.ColumnHeaderDateWidth != 0)
				colTime.Width = a_Settings.ColumnHeaderDateWidth;
			if (a_Settings.ColumnHeaderTypeWidth != 0)
				colType.Width = a_Settings.ColumnHeaderTypeWidth;
			if (a_Settings.ColumnHeaderMessageWidth != 0)
				colMessage.Width = a_Settings.ColumnHeaderMessageWidth;
		}

		/// <summary>Stores the current column widths.</summary>
		public void getColumnWidth(MessagesCtrlSettings a_Settings)
		{
			a_Settings.ColumnHeaderDateWidth = colTime.Width;
			a_Settings.ColumnHeaderTypeWidth = colType.Width;
			a_Settings.ColumnHeaderMessageWidth = colMessage.Width;
		}
	}
}
