/*
 * Names two ignore kinds; Language is zero and so is the default.
 */
namespace SollaRo.Razl.ViewModel
{
	public enum CompareIgnoreType
	{
        Language,
        Field,
	}
}
