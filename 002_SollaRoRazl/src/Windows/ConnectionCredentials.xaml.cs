using System.Windows;

namespace SollaRo.Razl.Windows
{
    /// <summary>
    /// Interaction logic for ConnectionCredentials.xaml
    /// </summary>
    public partial class ConnectionCredentials : Window
    {
        /// <summary>
        /// Only initializes the XAML; the data context comes from whoever opens the window.
        /// </summary>
        public ConnectionCredentials()
        {
            InitializeComponent();
        }
    }
}
