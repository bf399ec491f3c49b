/*
 * Treats two item pairs as equal when their ItemId values match, and hashes on ItemId alone to
 * agree.
 */
using System.Collections.Generic;

namespace SollaRo.Razl.ViewModel
{
	internal class SitecoreItemComparer : IEqualityComparer<SitecoreItemPair>
	{
		public bool Equals(SitecoreItemPair x, SitecoreItemPair y)
		{
			return x.ItemId == y.ItemId;
		}

		public int GetHashCode(SitecoreItemPair obj)
		{
			return obj.ItemId.GetHashCode();
		}
	}
}
