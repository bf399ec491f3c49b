/*
 * Names three newer-side states; Neither is zero and so is the default.
 */
namespace SollaRo.Razl.ViewModel
{
	public enum NewerItemSideState
	{
		Neither,
		LeftNewer,
		RightNewer,
	}
}
