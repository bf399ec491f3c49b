/*
 * Base for field compare-version view models, exposing a FieldCompareState read and written
 * through the inherited managed-value accessors, keyed by property name.
 */
using SollaRo.RazlClient;
using SollaRo.Razl.Support;

namespace SollaRo.Razl.ViewModel.CompareVersions
{
    public class BaseFieldCompareVersionViewModel : AutoBindingObject
    {
        public FieldCompareState CompareState
        {
            get => GetManagedValue<FieldCompareState>(nameof(CompareState));
            set => SetManagedValue(nameof(CompareState), value);
        }
    }
}
