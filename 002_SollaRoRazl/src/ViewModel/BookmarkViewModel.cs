/*
 * A bookmark view model that pairs a path, held through the inherited managed-value accessors,
 * with a plain item Guid.
 */
using System;

namespace SollaRo.Razl.ViewModel
{
    public class BookmarkViewModel : BookmarkBaseViewModel
    {
        public string BookmarkPath
        {
            get => GetManagedValue<string>(nameof(BookmarkPath));
            set => SetManagedValue(nameof(BookmarkPath), value);
        }

        public Guid BookmarkItemId { get; set; }
    }
}
