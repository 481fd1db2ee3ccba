namespace PrimeWorks.PlugIn
{
	/// <summary>
	/// A command sent from one plug-in to another through the host. The command name is held
	/// in lower case.
	/// </summary>
	public class PlugCmd
	{
		private IPlugBI m_objSource;
		private string m_strTargetID;
		private string m_strCmd;
		private object m_objArgIn;
		private object m_objArgOut;
		private IPlugBI m_objDestPlug;

		/// <summary>Constructor.</summary>
		/// <param name="source">sending plug-in</param>
		/// <param name="targetID">PlugID, "$Interface" or "" for every plug-in</param>
		/// <param name="cmd">command name</param>
		/// <param name="argIn">command argument</param>
		public PlugCmd(IPlugBI source, string targetID, string cmd, object argIn)
		{
			m_objSource = source;
			m_strTargetID = targetID;
			m_strCmd = (cmd == null) ? null : cmd.ToLower();
			m_objArgIn = argIn;
		}

		public string Cmd { get { return m_strCmd; } }
		public string TargetID { get { return m_strTargetID; } }
		public object ArgIn { get { return m_objArgIn; } }
		public object ArgOut { get { return m_objArgOut; } set { m_objArgOut = value; } }
		/// <summary>The plug-in that accepted this copy of the command.</summary>
		public IPlugBI DestPlug { get { return m_objDestPlug; } set { m_objDestPlug = value; } }

		/// <summary>Returns a copy of all fields.</summary>
		public PlugCmd Clone()
		{
			return (PlugCmd)MemberwiseClone();
		}

		public override string ToString()
		{
			return "'" + m_strCmd + "' to '" + m_strTargetID + "'";
		}
	}
}
