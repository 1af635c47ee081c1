using System;

namespace ReaderInterface
{
	/// <summary>
	/// Summary description for MifareException.
	/// </summary>
	public class MifareException : Exception
	{
		/// <summary>
		/// Carries only the message text from MifareExceptionMessages.
		/// </summary>
		public MifareException(string message) : base(message)
		{
		}
	}
}
