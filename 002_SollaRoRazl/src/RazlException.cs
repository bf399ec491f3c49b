/*
 * Application exception carrying a message and, optionally, the exception that caused it.
 */
using System;

namespace SollaRo.Razl
{
	public class RazlException : Exception
	{
		public RazlException(string message) : base(message)
		{
		}

		public RazlException(string message, Exception ex) : base(message, ex)
		{
		}
	}
}
