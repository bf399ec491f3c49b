using System;
using System.Windows;
using SollaRo.Razl.Support;
using SollaRo.Razl.ViewModel;

namespace SollaRo.Razl.Windows {
  
	/// <summary>
	///   Interaction logic for AddNewSitecoreConnectionWizard.xaml
	/// </summary>
    public partial class AddNewSitecoreConnectionWizard
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="AddNewSitecoreConnectionWizard" /> class.
        /// </summary>
        public AddNewSitecoreConnectionWizard()
        {
            // A failure while building the wizard's XAML is logged and shown in a message box. The
            // caller still receives the wizard object.
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                Utility.Log.Fatal("failed to open AddNewSitecoreConnectionWizard", ex);
                Utility.ShowMessage(ex.Message, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
    }
}
