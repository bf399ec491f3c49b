namespace SollaRo.RazlClient.Models
{
    /// <summary>
    /// Selects which part of an item's fields a compare or copy works on; All covers every part.
    /// </summary>
    public enum FolderType
    {
        /// <summary>
        /// No part chosen: the default, which the Copy-RazlItemVersion cmdlet does not send.
        /// </summary>
        Final,
        All,

        Shared,
        Unversioned,
        Properties,
        Versioned
    }
}
