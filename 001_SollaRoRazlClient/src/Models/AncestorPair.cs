/*
 * Pairs an item Guid with its path string, as a plain data holder.
 */
using System;

namespace SollaRo.RazlClient.Models
{
    public class AncestorPair
    {
        public Guid Id { get; set; }
        public string Path { get; set; }
    }
}
