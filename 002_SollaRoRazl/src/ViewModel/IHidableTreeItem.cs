/*
 * Declares a single settable flag that marks a tree item as hidable.
 */
namespace SollaRo.Razl.ViewModel
{
	public interface IHidableTreeItem
	{
		bool IsHidable{get; set;}
	}
}
