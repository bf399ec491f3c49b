/*
 * Stores and reads per-server user names and passwords in the Windows credential store as generic
 * credentials keyed by a fixed prefix plus the lowercased URL host. PromptForServerCredentials
 * loads any saved entry and shows the credentials dialog over the main window, prefilled with it.
 * It writes the entry back under the prefix plus the view model's Title only when the dialog is
 * confirmed; GetCredentials does the lookup alone. Strings allocated for CredWrite are freed in a
 * finally block, while the buffer CredRead returns is owned by CredentialHandleWrapper and
 * released with CredFree.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace SollaRo.Razl.Credentials
{
    internal static class CredentialManager
    {
        /// <summary>
        /// Returns null whenever CredRead fails, including when no entry exists; otherwise the
        /// using block frees the native buffer after its fields are copied into managed strings.
        /// </summary>
        private static Credential ReadCredential(string applicationName)
        {
            IntPtr credPtr;
            var result = API.CredRead(applicationName, API.CredentialType.Generic, 0, out credPtr);
            if (!result)
            {
                return null;
            }

            using (var credentialHandle = new CredentialHandleWrapper(credPtr))
            {
                return ReadCredential(credentialHandle.GetCredential());
            }
        }
        private static Credential ReadCredential(API.CREDENTIAL credential)
        {
            string targetName = Marshal.PtrToStringUni(credential.TargetName);
            string userName = Marshal.PtrToStringUni(credential.UserName);
            string secret = null;
            if (credential.CredentialBlob != IntPtr.Zero)
            {
                // CredentialBlobSize counts bytes and the blob is UTF-16, so the character count
                // is half: a 16-byte blob gives an 8-character secret.
                secret = Marshal.PtrToStringUni(credential.CredentialBlob, (int)credential.CredentialBlobSize / 2);
            }
            return new Credential(credential.Type, targetName, userName, secret);
        }
        private static void WriteCredential(string applicationName, string userName, string secret, API.CredentialPersistence persistence)
        {

            if (applicationName == null) { throw new ArgumentNullException("applicationName"); }
            if (userName == null) { throw new ArgumentNullException("userName"); }
            if (secret == null) { throw new ArgumentNullException("secret"); }


            // Byte length of the UTF-16 secret without a terminator: 8 characters give 16 bytes,
            // even though StringToCoTaskMemUni also writes a terminator.
            var secretBytes = secret.Length * 2; // unicode

            // Pointers start at zero so the finally block frees only what was allocated before any
            // failure.
            IntPtr applicationNamePtr = IntPtr.Zero;
            IntPtr credBlobPtr = IntPtr.Zero;
            IntPtr usernamePtr = IntPtr.Zero;
            try
            {

                applicationNamePtr = Marshal.StringToCoTaskMemUni(applicationName);
                credBlobPtr = Marshal.StringToCoTaskMemUni(secret);
                usernamePtr = Marshal.StringToCoTaskMemUni(userName);

                var credential = new API.CREDENTIAL
                {
                    AttributeCount = 0,
                    Attributes = IntPtr.Zero,
                    Comment = IntPtr.Zero,
                    TargetAlias = IntPtr.Zero,

                    Type = API.CredentialType.Generic,
                    Persist = persistence,
                    CredentialBlobSize = (uint)secretBytes,
                    TargetName = applicationNamePtr,
                    CredentialBlob = credBlobPtr,
                    UserName = usernamePtr
                };

                bool written = API.CredWrite(ref credential, 0);
                // Read right after CredWrite, before another call can overwrite it, and used only
                // when the write failed.
                int lastError = Marshal.GetLastWin32Error();
                if (!written)
                {
                    throw new Win32Exception(lastError, string.Format("CredWrite failed with the error code {0}.", lastError));
                }
            }
            finally
            {
                SafeFreeMemory(applicationNamePtr);

                SafeFreeMemory(credBlobPtr);
                SafeFreeMemory(usernamePtr);
            }
        }

        private static void DeleteCredential(string applicationName)
        {

            if (applicationName == null) { throw new ArgumentNullException("applicationName"); }

            // A failed delete, such as when no entry exists, throws a Win32Exception with the last
            // error.
            bool result = API.CredDelete(applicationName, API.CredentialType.Generic, 0);
            if (!result)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }
        private static void SafeFreeMemory(IntPtr ptr)
        {
            // Zero marks an allocation that never happened.
            if (ptr == IntPtr.Zero)
            {
                return;
            }

            Marshal.FreeCoTaskMem(ptr);
        }

        public static ViewModel.ConnectionCredentialsViewModel PromptForServerCredentials(string url)
        {
            ViewModel.ConnectionCredentialsViewModel model = GetCredentials(url);
            if (model == null)
            {
                model = new ViewModel.ConnectionCredentialsViewModel()
                {
                    Title = GetServerName(url)
                };
            }
            // Modal and owned by the main window, so this must run on the WPF UI thread of a
            // running application.
            Windows.ConnectionCredentials prompt = new Windows.ConnectionCredentials()
            {
                Owner = System.Windows.Application.Current.MainWindow,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
                DataContext = model
            };

            bool? result = prompt.ShowDialog();
            // Null or false means the dialog was cancelled or closed; only true saves the entry,
            // with local-machine persistence.
            if (result.HasValue && result.Value)
            {
                WriteCredential("razl:" + model.Title, model.Username, model.Password, API.CredentialPersistence.LocalMachine);
                return model;
            }
            return null;
        }

        /// <summary>
        /// Only the host counts, lowercased, so URLs that differ only in scheme, port, path or host
        /// case share one entry; an invalid URL throws UriFormatException.
        /// </summary>
        private static string GetServerName(string url)
        {
            Uri u = new Uri(url);
            return u.Host.ToLower();
        }

        internal static ViewModel.ConnectionCredentialsViewModel GetCredentials(string url)
        {
            string serverName = GetServerName(url);
            Credential cred = ReadCredential("razl:" + serverName);
            if (cred != null)
            {
                return new ViewModel.ConnectionCredentialsViewModel()
                {
                    Title = serverName,
                    Username = cred.UserName,
                    Password = cred.Password
                };
            }
            return null;
        }
    }

    /// <summary>
    /// Owns a buffer returned by CredRead: GetCredential copies the structure out, and
    /// ReleaseHandle frees the buffer with CredFree and marks the handle invalid so it is not freed
    /// twice.
    /// </summary>
    internal sealed class CredentialHandleWrapper : CriticalHandleZeroOrMinusOneIsInvalid
    {
        public CredentialHandleWrapper(IntPtr preexistingHandle) : base()
        {
            base.SetHandle(preexistingHandle);
        }
        public API.CREDENTIAL GetCredential()
        {
            if (!IsInvalid)
            {
                return (API.CREDENTIAL)Marshal.PtrToStructure(handle, typeof(API.CREDENTIAL));
            }
            throw new InvalidOperationException("Invalid CriticalHandle!");
        }

        protected override bool ReleaseHandle()
        {
            if (!IsInvalid)
            {
                API.CredFree(handle);
                SetHandleAsInvalid();
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Treats both 0 and -1 as invalid; it starts at zero, so a wrapper is invalid until SetHandle
    /// gives it a real pointer.
    /// </summary>
    abstract class CriticalHandleZeroOrMinusOneIsInvalid : CriticalHandle
    {

        protected CriticalHandleZeroOrMinusOneIsInvalid() : base(IntPtr.Zero)
        {

        }


        public override bool IsInvalid
        {
            get
            {
                return handle == new IntPtr(0) || handle == new IntPtr(-1);
            }
        }

    }
}
