/*
 * Declares settable flags for a pending cancel and a completed cancel.
 */
namespace SollaRo.Razl
{
	public interface ICancelable
	{
		bool CancelPending
		{
			get;
			set;
		}

		bool CancelComplete
		{
			get;
			set;
		}
	}
}
