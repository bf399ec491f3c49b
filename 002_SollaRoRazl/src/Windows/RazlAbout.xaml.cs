using System;
using System.Windows;
using SollaRo.Razl.Support;

namespace SollaRo.Razl.Windows
{
    /// <summary>
    /// Interaction logic for RazlAbout.xaml
    /// </summary>
    public partial class RazlAbout
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RazlAbout"/> class.
        /// </summary>
        public RazlAbout()
        {
            // A failure to build the About window is logged and shown to the user instead of
            // propagating to the caller.
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                Utility.Log.Fatal("failed to open RazlAbout", ex);
                Utility.ShowMessage(ex.Message, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
    }
}
