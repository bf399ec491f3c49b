using System.Linq;
using System.Windows;
using SollaRo.Razl.Models;
using SollaRo.Razl.Settings;
using SollaRo.Razl.Support;
using SollaRo.Razl.Windows;
using System.IO;
using SollaRo.Razl.DomainImpl;
using System.Windows.Forms;

namespace SollaRo.Razl.Controllers
{
    /// <summary>
    /// Controller for the Settings dialog
    /// </summary>
    internal class SettingsController
    {
        /// <summary>
        /// Handle to dialog form
        /// </summary>
        private Windows.Settings _dlg;

        /// <summary>
        /// Reference to settings object
        /// </summary>
        private readonly RazlSettings _settings;

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        public SettingsModel Model { get; set; }

        /// <summary>
        /// Gets the ok command.
        /// </summary>
        /// <value>The ok command.</value>
        public RelayCommand OkCommand { get; private set; }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        /// <value>The cancel command.</value>
        public RelayCommand CancelCommand { get; private set; }

        /// <summary>
        /// Gets the select log directory command.
        /// </summary>
        /// <value>The select log directory command.</value>
        public RelayCommand SelectLogDirectoryCommand { get; private set; }

        /// <summary>
        /// Gets the view license command.
        /// </summary>
        /// <value>The view license command.</value>
        public RelayCommand ViewLicense { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsController"/> class.
        /// </summary>
        public SettingsController() : this(Properties.Settings.Default.Razl)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsController"/> class.
        /// </summary>
        /// <param name="settings">The settings.</param>
        public SettingsController(RazlSettings settings)
        {
            // With null settings the model keeps its defaults.
            _settings = settings;

            this.OkCommand = new RelayCommand(this.OnOk);
            this.CancelCommand = new RelayCommand(this.OnCancel);
            this.SelectLogDirectoryCommand = new RelayCommand(this.OnSelectLogDirectory);
            this.ViewLicense = new RelayCommand(this.OnViewLicense);

            this.Model = new SettingsModel();
            // The model is a copy, so edits in the dialog leave the settings alone until OK passes
            // its checks.
            if (_settings != null)
            {
                Model.UseTLS12 = _settings.UseTLS12;
                Model.LogFolder = _settings.LoggingSettings.LogFolder;
                Model.HistoryEnginePeriod = _settings.HistoryEnginePeriod;
                Model.CreateNewLogAtStart = _settings.LoggingSettings.CreateNewLogAtStart;
                Model.IgnoreFieldTypeDifferences = _settings.IgnoreFieldTypeDifferences;
            }
        }

        /// <summary>
        /// Handles the <see cref="E:ViewLicense" /> event.
        /// </summary>
        private void OnViewLicense()
        {
            // SingleOrDefault throws InvalidOperationException if more than one window reports
            // IsActive. It gives null when none does.
            var owner = System.Windows.Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive);

            //This controller is used from the ViewSettings screen and the main Preferences menu.  From the screen, there is no MainWindow and
            //the current screen is passed in.  From the main menu, we don't want to pass in the preferences screen as the owner as it needs to be
            //closed when the license dialog is closed and so we pass in null and need to get the MainWindow screen from the application.
            ViewLicenseController.ShowLicenseDialog(owner ?? System.Windows.Application.Current.MainWindow, new RazlLicenseInfoStore());

            // The fallback means validation always gets a window, even when no window is active.
            if (owner == null)
                owner = System.Windows.Application.Current.MainWindow;

            // Validation runs whether the licence dialog was cancelled or not; its result is
            // ignored.
            SollaRo.Razl.Support.RazlLicenseSupport.ValidateRazlLicense(owner);
        }


        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public bool? ShowDialog(Window owner)
        {
            _dlg = new Windows.Settings();
            _dlg.DataContext = this;
            _dlg.Owner = owner;
            return _dlg.ShowDialog();
        }

        /// <summary>
        /// Handles the case where the user clicks Ok.
        /// </summary>
        public void OnOk()
        {
            // A null, empty or missing folder fails here. On any failed check the dialog stays
            // open and no setting changes.
            if (!Directory.Exists(this.Model.LogFolder))
            {
                Utility.ShowMessage(Strings.ERROR_LogFolderDoesntExist, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Write access is checked only after existence, so a missing folder always gets the
            // existence message.
            if (!Utility.HasWriteAccessToFolder(this.Model.LogFolder))
            {
                Utility.ShowMessage(Strings.ERROR_NoWriteAccessToLogFolder, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Settings are written only after both folder checks pass.
            _settings.LoggingSettings.LogFolder = this.Model.LogFolder;
            _settings.HistoryEnginePeriod = this.Model.HistoryEnginePeriod;
            _settings.UseTLS12 = this.Model.UseTLS12;
            _settings.LoggingSettings.CreateNewLogAtStart = this.Model.CreateNewLogAtStart;
            _settings.IgnoreFieldTypeDifferences = this.Model.IgnoreFieldTypeDifferences;

            _dlg.Close();
        }

        /// <summary>
        /// Handles the case where the user clicks Cancel.
        /// </summary>
        public void OnCancel()
        {
            _dlg.Close();
        }

        /// <summary>
        /// Performs a directory selection.
        /// </summary>
        public void OnSelectLogDirectory()
        {
            // This is a Windows Forms dialog. It starts at the current folder, and only OK
            // replaces it; cancelling keeps the old value.
            var dlg = new FolderBrowserDialog();
            dlg.SelectedPath = this.Model.LogFolder;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.Model.LogFolder = dlg.SelectedPath;
            }
        }
    }
}
