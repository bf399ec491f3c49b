/*
 * Plain record of one change-history entry: the item and language, the action, when and by whom it
 * happened, and the version and path.
 */
using System;

namespace SollaRo.RazlClient.Models
{
    public class ChangeHistoryDetails
    {
        public Guid Id { get; set; }
        public string Language { get; set; }
        public string Action { get; set; }
        public DateTime Created { get; set; }
        public string Username { get; set; }
        public int Version { get; set; }
        public string Path { get; set; }
    }
}
