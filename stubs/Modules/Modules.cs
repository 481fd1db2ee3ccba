// Stand-in for the outside modules the program compiles against (the database library, the
// mapping module and the derived site module), which can't be had here.
using System.Windows.Forms;

namespace PrimeWorks.DataBaseLibrary
{
	/// <summary>
	/// The database settings page: the path of the data file.
	/// </summary>
	public class DatabasePropertiesControl : UserControl
	{
		private TextBox txtPath;

		public DatabasePropertiesControl()
		{
			Label lblPath = new Label();
			lblPath.Text = "Data file:";
			lblPath.SetBounds(8, 12, 80, 20);
			txtPath = new TextBox();
			txtPath.SetBounds(90, 10, 300, 20);
			txtPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			Controls.Add(lblPath);
			Controls.Add(txtPath);
		}

		/// <summary>The data file's path.</summary>
		public string DataFilePath
		{
			get { return txtPath.Text; }
			set { txtPath.Text = value; }
		}
	}
}

namespace Valmebex.Mapping
{
	/// <summary>
	/// A map window, fitted to the main window's client area.
	/// </summary>
	public class MapForm : Form
	{
		public static Form M_AppMainForm;
		public static Panel M_Panel;

		/// <summary>Fits the form to its MDI parent's client area, once the parent's layout is done.</summary>
		public void OnResise()
		{
			BeginInvoke((MethodInvoker)delegate
			{
				if (MdiParent != null && WindowState == FormWindowState.Normal)
				{
					foreach (Control ctl in MdiParent.Controls)
					{
						if (ctl is MdiClient)
						{
							Bounds = ctl.ClientRectangle;
						}
					}
				}
			});
		}
	}
}

namespace Valmebex.DerivedSite
{
	/// <summary>
	/// The derived site module's view of the program.
	/// </summary>
	public class DerivedSite
	{
		public static Form M_AppMainForm;
		public static object[] M_PlugIns;
	}
}
