// Stand-in for the database plug-in's form: the records, a text box and an Add button.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using PrimeWorks.PlugIn;
using Valmebex.Mapping;

namespace PrimeWorks.DataBase
{
	/// <summary>
	/// The records form of the database plug-in; it prints the records.
	/// </summary>
	public class RecordsForm : MapForm, IPlugInForm, IPlugInFormPrinting
	{
		private DataBasePlugIn m_objPlugIn;
		private ListBox lstRecords = new ListBox();
		private TextBox txtRecord = new TextBox();
		private Button btnAdd = new Button();
		private PWStatusBarPanel m_sbpForm;
		private PrintDocument m_docRecords = new PrintDocument();
		private int m_iPrintLine;
		private int m_iPages;

		public RecordsForm(DataBasePlugIn objPlugIn)
		{
			m_objPlugIn = objPlugIn;
			Text = "Records";
			lstRecords.Dock = DockStyle.Fill;
			txtRecord.Dock = DockStyle.Fill;
			btnAdd.Text = "Add";
			btnAdd.Dock = DockStyle.Right;
			btnAdd.Click += new EventHandler(btnAdd_Click);
			Panel pnlAdd = new Panel();
			pnlAdd.Dock = DockStyle.Bottom;
			pnlAdd.Height = 24;
			pnlAdd.Controls.Add(txtRecord);
			pnlAdd.Controls.Add(btnAdd);
			Controls.Add(lstRecords);
			Controls.Add(pnlAdd);
			AcceptButton = btnAdd;
			m_docRecords.PrintPage += new PrintPageEventHandler(docRecords_PrintPage);
			ShowRecords();
		}

		internal void ShowRecords()
		{
			lstRecords.Items.Clear();
			lstRecords.Items.AddRange(m_objPlugIn.Records.ToArray());
			if (m_sbpForm != null)
			{
				m_sbpForm.Text = "Records: " + m_objPlugIn.Records.Count;
			}
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			if (m_objPlugIn.AddRecord(txtRecord.Text))
			{
				txtRecord.Text = "";
				ShowRecords();
			}
		}

		#region IPlugInForm Members
		public IPlugBI SourcePlugIn { get { return m_objPlugIn; } }
		public bool CloseAfterCreate { get { return false; } }

		public PWStatusBarPanel[] StatusBarPanels
		{
			get
			{
				m_sbpForm = new PWStatusBarPanel();
				m_sbpForm.Width = 100;
				ShowRecords();
				return new PWStatusBarPanel[] { m_sbpForm };
			}
		}

		public PWToolBar[] ToolBars
		{
			get
			{
				PWToolBar tlbRecords = new PWToolBar();
				tlbRecords.Name = "tlbRecords";
				tlbRecords.Items.Add("Add record", null, new EventHandler(btnAdd_Click));
				return new PWToolBar[] { tlbRecords };
			}
		}
		#endregion

		#region IPlugInFormPrinting Members
		public bool EnableFilePrint { get { return true; } }
		public bool EnableFilePrintPreview { get { return true; } }

		/// <summary>Renders the records page by page and reports the page count.</summary>
		public void Print()
		{
			m_docRecords.PrintController = new PreviewPrintController();
			m_docRecords.Print();
			m_objPlugIn.Host.Message("Printed " + m_iPages + " page(s) of records");
		}

		public void PrintPreview()
		{
			PrintPreviewDialog dlgPreview = new PrintPreviewDialog();
			dlgPreview.Document = m_docRecords;
			dlgPreview.ShowDialog();
		}

		public PageSettings PrinterSettings
		{
			get { return m_docRecords.DefaultPageSettings; }
			set { m_docRecords.DefaultPageSettings = value; }
		}

		private void docRecords_PrintPage(object sender, PrintPageEventArgs e)
		{
			if (m_iPrintLine == 0)
			{
				m_iPages = 0;
			}
			m_iPages++;
			float fY = e.MarginBounds.Top;
			while (m_iPrintLine < m_objPlugIn.Records.Count && fY + Font.Height <= e.MarginBounds.Bottom)
			{
				e.Graphics.DrawString(m_objPlugIn.Records[m_iPrintLine++], Font, Brushes.Black, e.MarginBounds.Left, fY);
				fY += Font.Height;
			}
			e.HasMorePages = m_iPrintLine < m_objPlugIn.Records.Count;
			if (!e.HasMorePages)
			{
				m_iPrintLine = 0;
			}
		}
		#endregion
	}
}
