/*
 * Lists eight operation kinds, and their declaration order fixes the values zero to seven.
 */
namespace SollaRo.Razl.CommandLine
{
	public enum SupportedOperations
	{
		CopyHistory,
		CopyAll,
		CopyItem,
		CopyVersion,
		DeleteItem,
		MoveItem,
		SetFieldValue,
		SetPropertyValue
	}
}
