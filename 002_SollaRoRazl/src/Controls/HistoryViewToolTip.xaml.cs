using System.Windows.Controls;

namespace SollaRo.Razl.Controls
{
    /// <summary>
    /// Interaction logic for HistoryViewToolTip.xaml
    /// </summary>
    public partial class HistoryViewToolTip : UserControl
    {
        /// <summary>
        /// Builds the tooltip content defined in XAML.
        /// </summary>
        public HistoryViewToolTip()
        {
            InitializeComponent();
        }
    }
}
