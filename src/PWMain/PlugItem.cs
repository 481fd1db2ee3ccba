/*
 * Wraps one loaded plug-in instance with its assembly and a flag for user-control types. Items are
 * ordered by the short type name of the instance. CompareTo compares that name with the other
 * item's short name, or, for any other object, with its type's short name.
 */
using System;

namespace PWMain
{
	/// <summary>Plug item class.</summary>
	public class PlugItem : IComparable
	{
		/// <summary>Plug class instance.</summary>
		private object mobjInstance;

		/// <summary>Plug class assembly.</summary>
		private Assem mobjAssem;

		/// <summary>
		/// PlugList sets this when the plug-in type derives directly from UserControl.
		/// </summary>
		private bool mbolIsUsrCtl;

		/// <summary>Constructor.</summary>
		public PlugItem()
		{
			mobjInstance = null;
			mobjAssem = null;
			mbolIsUsrCtl = false;
		}

		/// <summary>Gets/sets plug class instance.</summary>
		public object Instance
		{
			get
			{
				return mobjInstance;
			}
			set
			{
				mobjInstance = value;
			}
		}

		/// <summary>Gets/sets plug class assembly.</summary>
		public Assem Assem
		{
			get
			{
				return mobjAssem;
			}
			set
			{
				mobjAssem = value;
			}
		}

		public bool IsUserControl
		{
			get
			{
				return mbolIsUsrCtl;
			}
			set
			{
				mbolIsUsrCtl = value;
			}
		}

		/// <summary>
		/// For a type "A.B.MyPlug" this returns "MyPlug", and a null instance throws.
		/// </summary>
		public override string ToString()
		{
			string strRet = mobjInstance.GetType().ToString();
			int intPos = strRet.LastIndexOf('.');
			if (intPos >= 0)
			{
				strRet = strRet.Substring(intPos + 1, strRet.Length -intPos -1);
			}

			return strRet;
		}

		public int CompareTo(Object aobjCmp)
		{
			string strCmp = (aobjCmp is PlugItem) ? aobjCmp.ToString() : aobjCmp.GetType().ToString();
			int intPos = strCmp.LastIndexOf('.');
			if (intPos >= 0)
			{
				strCmp = strCmp.Substring(intPos + 1, strCmp.Length -intPos -1);
			}

			return ToString().CompareTo(strCmp);
		}

	}
}
