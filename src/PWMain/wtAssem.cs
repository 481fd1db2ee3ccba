/*
 * Wraps a loaded assembly so that callers can find its public, non-abstract types that implement
 * interfaces given by namespace-qualified name, and can instantiate such types. Each failure is
 * reported as an AssemException that wraps the original error with a localized message.
 * FindInterfaces checks each candidate type through CFGetInterface, and CreateInstance resolves a
 * type by full name inside the same wrapped assembly.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Resources;

namespace PWMain
{	
	/*****************************************************
	* File Name:		wtAssem.cs
	* Description:		Assem에 대한 사용자 Exception 
	*****************************************************/	
	public class AssemException : ApplicationException
	{
		public AssemException(string astrMessage) : base(astrMessage)
		{
		}
		public AssemException(string astrMessage, Exception ainnerException)
			: base(astrMessage, ainnerException)
		{
		}
	}
	/*****************************************************
	* File Name:		wtAssem.cs
	* Description:		실행되는 Assembly를 지정하여, 해당 Assembly 안에
	*					지정된 Interface를 상속받은 클래스를 검색하여 
	*					리스트를 반환한다.
	*****************************************************/
	public class Assem
	{
		private static ResourceManager resourceManager = new ResourceManager("PrimeWorks.Language", Assembly.GetExecutingAssembly());

		private System.Reflection.Assembly mobjInstance; 
		private string mstrFilename;
		public Assem(System.Reflection.Assembly aobjInst)
		{
			mobjInstance = aobjInst;		
		}
		public string AssemName
		{
			get {return mobjInstance.FullName.ToString().Split(',')[0];}
		}
		public System.Reflection.Assembly Assembly
		{
			get{return mobjInstance;}
		}

		public Type[] FindInterfaces(string astrInterface)
		{
			return FindInterfaces(new string[] {astrInterface});
		}
		public string Filename
		{
			get{return mstrFilename;}
			set{mstrFilename = value;}
		}
		public Type[] FindInterfaces(string[] astrInterface)
		{
			ArrayList l_arlPlugIn = new ArrayList();
			Type[] l_typRet;
			try
			{
				Type[] l_typ = mobjInstance.GetTypes();
				foreach(Type l_typtemp in l_typ)
				{
					try 
					{
						// IsPublic is false for nested types, so they are skipped even when they
						// are declared public.
						bool l_blnPublic = l_typtemp.IsPublic;
						// Interfaces count as abstract. Only public, non-abstract, non-nested
						// types go on to the name check.
						bool l_blnAbstract = ((l_typtemp.Attributes & TypeAttributes.Abstract) == TypeAttributes.Abstract);
						if (l_blnPublic && (!l_blnAbstract))
						{
							// A type is added once per matching name, so a type implementing two
							// of the requested interfaces appears twice in the result.
							foreach(string str in astrInterface)
							{
								if (CFGetInterface(l_typtemp, str, true) != null)
									l_arlPlugIn.Add(l_typtemp);
							}
						} // end if
					}
					catch (System.Exception exc)
					{
						// A failure here is wrapped with the type name, and as it passes through
						// the outer catch it is wrapped again with the requested interface names.
						throw new AssemException
							(string.Format("{0} {1}",
							resourceManager.GetString("srErrorprocessingtype"),	// 타입 처리의 오류
							l_typtemp.ToString()), exc);
					}
				}
			}
			catch(System.Exception exc)
			{
				throw new AssemException(
					string.Format("{0} {1}", resourceManager.GetString("srErrorlookingforinterface"),	// 검색 인터페이스 중에 오류
					string.Join(", ", astrInterface)), exc);
			}

			l_typRet = new Type[l_arlPlugIn.Count];			
			
			for(int i = 0; i < l_arlPlugIn.Count; i++)
			{
				l_typRet[i] = (System.Type)l_arlPlugIn[i];
			}
			
			return l_typRet;
		}

		/// <summary>
		/// Compares the requested name with Namespace + "." + Name of each implemented interface,
		/// ignoring case as requested, so "Ns.IFoo" matches while a bare "IFoo" does not; returns
		/// the first match, or null.
		/// </summary>
		private Type CFGetInterface(Type aobjType, string astrInterface, bool abolIgnoreCase)
		{
			// "[all]" stands in the error message when GetInterfaces itself throws before any
			// interface is visited.
			string l_strInterfaceName = "[all]";
			try
			{
				Type[] l_typ = aobjType.GetInterfaces();
				foreach(Type l_typt in l_typ)
				{
					l_strInterfaceName = l_typt.Name;
					string l_strInterfaceFullName = l_typt.Namespace+"."+l_typt.Name;
					if(string.Compare(astrInterface, l_strInterfaceFullName, abolIgnoreCase) == 0)
					{
						return l_typt;
					}
				}
			}
			catch(System.Exception exc)
			{
				throw new AssemException(
					string.Format("{0} {1} {2} {3}",
					resourceManager.GetString("srErrorfindinginterface"),	// 인터페이스 찾기 오류
					astrInterface,
					resourceManager.GetString("srintype"),
					l_strInterfaceName), exc);
			}
			return null;
		}
		public object CreateInstance(Type atypType)
		{
			Type typPlugInType;
			object l_Plugin_Instance = null;

			try
			{
				// The type is looked up again by full name in the wrapped assembly, so it resolves
				// there even when atypType came from elsewhere. If no such type exists, null is
				// returned, and Activator needs a public parameterless constructor.
				typPlugInType = mobjInstance.GetType(atypType.FullName);
				if(typPlugInType != null)
				{
					l_Plugin_Instance = Activator.CreateInstance(typPlugInType);
				}//end if
			}
			catch(System.Exception exc)
			{
				throw new AssemException(
					string.Format("{0} {1}",
					resourceManager.GetString("srErrorwithtype"),	//type 오류
					atypType.FullName), exc);
			}
			return l_Plugin_Instance;
		}
	}//class end
}
