/*
 * Declares the read-only item Guid that the other item interfaces build on.
 */
using SollaRo.Razl.Models;
using System;

namespace SollaRo.Razl.ViewModel
{
	public interface ISitecoreItem
	{
		Guid ItemId
		{
			get;
		}
	}
}
