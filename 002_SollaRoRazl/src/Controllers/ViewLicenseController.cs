using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using SollaRo.Razl.Domain;
using SollaRo.Razl.DomainImpl;
using SollaRo.Razl.Models;
using SollaRo.Razl.Services;
using SollaRo.Razl.Support;
using SollaRo.Razl.Windows;

namespace SollaRo.Razl.Controllers
{
    /// <summary>
    /// Controller for view license dialog.
    /// </summary>
    public class ViewLicenseController
    {
        /// <summary>
        /// License store.
        /// </summary>
        private IRazlLicenseInfoStore _lis;

        /// <summary>
        /// The data model.
        /// </summary>
        /// <value>The model.</value>
        public ViewLicenseModel Model { get; private set; }

        /// <summary>
        /// Gets or sets the update license command.
        /// </summary>
        /// <value>The update license.</value>
        public RelayCommand UpdateLicense { get; private set; }

        /// <summary>
        /// Gets or sets the cancel command.
        /// </summary>
        public RelayCommand Cancel { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewLicenseController"/> class.
        /// </summary>
        public ViewLicenseController(IRazlLicenseInfoStore lis)
        {
            // InitModel reads from the store, so the store must be assigned before it runs.
            _lis = lis;
            this.Model = new ViewLicenseModel();
            this.InitModel(this.Model);

            // In the designer these placeholders overwrite whatever the store returned, so the
            // bound fields show text.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                Model.ProductOwner = "Test";
                Model.LicenseKey = "Test";
            }

            UpdateLicense = new RelayCommand(DoUpdateLicense);
            Cancel = new RelayCommand(DoCancel);
        }

        /// <summary>
        /// Updates the license.
        /// </summary>
        private void DoUpdateLicense()
        {
            // Only owner and key go back to the store; Version is display-only. Nothing is
            // validated here.
            _lis.ProductOwner = Model.ProductOwner;
            _lis.LicenseKey = Model.LicenseKey;
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        private void DoCancel()
        {
            Model.Cancelled = true;
        }

        /// <summary>
        /// Inits the model.
        /// </summary>
        /// <param name="model">The model.</param>
        private void InitModel(ViewLicenseModel model)
        {
            model.LicenseKey = _lis.LicenseKey;
            model.ProductOwner = _lis.ProductOwner;

            // Version is the ProductVersion of the file that holds the executing assembly.
            model.Version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion;
        }

        /// <summary>
        /// Shows the license dialog.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <returns></returns>
        public static bool ShowLicenseDialog(Window owner, IRazlLicenseInfoStore lis)
        {
            var controller = new ViewLicenseController(lis);
            var dlg = new ViewLicense { DataContext = controller, Owner = owner };
            dlg.ShowDialog();
            // True only if the Cancel command ran. Closing the window any other way returns false.
            return controller.Model.Cancelled;
        }
    }
}
