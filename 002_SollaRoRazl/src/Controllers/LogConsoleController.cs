using System;
using System.IO;
using System.Text;
using System.Windows;
using SollaRo.Razl.Logging;
using SollaRo.Razl.Models;
using SollaRo.Razl.Support;
using Microsoft.Win32;
using SollaRo.Razl.Windows;
using SollaRo.Razl.DomainImpl;
using SollaRo.Razl.Services;

namespace SollaRo.Razl.Controllers
{
    /// <summary>
    /// Controller for Log Console
    /// </summary>
    internal class LogConsoleController
    {
        /// <summary>
        /// Only allow one window
        /// </summary>
        private static bool _isOpen;

        /// <summary>
        /// Store logging events as we go
        /// </summary>
        private StringBuilder _log = new StringBuilder();

        /// <summary>
        /// Dialog handle
        /// </summary>
        private LogConsole _dlg;

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        public LogConsoleModel Model { get; set; }

        /// <summary>
        /// Gets or sets the save log command.
        /// </summary>
        /// <value>The save log command.</value>
        public RelayCommand SaveLogCommand { get; set; }

        /// <summary>
        /// Gets or sets the save settings event.
        /// </summary>
        /// <value>The save settings.</value>
        public EventHandler SaveSettings;

        /// <summary>
        /// Gets or sets the width.
        /// Managed through the LogConsoleModel object's properties
        /// </summary>
        /// <value>The width.</value>
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// Managed through the LogConsoleModel object's properties
        /// </summary>
        /// <value>The height.</value>
        public double Height { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to reset the view to always show the last item.
        /// Managed through the LogConsoleModel object's properties
        /// </summary>
        /// <value><c>true</c> if [follow end]; otherwise, <c>false</c>.</value>
        public bool FollowEnd { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LogConsoleController"/> class.
        /// </summary>
        public LogConsoleController()
        {
            this.InitCommands();
        }

        /// <summary>
        /// Inits the commands.
        /// </summary>
        public void InitCommands()
        {
            this.SaveLogCommand = new RelayCommand(() => this.SaveLog());
        }

        /// <summary>
        /// Fires off save settings event
        /// </summary>
        public void OnSaveSettings()
        {
            // Without a subscriber the event is null, so the check avoids a
            // NullReferenceException.
            if (this.SaveSettings != null)
            {
                this.SaveSettings(this, new EventArgs());
            }
        }

        /// <summary>
        /// Saves the log.
        /// </summary>
        private void SaveLog()
        {
            var dlg = new SaveFileDialog();
            // The default name is the current date in yyyyMMdd form followed by "-Razl".
            // DefaultExt supplies ".log".
            dlg.FileName = DateTime.Now.ToString("yyyyMMdd-") + "Razl";
            dlg.DefaultExt = ".log";
            dlg.Filter = "Log Files (.log)|*.log";
            var result = dlg.ShowDialog();

            // ShowDialog returns a nullable bool. Only an explicit true saves.
            if (result.HasValue && result.Value)
            {
                var filename = dlg.FileName;
                var sb = new StringBuilder();
                // The file is built from the appender's events, one per line, not from the
                // console's own buffer.
                foreach (var ev in this.Model.Logging.Events)
                {
                    sb.AppendLine(ev);
                }

                // Write failures are reported in a message box and not rethrown.
                try
                {
                    File.WriteAllText(filename, sb.ToString());
                }
                catch (Exception e)
                {
                    MessageBox.Show(string.Format(Strings.ERROR_LogSave_Failed, e.Message));
                }
            }
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="appender">The appender.</param>
        public void ShowDialog(Window owner, WpfAppender appender)
        {
            // The flag is static, so it is shared by every controller. A second call while any
            // console is open returns at once and does not build a model.
            if (_isOpen)
            {
                return;
            }

            this.Model = new LogConsoleModel();
            this.Model.Logging = appender;

            _dlg = new LogConsole();
            _dlg.DataContext = this;
            _dlg.Owner = owner;
            // Clearing the flag on close lets the console be opened again.
            _dlg.Closing += (o, e) =>
            {
                _isOpen = false;
            };

            // The flag is set before the modeless Show, which returns while the window stays open.
            _isOpen = true;

            // Pump in any existing log events.
            foreach (var e in appender.Events)
            {
                _log.AppendLine(e);
            }

            this.Model.Log = _log.ToString();

            // And start listening for more events, until the window closes
            EventHandler eventAdded = (sender, args) =>
                {
                    // The event text arrives as the sender, not in the args. A sender that is not
                    // a string becomes null and adds an empty line.
                    this._log.AppendLine(sender as string);
                    // The whole accumulated text is reassigned on every event, so the bound view
                    // always gets the full log.
                    this.Model.Log = _log.ToString();
                };
            appender.EventAdded += eventAdded;
            _dlg.Closing += (o, e) => appender.EventAdded -= eventAdded;

            // Handle closing event to store form size settings
            _dlg.Closing += (sender, args) =>
                {
                    // Unfortunately we can't do a binding because these propeties are on the window, not the model
                    // FollowEnd is fixed to Windows property - no 2 way binding - so need to fix checkbox back to the source here
                    this.Width = _dlg.Width;
                    this.Height = _dlg.Height;
                    // IsChecked is nullable. An indeterminate box counts as false.
                    this.FollowEnd = _dlg.FollowEnd.IsChecked.HasValue && _dlg.FollowEnd.IsChecked.Value;

                    // This is raised after size and FollowEnd are captured, so subscribers read
                    // the values from the moment of closing.
                    this.OnSaveSettings();
                };

            // These values are applied before Show. Callers must set Width and Height first,
            // because an unset double is 0.
            _dlg.Width = this.Width;
            _dlg.Height = this.Height;
            _dlg.FollowEnd.IsChecked = this.FollowEnd;
            _dlg.Show();
        }
    }
}
