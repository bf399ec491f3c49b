/*
 * Pairs an item's Guid with its path as plain settable data.
 */
using System;

namespace SollaRo.Razl.Models
{
	public class AncestorPair
	{
		public Guid Id { get; set; }
		public string Path { get; set; }
	}
}
