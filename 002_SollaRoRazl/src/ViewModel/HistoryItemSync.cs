/*
 * Pairs a display name with the command it invokes.
 */
using System.Windows.Input;

namespace SollaRo.Razl.ViewModel
{
    public class HistoryItemSync
    {
        public string Name { get; set; }

        public ICommand Command { get; set; }
    }
}
