/*
 * Carries a status message string, set at construction, to event handlers.
 */
using System;

namespace SollaRo.Razl.ViewModel
{
	public class StatusEventArgs: EventArgs
	{
		public string Message {get;set;}
		public StatusEventArgs(string message)
		{
			Message = message;
		}
	}
}
