/*
 * Names two sides; Left is zero and so is the default value.
 */
namespace SollaRo.Razl.Models
{
	public enum Side
	{
		Left,
		Right,
	}
}
