using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using PrimeWorks.PlugIn;

namespace PWMain
{
	/// <summary>
	/// Define a list of plugins.
	/// </summary>
	public class PlugList : System.Collections.CollectionBase
	{
		/// <summary>
		/// Callback for initialisation of plugins. Mainly for showing progress.
		/// </summary>
		/// <param name="strPlug">Name of current plugin</param>
        public delegate void Loading(string strPlug);

		/// <summary>
		/// Plug-in load event.
		/// </summary>
		public event Loading OnLoad;
		
		/// <summary>Constructor.</summary>
		public PlugList()
		{
		}

		/// <summary>
		/// Add item to list.
		/// </summary>
		/// <param name="aobjItem">PlugItem object to add</param>
		public void Add(PlugItem aobjItem)
		{
			List.Add(aobjItem);
		}

		/// <summary>
		/// Remove item from list.
		/// </summary>
		/// <param name="aintIndex">Index of Item to remove</param>
		public void Remove(int aintIndex)
		{
			// This check turns an invalid index into an IndexOutOfRangeException instead of the
			// ArgumentOutOfRangeException that List would throw.
			if ((aintIndex > Count - 1) || (aintIndex < 0))
			{
				throw new IndexOutOfRangeException();
			}
			List.RemoveAt(aintIndex);
		}

		/// <summary>
		/// Check if plugin item is in list.
		/// </summary>
		/// <param name="alPlugIns">Plugins list</param>
		/// <param name="a_objPlugItem">PlugItem object to check</param>
		public static bool Exists(ArrayList alPlugIns, PlugItem a_objPlugItem)
		{
			bool ret = false;

			foreach (PlugItem objTmpPlugItem in alPlugIns)
			{
				// Items count as equal when they share a short type name, so same-named types from
				// different namespaces collapse into one.
				if (objTmpPlugItem.ToString() == a_objPlugItem.ToString())
				{
					ret = true;
					break;
				}
			}

			return ret;
		}

		/// <summary>
		/// Get plugin item at specific index
		/// </summary>
		/// <param name="aintIndex">index of plugin item</param>
		/// <returns>PlugItem object at specific index</returns>
		public PlugItem Item(int aintIndex)
		{
			return (PlugItem) List[aintIndex];
		}

        /// <summary>
        /// Loads all plug-in assemblies into the collection.
        /// </summary>
        /// <returns>true, if successful</returns>
        public bool Load()
        {
            // Plug-ins are picked up if they implement any of these three interfaces.
            object[] obj = Load(new string[] {
                "PrimeWorks.PlugIn.IPlugBI", 
                "PrimeWorks.PlugIn.IPlugInReporting",
				"PrimeWorks.PlugIn.IPlugInFileFormat"});
			// A null result means no type matched in any assembly; nothing is added, and false is
			// returned.
			if (obj != null)
			{
				foreach(PlugItem pi in obj)
				{
					Add(pi);
				}
			}

			return (obj != null);
		}

		/// <summary>
		/// Loads all plug-in assemblies supporting the interface.
		/// </summary>
		/// <param name="strInterface">interface</param>
		/// <returns>item object</returns>
		public object[] Load(string strInterface)
		{
			string[] arInterface = new string[]{strInterface};

			return Load(arInterface);
		}

		#region Load

		/// <summary>
		/// Load all plugin assemblies into collection.
		/// </summary>
		/// <param name="arInterface">Interfaces for which plugins have to be supported</param>
		/// <returns>List of PlugItem objects</returns>
		public object[] Load(string[] arInterface)
		{
			// Loaded at least 1 plugin?
			bool found = false;
			ArrayList alDll		= new ArrayList();
			string strDir		= "<null>";
			ArrayList arPlugItem= new ArrayList();

			try
			{
				// Try to fetch all plugin files from "plugins" directory.
				try
				{
					strDir = Path.Combine(Application.StartupPath, "Plugins");
					alDll = new ArrayList(Directory.GetFileSystemEntries(strDir, "*.dll"));
					
					// remove the files that have to be in the root folder
					Hashtable hashtableRemoved = new Hashtable();
					
					// These library files are excluded from loading by exact full path; the match
					// is case-sensitive.
					string str = Path.Combine(strDir, "CommonData.dll");
					hashtableRemoved.Add(str, str);

					str = Path.Combine(strDir, "CommonLib.dll");
					hashtableRemoved.Add(str, str);

					str = Path.Combine(strDir, "DataBaseLibrary.dll");
					hashtableRemoved.Add(str, str);

					str = Path.Combine(strDir, "MobileSync.dll");
					hashtableRemoved.Add(str, str);

					str = Path.Combine(strDir, "PlugIn.dll");
					hashtableRemoved.Add(str, str);

	                foreach (string strPlugFilename in alDll.ToArray())
	                {
	                    if (hashtableRemoved.ContainsKey(strPlugFilename))
	                    {
	                        alDll.Remove(strPlugFilename);
	                    }
	                }
				}
				catch(Exception e)
				{
					throw new PlugListException("failed to get the directory entries from " + strDir, e);
				}

				// Process all plugin files: load and try to find required interfaces.
				foreach (String strPlugFilename in alDll)
				{
					try
					{
						FileInfo objFileInfo = new FileInfo(strPlugFilename);

						// Try loading as .net assembly
						Assem objAssem = new Assem(System.Reflection.Assembly.LoadFrom(strPlugFilename));
					
						objAssem.Filename = strPlugFilename;

						// Try to find the required interfaces
	                    Type [] arTypes = objAssem.FindInterfaces(arInterface);

	                    foreach (System.Type objType in arTypes)
						{
							// Yes: is our plugin
							// Create plugin instance and add to collection
							object obj = objAssem.CreateInstance(objType);
							if (obj != null)
							{
	                            if (OnLoad != null)
	                            {
	                                OnLoad(objFileInfo.Name);
	                            }

	                            PlugItem objPlugItem = new PlugItem();

								objPlugItem.Assem = objAssem;
								objPlugItem.Instance = obj;
								// Only direct subclasses of UserControl are flagged; a type deeper
								// in the hierarchy is not.
								objPlugItem.IsUserControl = objType.BaseType.FullName == "System.Windows.Forms.UserControl";

								// The first type with a given short name is kept. The Host is
								// still set on a duplicate, even though that duplicate is dropped.
								if (!PlugList.Exists(arPlugItem, objPlugItem))
								{
									arPlugItem.Add(objPlugItem);
								}

	                            IPlugBI objIPlugBI = obj as IPlugBI;

	                            if (objIPlugBI != null)
								{
									objIPlugBI.Host = Singleton.Instance.Host;
								}
							}
							else
							{
								throw new PlugListException("Cannot create instance of type " + objType.ToString() + " in assembly " + objAssem.Filename);
							}

							// Set after each instance is created.
							found = true;
						}
					}
					catch(System.BadImageFormatException)
					{
						// Located a native Win32 dll rather than .net assembly
						// Do nothing
					}
					catch(System.Exception e)
					{
						// One of the other plugins failed to initialise
						throw new PlugListException("Error in module " + strPlugFilename, e);
					}
				}
			}
			catch(PlugListException e)
			{
				throw e;
			}
			catch(Exception e)
			{
				throw new PlugListException("Error", e);
			}

			PlugItem[] aobjPlugItem = null;
			object [] aobjPlugs = null;
			
			if (found)
			{
				// Copy the candidates to a new array list which contains only plugins.
				aobjPlugItem = new PlugItem[arPlugItem.Count];
                aobjPlugs = new object[arPlugItem.Count];

				for (int index = 0; index < aobjPlugItem.Length; index++)
				{
                    aobjPlugItem[index] = ((PlugItem)arPlugItem[index]);
                    aobjPlugs[index] = aobjPlugItem[index].Instance;
                }
			}

            // Store the plugin instances, or null if there are no candidates.
            Valmebex.DerivedSite.DerivedSite.M_PlugIns = aobjPlugs;

			// Returns null when no plug-in type was found, never an empty array.
			return aobjPlugItem;
		}
		#endregion
		
		/// <summary>
		/// Sorts the collection alphabetically.
		/// </summary>
		public void Sort()
		{
			InnerList.Sort();
		}

		/// <summary>
		/// Runs all commands in the collection in turn, returning all the results
		/// </summary>
		/// <param name="aobjIn">Input command to execute</param>
		/// <param name="aobjOut">Output command after execution</param>
		/// <returns>True, if successful</returns>
		public bool Executes(PlugCmd aobjIn, out ArrayList aobjOut)
		{
			aobjOut = new ArrayList();
			
			bool blnRet = false;
								    
			try
			{
                string strPlugID = aobjIn.TargetID;
                string strInterface = "";

                // A target that starts with "$" names an interface, and every plug-in that
                // supports it gets the command. Any other non-empty target is matched against
                // PlugID without regard to case. An empty target reaches every plug-in.
                if (strPlugID.Length > 0 && strPlugID[0] == '$')
                {
                    strInterface = strPlugID;
                }
                else
                {
                    strPlugID = strPlugID.ToLower();
                }

				foreach (PlugItem objPlugItem in this.List)
				{
					IPlugBI objIPlugBI = objPlugItem.Instance as IPlugBI;

					if (objIPlugBI != null)
					{
						try
                        {
                            bool bSkipPlugin = false;

                            if (strInterface != "")
                            {
                                // Only a plug-in that is not skipped receives the command.
                                if (!objIPlugBI.Support(strInterface))
                                {
                                    bSkipPlugin = true;
                                }
                            }
                            else if (strPlugID != "")
                            {
                                if (objIPlugBI.PlugID.ToLower() != strPlugID)
                                {
                                    bSkipPlugin = true;
                                };
                            }

                            if (!bSkipPlugin)
                            {
                                // Each plug-in gets its own copy of the command; only copies that
                                // Exec accepts are returned, tagged with DestPlug.
                                PlugCmd objPlugCmd = aobjIn.Clone();
                                if (objIPlugBI.Exec(objPlugCmd))
                                {
                                    blnRet = true;
                                    objPlugCmd.DestPlug = objIPlugBI;
                                    aobjOut.Add(objPlugCmd);
                                }
                            }
						}
						catch(System.ApplicationException e)
						{
							throw e;
						}
						catch(Exception e)
						{
							throw new PlugListException("Error in plugin " + objIPlugBI.PlugID, e);
						}
					}
				}
			}
			catch(System.ApplicationException e)
			{
				throw e;
			}
			catch(Exception e)
			{
				throw new PlugListException("Error in command object " + aobjIn.ToString(), e);
			}
			
			return blnRet;
		}

		/// <summary>
		/// Exactly one plug-in must support "$Database"; zero plug-ins or more than one throws. The
		/// one found is stored as Singleton.Instance.Database.
		/// </summary>
		private void FindDatabase()
		{
			bool blnFound = false;

			try
			{
				foreach(PlugItem objPlugItem in this.List)
				{
					IPlugBI objIPlugBI = objPlugItem.Instance as IPlugBI;

					if(objIPlugBI != null)
					{
						try
						{
							if(objIPlugBI.Support("$Database"))
							{
								if(blnFound)
								{
									throw new PlugListException("Multiple databases have been found: " + 
										objPlugItem.ToString() + 
										" and " + 
										Singleton.Instance.Database.ToString());
								}
								blnFound = true;
								Singleton.Instance.Database = objIPlugBI;
							}
						}
						catch(Exception e)
						{
							throw new PlugListException("FindDatabase error in plug " + objIPlugBI.PlugID, e);
						}
					}
				}
			}
			catch(PlugListException e)
			{
				throw e;
			}
			catch(Exception e)
			{
				throw new PlugListException("Error looking for database plugin", e);
			}

			if(!blnFound)
			{
				throw new PlugListException("No database plugin found");
			}
		}

		/// <summary>
		/// The database plug-in is resolved before any Init call. Plug-ins are initialized in list
		/// order, and the first failure stops the rest. The host's "PostInitAll" command is sent
		/// last.
		/// </summary>
		public void InitAll()
		{
			try
			{
				FindDatabase();

				foreach (PlugItem objPlugItem in this.List)
				{
					IPlugBI objIPlugBI = objPlugItem.Instance as IPlugBI;
					if (objIPlugBI != null)
					{
						try
						{
							objIPlugBI.Init();
						}
						catch(Exception e)
						{
							throw new PlugListException("Init error in plug " + objIPlugBI.PlugID, e);
						}
					}
				}

				PostInitAll();
			}
			catch(PlugListException e)
			{
				throw e;
			}
			catch(Exception e)
			{
				throw new PlugListException("Error initialising plugins", e);
			}
		}

		/// <summary>
		/// Plug-ins are terminated in list order, not in reverse. A failure stops the remaining
		/// Term calls.
		/// </summary>
		public void TermAll()
		{
			try
			{
				foreach (PlugItem objPlugItem in this.List)
				{
					IPlugBI objIPlugBI = objPlugItem.Instance as IPlugBI;
					if (objIPlugBI != null)
					{
						try
						{
							objIPlugBI.Term();
						}
						catch(Exception e)
						{
							throw new PlugListException("Term error in plug " + objIPlugBI.PlugID, e);
						}
					}
				}
			}
			catch(PlugListException e)
			{
				throw e;
			}
			catch(Exception e)
			{
				throw new PlugListException("Error", e);
			}
		}

		private void PostInitAll()
		{
			try
			{
				// The empty target reaches every plug-in.
				PlugCmd objPlugCmd = new PlugCmd(Singleton.Instance.Host, "", "PostInitAll", null);

				Singleton.Instance.Host.Execute(objPlugCmd);
			}
			catch (Exception e)
			{
                throw new PlugListException("PostInitAll error ", e);
			}
		}
	}
}
