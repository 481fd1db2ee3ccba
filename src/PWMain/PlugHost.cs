/*
 * Acts as the switchboard through which plug-ins reach the main form, the database and one
 * another. It presents itself as a plug-in with ID "Host" whose Exec answers a few host-level
 * commands. Its host side forwards commands to the plug-in list in Singleton.Instance.Plugs,
 * registers plug-ins, gathers context menu items and routes messages to the top form. Plug-in
 * forms are cached per source plug-in and form ID and attached to the top form as MDI children.
 * When a form closes, its cache entry is dropped and its position is stored.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using PrimeWorks.PlugIn;
using PrimeWorks.CommonData;

namespace PWMain
{
	/// <summary>
	/// Defines the host for plug-ins.
	/// </summary>
	public class PlugHost : IHostBI
	{
		/// <summary>
		/// Supplies the localized texts for the exceptions raised below, read from the executing
		/// assembly's language resources.
		/// </summary>
		private static System.Resources.ResourceManager resourceManager = 
			new System.Resources.ResourceManager("PrimeWorks.Language", System.Reflection.Assembly.GetExecutingAssembly());

		/// <summary>
		/// Synchronization context for bridging the CLR threading mechanism to the Windows Forms mechanism.
		/// </summary>
		private SynchronizationContext m_SyncContext;
		/// <summary>
		/// Toolstrip for host app
		/// </summary>
		private ToolStrip m_objToolStrip;

		/// <summary>
		/// Holds one PlugInFormInfo per open plug-in form. CreatePlugInForm adds entries,
		/// PlugInFormClosed removes them, and GetPlugInForm searches the list in order.
		/// </summary>
		ArrayList m_arPlugInForms = new ArrayList();

		/// <summary>
		/// Constructor.
		/// </summary>
		public PlugHost()
		{
			// A WindowsFormsSynchronizationContext posts work to the thread that created it, so
			// the host is expected to be constructed on the UI thread.
			m_SyncContext = new WindowsFormsSynchronizationContext();
		}

		#region IPlugBI Members

		string PrimeWorks.PlugIn.IPlugBI.PlugID
		{
			get
			{
				return "Host";
			}
		}

		string PrimeWorks.PlugIn.IPlugBI.Name
		{
			get
			{
				return "Host switchboard";
			}
		}

		string PrimeWorks.PlugIn.IPlugBI.Version
		{
			get
			{
				return "1.00.00.00";
			}
		}

		/// <summary>
		/// Returns false for every action, so when PlugList.Executes dispatches by an interface
		/// name beginning with '$' it skips this object.
		/// </summary>
		bool PrimeWorks.PlugIn.IPlugBI.Support(string strAction)
		{
			return false;
		}

		/// <summary>
		/// Always returns this object, and the setter ignores its value, so assigning a host during
		/// loading leaves it unchanged.
		/// </summary>
		PrimeWorks.PlugIn.IHostBI PrimeWorks.PlugIn.IPlugBI.Host
		{
			get
			{
				return this;
			}
			set
			{
			}
		}

		void PrimeWorks.PlugIn.IPlugBI.Init()
		{
		}

		void PrimeWorks.PlugIn.IPlugBI.Term()
		{
		}

		IPlugInForm PrimeWorks.PlugIn.IPlugBI.CreateForm(int iPlugInFormIndex, object objData)
		{
			return null;
		}

		PrimeWorks.PlugIn.PWStatusBarPanel[] PrimeWorks.PlugIn.IPlugBI.StatusBarPanels
		{
			get
			{
				return null;
			}
		}

		PrimeWorks.PlugIn.PWToolBar[] PrimeWorks.PlugIn.IPlugBI.ToolBars
		{
			get
			{
				return null;
			}
		}

		PrimeWorks.PlugIn.PWMenuItem[] PrimeWorks.PlugIn.IPlugBI.MenuItems
		{
			get
			{
				return null;
			}
		}

		PrimeWorks.PlugIn.PWContextMenuItem[] PrimeWorks.PlugIn.IPlugBI.ContextMenuItems(string a_strLoggerName, PWObject objPWObject)
		{
			return null;
		}

		PrimeWorks.PlugIn.PWTabPage[] PrimeWorks.PlugIn.IPlugBI.PropertyPages
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Handles four command names and returns true only for the two plug-in lists,
		/// createinstance and integratecontrol. "showerror" and unknown names return false. Any
		/// exception, including a failed cast of ArgIn, is wrapped in a PlugHostException with a
		/// localized message.
		/// </summary>
		bool PrimeWorks.PlugIn.IPlugBI.Exec(PrimeWorks.PlugIn.PlugCmd a_objPlugCommand)
		{
			bool ret = false;

			try
			{
                Control objControl = null;
                ArrayList arPlugIns = new ArrayList();

                string strServiceName;

                switch (a_objPlugCommand.Cmd)
				{
				case "showerror":
					// ArgIn must be an Exception here, and the error view saves its log before it
					// is shown.
					ErrorView frmError = new ErrorView((Exception) a_objPlugCommand.ArgIn);
					frmError.SaveErrorLogger();
					frmError.Show("Error");
					break;

				case "getreportplugins":
				{
					foreach (PlugItem objPlugItem in Singleton.Instance.ReportPlugIns)
					{
						arPlugIns.Add(objPlugItem.Instance);
					}
			
					a_objPlugCommand.ArgOut = arPlugIns;
			
					ret = true;
					break;
				}
				case "getimportexportplugins":
				{
					foreach (PlugItem objPlugItem in Singleton.Instance.ImportExportPlugIns)
					{
						// Only plug-ins that support export are returned. An instance that is not
						// an IPlugInFileFormat throws here, and the whole command then fails.
						if((objPlugItem.Instance as IPlugInFileFormat).ExportSupport)
						{
							arPlugIns.Add(objPlugItem.Instance);
						}
					}

					a_objPlugCommand.ArgOut = arPlugIns;
			
					ret = true;
					break;
				}
				case "createinstance":
				{
					// ArgIn is the service name, and ArgOut stays null if no type matches.
					strServiceName = (string) a_objPlugCommand.ArgIn;
					a_objPlugCommand.ArgOut = null;
					// Scans every type in every plug-in assembly and creates the first one whose
					// full name ends with the service name, ignoring case. Because only the ending
					// is compared, "Svc" also matches a type named "Plugins.MySvc".
					foreach (PlugItem objPlugItem in Singleton.Instance.Plugs)
					{
						// Errors from one plug-in, such as types that fail to load, are swallowed
						// so the search goes on with the next plug-in.
						try
						{
							if(objPlugItem != null && objPlugItem.Assem != null)
							{
								foreach(Type objTmpType in objPlugItem.Assem.Assembly.GetTypes())
								{
									string strTestServiceName =  strServiceName;

									// The pattern is a quote, a slash and a quote, three
									// characters in all. For "a'/'Svc", iPos is 1 and the suffix
									// that is kept is "Svc".
									int iPos = strTestServiceName.LastIndexOf("'/'");
									if(iPos >= 0)
									{
										strTestServiceName = strTestServiceName.Substring(iPos + 3);
									}

									if(objTmpType.ToString().ToUpper().EndsWith(strTestServiceName.ToUpper()))
									{
										a_objPlugCommand.ArgOut = objPlugItem.Assem.Assembly.CreateInstance(objTmpType.ToString());
										break;
									}
								}

								// Stops at the first plug-in that produced an instance.
								if(a_objPlugCommand.ArgOut != null)
								{
									break;
								}
							}
						}
						catch
						{
						}
					}
			
					// Returns true even when nothing was created, so the caller has to check
					// ArgOut.
					ret = true;
					break;
				}
				case "integratecontrol":
					// The control is set to fill its container before it is added to the top
					// form's browse area.
					objControl = (Control) a_objPlugCommand.ArgIn;
					objControl.Anchor = AnchorStyles.Top | AnchorStyles.Left;
					objControl.Dock = DockStyle.Fill;
					Singleton.Instance.FormTop.AddBrowseControl(objControl);
					ret = true;
					break;
				}
			}
			catch (Exception e)
			{
				throw new PlugHostException(resourceManager.GetString("srHostexecerror"), e);
			}

			return ret;
		}

		void PrimeWorks.PlugIn.IPlugBI.ApplyProperties(object sender, PlugInPropertiesEventArgs e)
		{
		}

		#endregion

		#region IHostBI Members

		/// <summary>
		/// Matches the source plug-in by reference together with the form ID, and returns null when
		/// no such form is open.
		/// </summary>
		IPlugInForm IHostBI.GetPlugInForm(IPlugBI objSourcePlugIn, int iFormID)
		{
			IPlugInForm objPlugInForm = null;
			foreach (PlugInFormInfo objPlugInFormInfo in m_arPlugInForms)
			{
                if ((objPlugInFormInfo.SourcePlugIn == objSourcePlugIn) && (objPlugInFormInfo.FormID == iFormID))
				{
                    objPlugInForm = objPlugInFormInfo.PlugInForm;
					break;
				}
			}

			return objPlugInForm;
		}

        /// <summary>
        /// Reuses an open form for the same plug-in and ID. Otherwise the plug-in creates the form,
        /// which is cached, gets a Closed handler and is attached as an MDI child. A created form
        /// must name its source plug-in, or an exception is thrown. If CreateForm returns null,
        /// null is returned. Unless HIDE is set, the form is finally shown and brought to the
        /// front.
        /// </summary>
        IPlugInForm IHostBI.CreatePlugInForm(IPlugBI objSourcePlugIn, int iFormID, object objData, PlugInFormFlags ePlugInFormFlags)
        {
            IPlugInForm objPlugInForm = ((IHostBI)this).GetPlugInForm(objSourcePlugIn, iFormID);

            bool bIntegrate = false;
			if (objPlugInForm == null)
			{
				objPlugInForm = objSourcePlugIn.CreateForm(iFormID, objData);

                if (objPlugInForm != null)
                {
                    if (objPlugInForm.SourcePlugIn != null)
                    {
                        bIntegrate = true;
                        // Caching here makes later calls with the same plug-in and ID return this
                        // same instance.
                        m_arPlugInForms.Add(new PlugInFormInfo(objPlugInForm, objSourcePlugIn, iFormID));
                        if (bIntegrate)
                        {
                            Form objForm = (Form)objPlugInForm;
                            // Annoying bug in .NET shows form beneath browser - hide form before integrating.
                            objForm.Hide();
                            // The Closed handler removes the cache entry and stores the form's
                            // position.
                            objForm.Closed += new EventHandler(PlugInFormClosed);
                        }

                        // Only a form that will be visible updates the top form's plug-in
                        // resources.
                        if ((ePlugInFormFlags & PlugInFormFlags.HIDE) == 0)
                        {
                            Singleton.Instance.FormTop.UpdatePlugInFormResources(objPlugInForm);
                        }

                        if (bIntegrate)
                        {
                            IntegrateForm((Form)objPlugInForm, ((ePlugInFormFlags & PlugInFormFlags.HIDE) == PlugInFormFlags.HIDE));
                        }
                    }
                    else
                    {
                        throw new Exception("No source plug-in associated with plug-in form");
                    }
                }
            }
			else
			{
				bIntegrate = true;
			}

			if (objPlugInForm != null && !((ePlugInFormFlags & PlugInFormFlags.HIDE) == PlugInFormFlags.HIDE) && bIntegrate)
			{
				((Form)objPlugInForm).Show();
				((Form)objPlugInForm).BringToFront();
			}		

			return objPlugInForm;
		}

		/// <summary>
		/// Runs the command through ExecuteReturn, discards the per-plug-in results and then clears
		/// ArgOut on the passed command.
		/// </summary>
		bool IHostBI.Execute(PlugCmd aobjIn)
		{
			ArrayList aobjOut;

			bool ret = ((IHostBI)this).ExecuteReturn(aobjIn, out aobjOut);

			aobjIn.ArgOut = null;

			return ret;
		}

		/// <summary>
		/// Cmd and TargetID must both be non-null, though an empty TargetID is allowed. The
		/// commands of the plug-ins that handled the call come back in aobjOut, and the result is
		/// true if any of them did. Any failure is rethrown as a PlugHostException that names the
		/// command.
		/// </summary>
		bool IHostBI.ExecuteReturn(PlugCmd aobjIn, out ArrayList aobjOut)
		{
			bool ret = false;

			aobjOut = null;

			if(aobjIn.Cmd == null)
			{
				throw new PlugHostException(resourceManager.GetString("srErrorNullCmdPassed"));
			}
			if(aobjIn.TargetID == null)
			{
				throw new PlugHostException(resourceManager.GetString("srErrorNullCmdTargetIDPassed"));
			}

			try
			{
				ret = Singleton.Instance.Plugs.Executes(aobjIn, out aobjOut);
			}
			catch (Exception e)
			{
				throw new PlugHostException(resourceManager.GetString("srErrorprocessingcommand") + 
					" '" + aobjIn.Cmd + "'", e);
			}

			return ret;
		}

		/// <summary>
		/// Checks registration by reference, so an instance is added only once and a second call
		/// returns false. The new item has no assembly set.
		/// </summary>
		bool IHostBI.Register(IPlugBI objPlug)
		{
			bool ret = false;

			try
			{
                bool alreadyRegistered = false;

                foreach (PlugItem item in Singleton.Instance.Plugs)
                {
                    if (item.Instance == objPlug)
                    {
                        alreadyRegistered = true;
                        break;
                    }
                }

                if (!alreadyRegistered)
                {
                    PlugItem objPI = new PlugItem();
                    objPI.Instance = objPlug;
                    Singleton.Instance.Plugs.Add(objPI);
                    ret = true;
                }
			}
			catch (Exception e)
			{
				throw new PlugHostException(resourceManager.GetString("srHostregistererror"), e);
			}

			return ret;
		}

		HostAppInfo IHostBI.GetAppInfo()
		{
            // Bundles the top form with the database plug-in that the plug-in list chose.
            return new HostAppInfo(Singleton.Instance.FormTop, Singleton.Instance.Database);
		}

		Form IHostBI.MainForm
		{
			get
			{
				return Singleton.Instance.FormTop;
			}
		}

		/// <summary>
		/// Asks every plug-in in the list for items for this logger family and object. Null answers
		/// are skipped and the rest are flattened into one array in list order. The result is
		/// empty, not null, when no plug-in contributes. An item whose instance is not an IPlugBI
		/// makes this call throw.
		/// </summary>
		PWContextMenuItem[] IHostBI.GetPlugInContextMenuItems(string a_strLoggerFamily, PWObject objPWObject)
		{
			ArrayList arPlugInContextMenuItems = new ArrayList();
	
			foreach(PlugItem objPlugItem in Singleton.Instance.Plugs)
			{
				PWContextMenuItem[] arTmpPlugInContextMenuItems = (objPlugItem.Instance as IPlugBI).ContextMenuItems(a_strLoggerFamily, objPWObject);
				if (arTmpPlugInContextMenuItems != null)
				{
					foreach (PWContextMenuItem objPWContextMenuItem in arTmpPlugInContextMenuItems)
					{
						arPlugInContextMenuItems.Add(objPWContextMenuItem);
					}
				}
			}
	
			PWContextMenuItem [] ret = new PWContextMenuItem[arPlugInContextMenuItems.Count];
			for (int index = 0; index < ret.Length; index++)
			{
				ret[index] = (PWContextMenuItem) arPlugInContextMenuItems[index];
			}
	
			return ret;
		}
		#endregion

        /// <summary>
        /// Integrates a plug-in form into the application.
        /// </summary>
        /// <param name="frmPlugIn">plug-in form</param>
        /// <param name="bShowHidden">true, if the form is to stay hidden</param>
        /// <returns>true, if form is shown or kept hidden</returns>
        private bool IntegrateForm(Form frmPlugIn, bool bShowHidden)
        {
            // The form becomes an MDI child of the top form, and the icons are rearranged before
            // it is shown.
            frmPlugIn.TopMost = false;

            frmPlugIn.MdiParent = Singleton.Instance.FormTop;
            Singleton.Instance.FormTop.LayoutMdi(MdiLayout.ArrangeIcons);

            // When bShowHidden is set, the form is only attached, and the method returns true
            // without showing it.
            bool blnRet = bShowHidden;

            if (!bShowHidden)
            {
                try
                {
                    frmPlugIn.Show();
                    // A form may ask to be closed right after its first Show. In that case it is
                    // closed here and the method returns false.
                    if ((frmPlugIn as IPlugInForm).CloseAfterCreate)
                    {
                        blnRet = false;
                        frmPlugIn.Close();
                    }
                    else
                    {
                        blnRet = true;
                    }
                }
                catch (InvalidOperationException)
                {
                }

                // If Show threw InvalidOperationException, blnRet is still false, so the form is
                // closed in the else branch. Only a form that stayed open gets its stored bounds
                // and state back.
                if (blnRet && !bShowHidden)
                {
                    // Find the stored position for the plug-in form.
                    PlugInFormPosition objPlugInFormPosition = Singleton.Instance.FormTop.FindPlugInFormPosition(frmPlugIn);
                    // When the top form has no stored position for this form, the form keeps its
                    // current bounds.
                    if (objPlugInFormPosition != null)
                    {
                        frmPlugIn.Left = objPlugInFormPosition.Left;
                        frmPlugIn.Top = objPlugInFormPosition.Top;
                        frmPlugIn.Width = objPlugInFormPosition.Width;
                        frmPlugIn.Height = objPlugInFormPosition.Height;
                        frmPlugIn.WindowState = objPlugInFormPosition.WindowState;
                    }

                    if (!bShowHidden)
                    {
                        // Shown and focused again after its bounds and window state are applied.
                        frmPlugIn.Show();
                        frmPlugIn.Focus();
                    }
                }
                else
                {
                    frmPlugIn.Close();
                }
            }

            return blnRet;
        }

		void IHostBI.Message(string strMessage)
		{
			Singleton.Instance.FormTop.Message(strMessage);
		}

		void IHostBI.InternetMessage(string strMessage)
		{
			Singleton.Instance.FormTop.InternetMessage(strMessage);
		}

		void IHostBI.ShowMessages(bool bShow)
		{
			Singleton.Instance.FormTop.ShowMessages(bShow);
		}

		void IHostBI.ErrorMessage(bool showErrorWindow, string strMessage)
		{
			Singleton.Instance.FormTop.ErrorMessage(showErrorWindow, strMessage);
		}

		void IHostBI.ErrorMessage(string strMessage)
		{
			((IHostBI)this).ErrorMessage(true, strMessage);
		}

		void IHostBI.WarningMessage(string strMessage)
		{
			Singleton.Instance.FormTop.WarningMessage(strMessage);
		}

		void IHostBI.DebugMessage(string strMessage)
		{
			Singleton.Instance.FormTop.DebugMessage(strMessage);
		}

		/// <summary>
		/// Returns the synchronization context for bridging the CLR threading mechanism to the Windows Forms mechanism.
		/// </summary>
		/// <returns>synchronization context</returns>
		public SynchronizationContext GetSynchronizationContext()
		{
			return m_SyncContext;
		}

		/// <summary>
		/// Drops the form's cache entry, then saves its position. A new record is made only for a
		/// form closed in normal state. For a maximized or minimized form, only the window state of
		/// an existing record is updated. Bounds are copied only in normal state, so the saved size
		/// is the restored size.
		/// </summary>
		private void PlugInFormClosed(object sender, EventArgs e)
		{
			foreach(PlugInFormInfo objPlugInFormInfo in m_arPlugInForms)
			{
				if((IPlugInForm) sender == objPlugInFormInfo.PlugInForm)
				{
					// Breaking right after Remove keeps the foreach from going on over the changed
					// list.
					m_arPlugInForms.Remove(objPlugInFormInfo);
					break;
				}
			}

			Form frmPlugIn = (System.Windows.Forms.Form) sender;

			// Update the stored position for the plug-in form.
			PlugInFormPosition objPlugInFormPosition = Singleton.Instance.FormTop.FindPlugInFormPosition(frmPlugIn);
			if(objPlugInFormPosition == null && frmPlugIn.WindowState == FormWindowState.Normal)
			{
				objPlugInFormPosition = new PlugInFormPosition(frmPlugIn.GetType().ToString(), 
					frmPlugIn.Left, frmPlugIn.Top, frmPlugIn.Width, frmPlugIn.Height, frmPlugIn.WindowState);

				Singleton.Instance.FormTop.PlugInFormPositions.Add(objPlugInFormPosition);
			}
			if(frmPlugIn.WindowState == FormWindowState.Normal)
			{
				objPlugInFormPosition.Left = frmPlugIn.Left;
				objPlugInFormPosition.Top = frmPlugIn.Top;
				objPlugInFormPosition.Width = frmPlugIn.Width;
				objPlugInFormPosition.Height = frmPlugIn.Height;
			}

			if(objPlugInFormPosition != null)
			{
				objPlugInFormPosition.WindowState = frmPlugIn.WindowState;
			}

			// When the closing form is the last MDI child, the top form's plug-in resources are
			// reset with null.
			if(Singleton.Instance.FormTop.MdiChildren.Length == 1 &&
				Singleton.Instance.FormTop.MdiChildren[0] == frmPlugIn)
			{
				Singleton.Instance.FormTop.UpdatePlugInFormResources(null);
			}
		}
	}
}
