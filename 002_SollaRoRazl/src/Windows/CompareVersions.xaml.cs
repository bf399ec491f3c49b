using System.Windows;

namespace SollaRo.Razl.Windows
{
    /// <summary>
    /// Interaction logic for CompareVersions.xaml
    /// </summary>
    public partial class CompareVersions : Window
    {
        /// <summary>
        /// Only initializes the XAML; the data context comes from whoever opens the window.
        /// </summary>
        public CompareVersions()
        {
            InitializeComponent();
        }
    }
}
