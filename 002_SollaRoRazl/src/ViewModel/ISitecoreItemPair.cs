/*
 * Adds separate left and right parent Guids and paths to the single inherited ItemId.
 */
using SollaRo.Razl.Models;
using System;

namespace SollaRo.Razl.ViewModel
{
	public interface ISitecoreItemPair : ISitecoreItem
	{
		Guid LeftParentId
		{
			get;
		}
		Guid RightParentId
		{
			get;
		}
		string RightPath
		{
			get;
		}
		string LeftPath
		{
			get;
		}

	}
}
