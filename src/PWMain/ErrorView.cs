/*
 * Shows an exception and its whole InnerException chain in a modal form, both as a text block and
 * as one list row per exception, and can also write that chain to the error log. The exception is
 * fixed at construction. Show fills the text box through ErrorText and the list through BuildList
 * before opening the form. SaveErrorLogger does not depend on Show and walks the same chain on its
 * own.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;

namespace PWMain 
{
	public class ErrorView
	{
		private static ResourceManager resourceManager = new ResourceManager("PrimeWorks.Language", Assembly.GetExecutingAssembly());

		private System.Exception mobjErr;
		/// <summary>
		/// Each ErrorView owns one form, which Show opens modally and disposes once it is closed.
		/// </summary>
		private frmErrorView mfrmView = new frmErrorView();

		public ErrorView(System.Exception aobjErr)
		{
			mobjErr = aobjErr;
		}

		public void Show(string astrTitle)
		{
			mfrmView.Text = astrTitle;
			mfrmView.txtErr.Text = ErrorText(mobjErr);
			BuildList();
			mfrmView.ShowDialog();
			mfrmView.Dispose();
		}

		/// <summary>
		/// Only the outermost exception contributes its target method, source and type; each inner
		/// one adds just its message line and its stack trace, in chain order. With outer A
		/// wrapping B, the result is A's header line, then B's message, then the Stack Trace
		/// heading, then A's trace and B's trace.
		/// </summary>
		private string ErrorText(System.Exception ex)
		{
			string l_strErrorTxt;
			l_strErrorTxt = ex.Message;
			string l_strStackTrace = ex.StackTrace;
			if(ex.TargetSite != null)
			{
				l_strErrorTxt = l_strErrorTxt + " " + ex.TargetSite.ReflectedType.Name + "." + ex.TargetSite.Name + "; ";
			}		
			l_strErrorTxt = l_strErrorTxt + ex.Source + " ";
			if(ex.GetType() != null)
			{
				l_strErrorTxt = l_strErrorTxt + ex.GetType().ToString() + " ";
			}
			while (ex.InnerException != null)
			{
				ex = ex.InnerException;
				l_strErrorTxt = l_strErrorTxt + "\r\n" + ex.Message;
				l_strStackTrace = l_strStackTrace + "\r\n" + ex.StackTrace;
			}
			return (l_strErrorTxt + "\r\n\r\nStack Trace\r\n\r\n" + l_strStackTrace);
		}

		public void SaveErrorLogger()
		{
			System.Exception err = mobjErr;
			string l_strErrorText = "";

			// A localized heading line is written first, then one line per exception from
			// outermost to innermost, with fields joined by semicolons.
			Valmebex.Utilities.ErrorLogger.WriteLine(resourceManager.GetString("srError"));	//에러
			while (err != null)
			{
				l_strErrorText = "";
				l_strErrorText = l_strErrorText + err.Message + "; ";
				if(err.TargetSite != null)
				{
					l_strErrorText = l_strErrorText + err.TargetSite.ReflectedType.Name + "." + err.TargetSite.Name + "; ";
				}
				l_strErrorText = l_strErrorText + err.Source + "; ";
				Type errType = err.GetType();
				if(errType != null)
					l_strErrorText = l_strErrorText + errType.ToString() + "; ";
				Valmebex.Utilities.ErrorLogger.WriteLine(l_strErrorText);
				err = err.InnerException;
			}
		}
		/// <summary>
		/// One row per exception in the chain: message, method, source and type, each under its
		/// own column; the method cell stays empty when TargetSite is null.
		/// </summary>
		private void BuildList()
		{
			System.Exception err = mobjErr;
			ListView lstErr = mfrmView.lstErr;
			while (err != null)
			{
				ListViewItem lstItem = new ListViewItem(err.Message);
				if(err.TargetSite != null)
				{
					lstItem.SubItems.Add(err.TargetSite.ReflectedType.Name + "." + err.TargetSite.Name);
				}
				else
					lstItem.SubItems.Add("");
				lstItem.SubItems.Add(err.Source);
				if(err.GetType() != null)
					lstItem.SubItems.Add(err.GetType().ToString());

				lstErr.Items.Add(lstItem);
				err = err.InnerException;
			}
		}
	}
}
