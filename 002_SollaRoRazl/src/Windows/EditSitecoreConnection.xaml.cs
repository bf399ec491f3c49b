using System;
using System.Windows;
using SollaRo.Razl.Support;

namespace SollaRo.Razl.Windows {

	/// <summary>
	///   Interaction logic for EditSitecoreConnection.xaml
	/// </summary>
    public partial class EditSitecoreConnection
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="EditSitecoreConnection" /> class.
        /// </summary>
        public EditSitecoreConnection()
        {
            // XAML load errors are logged as fatal and shown to the user instead of thrown, so the
            // constructor always returns an instance.
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                Utility.Log.Fatal("failed to open EditSitecoreConnection", ex);
                Utility.ShowMessage(ex.Message, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
    }
}
