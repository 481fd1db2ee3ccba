using System;

namespace PWMain
{
	/// <summary>
	/// Plug host exception.
	/// </summary>
	public class PlugHostException : System.ApplicationException
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="astrMessage">Message</param>
		public PlugHostException(string astrMessage) : base(astrMessage)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="astrMessage">Message</param>
		/// <param name="ainnerException">Inner exception</param>
		public PlugHostException(string astrMessage, Exception ainnerException) : base(astrMessage, ainnerException)
		{
		}
	}
}
