using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrimeWorks.CommonLib
{
	/// <summary>
	/// A picture button: MouseUpImage at rest, MouseOverImage under the mouse and MouseDownImage
	/// while pressed.
	/// </summary>
	public class ValmebexBtn : PictureBox
	{
		private Image m_imgMouseUp;
		private Image m_imgMouseOver;
		private Image m_imgMouseDown;

		public Image MouseUpImage
		{
			get { return m_imgMouseUp; }
			set { m_imgMouseUp = value; Image = value; }
		}

		public Image MouseOverImage
		{
			get { return m_imgMouseOver; }
			set { m_imgMouseOver = value; }
		}

		public Image MouseDownImage
		{
			get { return m_imgMouseDown; }
			set { m_imgMouseDown = value; }
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			Image = m_imgMouseOver;
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			Image = m_imgMouseUp;
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Image = m_imgMouseDown;
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			Image = m_imgMouseOver;
			base.OnMouseUp(e);
		}
	}

	/// <summary>
	/// A caption over a panel.
	/// </summary>
	public class PrimeWorksHeader : Label
	{
		public string LabelText
		{
			get { return Text; }
			set { Text = value; }
		}
	}

	/// <summary>
	/// Settings of the running program.
	/// </summary>
	public class SystemSettings
	{
		public enum AppType
		{
			primeWorks
		}

		private static SystemSettings m_Instance = new SystemSettings();
		private AppType m_Application;

		public static SystemSettings Instance { get { return m_Instance; } }

		public AppType Application
		{
			get { return m_Application; }
			set { m_Application = value; }
		}
	}

	/// <summary>
	/// Modeless message boxes, owned by the main window.
	/// </summary>
	public class ModelessMessageBox
	{
		/// <summary>The main window.</summary>
		public static Form M_FormTop;
	}
}
