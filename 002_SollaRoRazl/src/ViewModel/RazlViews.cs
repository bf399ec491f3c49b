/*
 * Names four views; Compare is zero and so is the default.
 */
namespace SollaRo.Razl.ViewModel
{
	public enum RazlViews
	{
		Compare,
		ChangeDetails,
		HistoryLeft,
		HistoryRight,
	}
}
