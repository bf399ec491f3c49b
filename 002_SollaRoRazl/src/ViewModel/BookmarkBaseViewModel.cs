/*
 * Empty base type for bookmark view models; all behaviour comes from DependentBindingObject.
 */
using SollaRo.Razl.Support;

namespace SollaRo.Razl.ViewModel
{
    public class BookmarkBaseViewModel : DependentBindingObject
    {
    }
}
