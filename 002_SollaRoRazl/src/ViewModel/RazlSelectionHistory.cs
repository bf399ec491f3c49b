/*
 * A selection history entry that pairs an item path, kept through managed-value accessors, with a
 * plain-property SitecoreItemPairView.
 */
using SollaRo.Razl.Support;

namespace SollaRo.Razl.ViewModel
{
    public class RazlSelectionHistory : DependentBindingObject
    {
        public string ItemPath
        {
            get => GetManagedValue<string>(nameof(ItemPath));
            set => SetManagedValue(nameof(ItemPath), value);
        }

        public SitecoreItemPairView SelectedItem { get; set; }
    }
}
