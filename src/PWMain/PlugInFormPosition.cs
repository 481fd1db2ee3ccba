/*
 * A plain record of one form's left, top, width, height and window state, set by the constructor
 * and read back through properties.
 */
using System.Windows.Forms;

namespace PWMain
{
	/// <summary>
	/// The last place of a closed plug-in form, kept by the form's type name.
	/// </summary>
	public class PlugInFormPosition
	{
		private string m_strName;
		private int m_iLeft;
		private int m_iTop;
		private int m_iWidth;
		private int m_iHeight;
		private FormWindowState m_WindowState;

		public PlugInFormPosition(string name, int left, int top, int width, int height, FormWindowState state)
		{
			m_strName = name;
			m_iLeft = left;
			m_iTop = top;
			m_iWidth = width;
			m_iHeight = height;
			m_WindowState = state;
		}

		/// <summary>
		/// Name has no setter, so an entry keeps the key it was made under, while the bounds and
		/// window state can be overwritten in place on an existing entry.
		/// </summary>
		public string Name { get { return m_strName; } }
		public int Left { get { return m_iLeft; } set { m_iLeft = value; } }
		public int Top { get { return m_iTop; } set { m_iTop = value; } }
		public int Width { get { return m_iWidth; } set { m_iWidth = value; } }
		public int Height { get { return m_iHeight; } set { m_iHeight = value; } }
		public FormWindowState WindowState { get { return m_WindowState; } set { m_WindowState = value; } }
	}
}
