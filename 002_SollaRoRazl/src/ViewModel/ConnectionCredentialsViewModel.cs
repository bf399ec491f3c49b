/*
 * A credential prompt view model. Username and Password are read and written through the inherited
 * managed-value accessors. The OK command raises CloseWindow with a true dialog result so a
 * listening window can close.
 */
using SollaRo.RazlClient.Contracts;
using SollaRo.Razl.Support;
using SollaRo.Controls.Common.Contracts;
using System.Windows;

namespace SollaRo.Razl.ViewModel
{
    public class ConnectionCredentialsViewModel : AutoBindingObject, IRazlCredentials, ICloseWindowEventSource
    {
        #region credentials

        public event CloseWindowEventSourceEventHandler CloseWindow;

        public string Title { get; set; }

        public string Username
        {
            get => GetManagedValue<string>(nameof(Username));
            set => SetManagedValue(nameof(Username), value);
        }

        public string Password
        {
            get => GetManagedValue<string>(nameof(Password));
            set => SetManagedValue(nameof(Password), value);
        }

        #endregion

        #region ok button

        /// <summary>
        /// Builds a new RelayCommand on every read, each bound to DoOkClick.
        /// </summary>
        public RelayCommand OkClick => new RelayCommand(DoOkClick);

        private void DoOkClick()
        {
            // The null-conditional call means a click with no subscriber does nothing.
            CloseWindow?.Invoke(this, new CloseWindowEventSourceEventArgs { DialogResult = true });
        }

        #endregion
    }
}
