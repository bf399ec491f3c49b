/*
 * Two history items are equal when their Id strings match. A null Id hashes to 0.
 */
using System.Collections.Generic;

namespace SollaRo.Razl.ViewModel
{
    class HistoryItemComparer : IEqualityComparer<IHistoryItem>
    {
        public bool Equals(IHistoryItem x, IHistoryItem y)
        {
            return x.Id == y.Id;
        }

        public int GetHashCode(IHistoryItem obj)
        {
            return obj.Id == null ? 0 : obj.Id.GetHashCode();
        }
    }
}
