/*
 * Extends a change detail with a settable Date.
 */
using System;

namespace SollaRo.Razl.ViewModel
{
	public interface IHistoryChangeDetail : IChangeDetail
	{
		DateTime Date{get; set;}
	}
}
