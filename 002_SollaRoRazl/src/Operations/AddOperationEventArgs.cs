/*
 * Event data that carries a queued operation and the side it was taken from.
 */
using System;
using SollaRo.Razl.Models;

namespace SollaRo.Razl.Operations
{
	public class AddOperationEventArgs : EventArgs
	{
		public IOperation Operation { get; set; }
		public Side SourceSide { get; set; }
	}
}
