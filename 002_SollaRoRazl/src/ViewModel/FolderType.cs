/*
 * Lists five folder kinds; All is zero and so is the default.
 */
namespace SollaRo.Razl.ViewModel
{
	public enum FolderType
	{
        All,
		Shared,
		Unversioned,
		Properties,
		Versioned
	}
}
