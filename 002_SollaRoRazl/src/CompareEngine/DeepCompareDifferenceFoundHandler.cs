/*
 * Declares the delegate shape for handlers of DeepCompareDifferenceFoundEventArgs.
 */
namespace SollaRo.Razl.CompareEngine
{
	public delegate void DeepCompareDifferenceFoundHandler(object sender, DeepCompareDifferenceFoundEventArgs args);
}
