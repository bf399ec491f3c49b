/*
 * A plain IHistoryItem made only of auto-properties. It raises no change notifications, holds no
 * commands, and never raises its SelectedEvent itself; any values come from whoever sets them.
 */
using System;
using System.Collections.ObjectModel;
using SollaRo.Razl.Models;

namespace SollaRo.Razl.ViewModel
{
    class HistoryItemDataIncomplete : IHistoryItem
    {
        public string Id { get; set; }
        public string Path { get; set; }
        public DateTime Date { get; set; }
        public string Action { get; set; }
        public string User { get; set; }
        public string Language { get; set; }
        public string Version { get; set; }
        public Side Side { get; set; }

        public event EventHandler SelectedEvent;

        public SitecoreItemPairView ItemViewPair { get; set; }

        public ObservableCollection<IHistoryItem> SubItems { get; set; }
    }
}
