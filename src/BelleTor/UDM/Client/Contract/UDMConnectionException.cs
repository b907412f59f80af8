/*
 * An exception type that only passes its message and wrapped inner exception on to the base
 * Exception.
 */
using System;

namespace BelleTor.UDM.Client.Contract
{
	public class UDMConnectionException : Exception
    {
		/// <summary>
		/// Equals int.MaxValue; it is internal, so it is visible only inside this assembly.
		/// </summary>
		internal const int ErrorCodeExtendedForUDMDisconnectedSituations = 0x7fffffff;

		/// <summary>
		/// Initializer
		/// </summary>
		public UDMConnectionException(string exceptionMsg, Exception innerException)
			:base(exceptionMsg, innerException)
		{
		}
    }
}
