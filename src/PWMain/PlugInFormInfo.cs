using PrimeWorks.PlugIn;
using System.Windows.Forms;

namespace PWMain
{
    /// <summary>
    /// Stores a plug-in source form along with plug-in ID and form ID.
    /// </summary>
    public class PlugInFormInfo
	{
		/// <summary>
		/// PlugInForm object.
		/// </summary>
		public readonly IPlugInForm PlugInForm;

		/// <summary>
		/// Source plug-in object.
		/// </summary>
		public readonly IPlugBI SourcePlugIn;

        /// <summary>
        /// Plug-in form identifier.
        /// </summary>
        public readonly int FormID = -1;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="objPlugInForm">plug-in form</param>
		/// <param name="objSourcePlugIn">source plug-in object</param>
		/// <param name="iFormID">plug-in form identifier</param>
		public PlugInFormInfo(IPlugInForm objPlugInForm, IPlugBI objSourcePlugIn, int iFormID)
		{
			PlugInForm = objPlugInForm;
			SourcePlugIn = objSourcePlugIn;
			// FormID keeps -1 only if this constructor is bypassed; every instance built here
			// takes the given ID.
			FormID = iFormID;
		}
	}
}
