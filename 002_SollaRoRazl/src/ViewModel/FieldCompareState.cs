/*
 * Lists nine field comparison outcomes; Same is zero and so is the default.
 */
namespace SollaRo.Razl.ViewModel
{
	public enum FieldCompareState
	{
		Same,
		Different,
		LeftMissing,
		RightMissing,
		TypesDifferent,
		LeftUnavailable,
		RightUnavailable,
		Attachment,
        Empty
	}
}
