using System;
using System.Collections.ObjectModel;
using SollaRo.Razl.Models;

namespace SollaRo.Razl.ViewModel
{
    /// <summary>
    /// Shape of one history entry: id, path, timestamp, action, user, language, version and side,
    /// plus the linked item pair, child entries and a selection event.
    /// </summary>
    public interface IHistoryItem
    {
        string Id { get; set; }
        string Path { get; set; }
        DateTime Date { get; set; }
        string Action { get; set; }
        string User { get; set; }
        string Language { get; set; }
        string Version { get; set; }
        Side Side { get; set; }

        event EventHandler SelectedEvent;

        SitecoreItemPairView ItemViewPair { get; set; }

        ObservableCollection<IHistoryItem> SubItems { get; set; }
    }
}
