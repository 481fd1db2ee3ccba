using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace Valmebex.Utilities
{
	/// <summary>
	/// Reflection helpers.
	/// </summary>
	public static class ReflectionUtilities
	{
		/// <summary>True when the object's type implements the interface of that full name.</summary>
		public static bool DoesObjectSupportInterface(object obj, string strInterfaceFullName)
		{
			return obj != null && obj.GetType().GetInterface(strInterfaceFullName) != null;
		}
	}

	/// <summary>
	/// Tells the ADS edition from the standard one.
	/// </summary>
	public static class ADSUtilities
	{
		/// <summary>
		/// True when the edition logo "ADSLogo.png" stands in the program's folder; logoPath is
		/// then its full path.
		/// </summary>
		public static bool IsADSVersion(ref string logoPath)
		{
			string l_strPath = Path.Combine(Application.StartupPath, "ADSLogo.png");
			if (File.Exists(l_strPath))
			{
				logoPath = l_strPath;
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Culture formats of the program.
	/// </summary>
	public class LanguageConversion
	{
		/// <summary>The current culture's date and time format.</summary>
		public DateTimeFormatInfo DateTimeFormat
		{
			get { return CultureInfo.CurrentCulture.DateTimeFormat; }
		}
	}
}
