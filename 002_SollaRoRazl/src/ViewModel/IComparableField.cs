/*
 * Declares an internal field node with a compare state, an expansion flag, child tree items and a
 * read-only owning item pair.
 */
using System.Collections.ObjectModel;

namespace SollaRo.Razl.ViewModel
{
	internal interface IComparableField
	{
		FieldCompareState CompareState{get;set;}
		ObservableCollection<ISplittableTreeItem> Items{get;}
		bool IsExpanded{get; set;}
		SitecoreItemPairView SitecoreItem{get;}
	}
}
