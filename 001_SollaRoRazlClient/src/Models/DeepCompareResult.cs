/*
 * Pairs an item Guid and its path with the CompareState from a comparison.
 */
using System;

namespace SollaRo.RazlClient.Models
{
    public class DeepCompareResult
    {
        public Guid ItemId { get; set; }
        public CompareState CompareState { get; set; }
        public string Path { get; set; }
    }
}
