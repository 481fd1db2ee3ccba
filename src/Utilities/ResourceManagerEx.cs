using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;

namespace Valmebex.Utilities
{
	/// <summary>
	/// Resource manager that can also read images embedded in an assembly.
	/// </summary>
	public class ResourceManagerEx : ResourceManager
	{
		public ResourceManagerEx(string baseName, Assembly assembly) : base(baseName, assembly)
		{
		}

		/// <summary>
		/// Returns the image embedded in the assembly under the name, whatever its extension, or
		/// null when there is none.
		/// </summary>
		public static Bitmap GetImage(string name, Assembly assembly, bool ignoreCase)
		{
			StringComparison l_comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			foreach (string l_strResource in assembly.GetManifestResourceNames())
			{
				string l_strName = Path.GetFileNameWithoutExtension(l_strResource);
				if (l_strName.Equals(name, l_comparison) || l_strName.EndsWith("." + name, l_comparison))
				{
					using (Stream l_stream = assembly.GetManifestResourceStream(l_strResource))
					{
						return new Bitmap(l_stream);
					}
				}
			}
			return null;
		}
	}
}
