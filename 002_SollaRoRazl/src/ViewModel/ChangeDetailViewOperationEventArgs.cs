/*
 * Event data naming the Side a change-detail operation targets.
 */
using System;

namespace SollaRo.Razl.ViewModel
{
	public class ChangeDetailViewOperationEventArgs : EventArgs
	{
		public SollaRo.Razl.Models.Side SelectedSide { get; set; }

	}
}
