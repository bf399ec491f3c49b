/*
 * Lists ten item comparison states; Unknown is zero and so is the default.
 */
namespace SollaRo.Razl.ViewModel
{
	public enum ItemCompareState
	{
		Unknown,
		Same,
		Different,
		LeftMissing,
		RightMissing,
		LeftDisconnected,
		RightDisconnected,
		MovedOnRight,
		MovedOnLeft,
		Changed,
	}
}
