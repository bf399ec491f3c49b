namespace SollaRo.RazlClient.Models
{
    /// <summary>
    /// Selects which part of an item's fields a compare or copy works on; All covers every part.
    /// </summary>
    public enum FolderType
    {
        All,

        Shared,
        Unversioned,
        Properties,
        Versioned
    }
}
