using System;
using System.Diagnostics;
#if NETFRAMEWORK
using System.Windows;
#endif

namespace SollaRo.RazlClient
{
    static class Utility
    {
        /// <summary>
        /// Throws if called on the UI thread; only compiled into Debug builds.
        /// Could be used to check that code is only executed in a specific thread
        /// </summary>
        [Conditional("DEBUG")]
        internal static void ThrowIfOnUIThread()
        {
            // With no WPF Application, as in a PowerShell host, there is no UI thread to check.
#if NETFRAMEWORK
            if (Application.Current == null) return;
            var dispatcher = Application.Current.Dispatcher;
            if (dispatcher != null && (dispatcher.CheckAccess()))
            {
                throw new ApplicationException("Invalid operation on UI Thread");
            }
#endif
        }
    }
}
