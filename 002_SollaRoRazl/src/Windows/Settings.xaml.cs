using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using SollaRo.Razl.Support;

namespace SollaRo.Razl.Windows {
	
	/// <summary>
	///   Interaction logic for Settings.xaml
	/// </summary>
    public partial class Settings
    {
        #region DLL Imports

        /// <summary>
        ///   Get the long properties value for a window from windows
        /// </summary>
        /// <param name="hWnd">The windows handle</param>
        /// <param name="nIndex">The type of properties to retrieve</param>
        /// <returns>The long properties value</returns>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        /// <summary>
        ///   Sets the long properties value for a window in windows
        /// </summary>
        /// <param name="hWnd">The windows handle</param>
        /// <param name="nIndex">The properties to set</param>
        /// <param name="dwNewLong">The properties value</param>
        /// <returns>The property value in case the properties were changed</returns>
        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        #endregion

        #region Constants

        /// <summary>
        ///   Properties code for properties sent to <see cref="GetWindowLong" /> to retrieve window style properties
        /// </summary>
        private const int GWL_STYLE = -16;

        /// <summary>
        ///   Window style flag for the system window menu
        /// </summary>
        private const int WS_SYSMENU = 0x00080000;

        #endregion

        /// <summary>
        ///   Initializes the settings page
        /// </summary>
        public Settings()
        {
            // A window handle exists only once the window is shown, so the style change waits for
            // Loaded. In the constructor the handle would be IntPtr.Zero.
            Loaded += new RoutedEventHandler(
                delegate(object sender, RoutedEventArgs e)
                {
                    // The current style is read back and only WS_SYSMENU is cleared. Every other
                    // style bit is kept, while the title-bar menu and caption buttons disappear.
                    IntPtr hwnd = new WindowInteropHelper(this).Handle;

                    //  Remove the window system menu
                    SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
                });

            // The Loaded handler above is attached before this point, so the menu is still removed
            // even when building the XAML fails and is only logged.
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                Utility.Log.Fatal("failed to open Settings", ex);
                Utility.ShowMessage(ex.Message, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
    }
}
