/*
 * Declares a tree node with double left and right column widths, a string right margin, three
 * flags and child nodes of the same type.
 */
using System.Collections.ObjectModel;

namespace SollaRo.Razl.ViewModel
{
	public interface ISplittableTreeItem : ISitecoreItem
	{
		double LeftColumnWidth{get;set;}
		double RightColumnWidth{get;set;}

		string RightColumnMargin{get;set;}

		bool IsExpanded{get;set;}
		bool IsSelected{get;set;}
        bool IsInOperationList{get;set;}

		ObservableCollection<ISplittableTreeItem> Items{get;}
	}
}
