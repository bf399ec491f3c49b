/*
 * Declares an operation that executes through an IThreadDispatcher between a source and a target
 * connector, each paired with its connection model. It carries a WPF Inline collection as its
 * description, along with progress, failure and move-enabled flags. It raises events for removal,
 * selection change, moving up or down, and status. OnCancel has the EventHandler signature, so it
 * can be attached directly to an EventHandler event.
 */
using System;
using System.Windows.Documents;
using System.Collections.Generic;
using SollaRo.Razl.Services;
using System.Collections.ObjectModel;
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.Models;
using SollaRo.Razl.ViewModel;
namespace SollaRo.Razl.Operations
{
	public interface IOperation
	{
		ObservableCollection<Inline> Description
		{
			get;
		}

		void Execute(IThreadDispatcher dispatcher);
		bool IsSelected
		{
			get;
			set;
		}


		ISitecoreConnector SourceConnection
		{
			get;
			set;
		}

		SitecoreConnectionModel SourceConnectionDetails
		{
			get;
			set;
		}

		ISitecoreConnector TargetConnection
		{
			get;
			set;
		}

		SitecoreConnectionModel TargetConnectionDetails
		{
			get;
			set;
		}

		event EventHandler Remove;
		event EventHandler SelectedChanged;
		event EventHandler MoveUp;
		event EventHandler MoveDown;
		event StatusHandler StatusChange;
		int Progress
		{
			get;
			set;
		}
		bool OperationFailed
		{
			get;
			set;
		}
		bool MoveUpEnabled
		{
			get;
			set;
		}
		bool MoveDownEnabled
		{
			get;
			set;
		}
		bool IsLastOperationSelected
		{
			get;
			set;
		}
		/// <summary>
		/// The list is get-only, so callers add Guids to it rather than replacing it.
		/// </summary>
		List<Guid> AdditionalItemsToRefresh
		{
			get;
		}
		void OnCancel(object sender, EventArgs e);
		bool RequiredDuplicateCheck { get; set; }
        bool LightningMode { get; set; }
        Guid ItemId { get; set; }
	}
}
