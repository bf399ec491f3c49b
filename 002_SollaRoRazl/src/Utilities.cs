using System;
using System.Collections.Generic;
using System.Linq;
using SollaRo.Razl.ViewModel;

namespace SollaRo.Razl
{
    /// <summary>
    /// Licence and tree look-ups shared by the command line, the controllers and the view models.
    /// </summary>
    internal static class Utilities
    {
        /// <summary>
        /// True when a licence is installed and activated; silent shows no licensing forms.
        /// </summary>
        public static bool CheckLicense(bool silent)
        {
            using (var context = new LicenseContext(silent))
            {
                return context.IsActivated;
            }
        }

        /// <summary>
        /// The first pair with the given id in the tree below root, root included; null when none.
        /// </summary>
        public static SitecoreItemPairView FindItem(SitecoreItemPairView root, Guid itemId)
        {
            return FindItems(root, itemId).FirstOrDefault();
        }

        /// <summary>
        /// Every pair with the given id in the tree below root, root included, depth first.
        /// </summary>
        public static IEnumerable<SitecoreItemPairView> FindItems(SitecoreItemPairView root, Guid itemId)
        {
            if (root == null)
                yield break;
            if (root.ItemId == itemId)
                yield return root;
            foreach (var child in root.Items.OfType<SitecoreItemPairView>())
            {
                foreach (var found in FindItems(child, itemId))
                    yield return found;
            }
        }
    }
}
