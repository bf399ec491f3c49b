/*
 * Event data for one difference found by the deep compare: the item id, a path to show and the
 * kind of difference.
 */
using System;
using SollaRo.Razl.ViewModel;

namespace SollaRo.Razl.CompareEngine
{
    public class DeepCompareDifferenceFoundEventArgs : EventArgs
    {
        public Guid ItemId { get; set; }

        public string Path { get; set; }

        public ItemCompareState CompareState { get; set; }
    }
}
