using System;

namespace PWMain
{
	/// <summary>Exception class for error in plugin collection.</summary>
	public class PlugListException: System.ApplicationException
	{
		/// <summary>Constructor.</summary>
		/// <param name="astrMessage">Message</param>
		public PlugListException(string astrMessage) : base(astrMessage)
		{
		}
		/// <summary>Constructor.</summary>
		/// <param name="astrMessage">Message</param>
		/// <param name="ainnerException">Inner exception</param>
		public PlugListException(string astrMessage, Exception ainnerException) : base(astrMessage, ainnerException)
		{
		}
	}
}
