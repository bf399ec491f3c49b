using DeployLX.Licensing.v5;
using SollaRo.Razl.Controllers;
using SollaRo.Razl.DomainImpl;
using SollaRo.Razl.Support;
using Hedgehog.LicensingV3.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using SollaRo.RazlClient.Contracts;

namespace SollaRo.Razl.Support
{
  /// <summary>
  /// Decides at startup whether the application may run: it finds a licence key, refreshes the
  /// activation when needed and shows expiry warnings.
  /// </summary>
  class RazlLicenseSupport
  {
    /// <summary>
    /// Returns true when the application may continue. With no owner window a missing key returns
    /// false, because the licence dialog cannot be shown.
    /// </summary>
    public static bool ValidateRazlLicense(Window owner)
    {
      return ValidateRazlLicense(owner, true, null);
    }

    /// <summary>
    /// As above; without showLicenseDialog a missing key returns false too, and a refusal is
    /// written to the logger when there is one (the cmdlets pass theirs).
    /// </summary>
    public static bool ValidateRazlLicense(Window owner, bool showLicenseDialog, IOperationLogger logger)
    {
      var store = new RazlLicenseInfoStore();
      var needNewActivationKey = false;
      // With no key in the store, the serial number from the DeployLX licence context is used
      // instead.
      if (String.IsNullOrEmpty(store.LicenseKey))
      {
        // If we are not activated with the new licensing mechanism in read the old dx/lx stored license
        using (var context = new LicenseContext(true))
        {
          store.LicenseKey = context.SerialNumber;
          if (String.IsNullOrEmpty(store.LicenseKey))
            needNewActivationKey = true;
        }
      }

      var goodToGo = true;
      // Each pass ends in a return, or in a continue after a failed refresh has set
      // needNewActivationKey so the next pass shows the licence dialog.
      while (goodToGo)
      {
        if ((owner == null || !showLicenseDialog) && needNewActivationKey)
        {
          logger?.Error(Strings.ERROR_NoLicense);
          return false;
        }

        // A true result from the licence dialog shows the no-licence error and ends validation
        // with false.
        if (needNewActivationKey && ViewLicenseController.ShowLicenseDialog(owner, new RazlLicenseInfoStore()))
        {
          Utility.ShowMessage(Strings.ERROR_NoLicense, MessageBoxButton.OK, MessageBoxImage.Hand);
          return false;
        }

        var activationExpiration = LicenseValidator.GetActivationExpiration(store);

        var activation_version = store.Version;

        var licenseInfo = store.GetLicenseInfo();

        // A refresh is needed when the activation key has expired, when a subscription's
        // ExpireDate is before tomorrow's midnight, or when the licence is a trial.
        if (DateTime.Now > activationExpiration ||
          (DateTime.Now.Date.AddDays(1) > licenseInfo.ExpireDate && store.IsSubscription) ||
          licenseInfo.LicenseType == "Trial")
        { // Either the activation key expired, or it is set to expire tomorrow.. let's try an download a new activation key
          // This refresh blocks with a 10-second service timeout. On success the store is read
          // again so a refreshed trial still shows the about dialog.
          if (DownloadNewActivationKey(10))
          {
            licenseInfo = store.GetLicenseInfo();
            if (licenseInfo.LicenseType == "Trial")
              new RazlAboutController(licenseInfo).ShowDialog(owner, true);
            DisplayExpirationMessage(store);
            return true;
          }
          else
          {
            // The refresh failed. A former trial shows the about dialog and refuses to run; any
            // other licence loops back to ask for a key.
            if (licenseInfo.LastLicenseType == "Trial")
            {
              new RazlAboutController(licenseInfo).ShowDialog(owner, true);
              DisplayExpirationMessage(store);
              return false;
            }
            else
            {
              needNewActivationKey = true;
              continue;
            }
          }
        }

        // The key is still valid, so the refresh runs on the thread pool and startup does not wait
        // for it.
        BackgroundDownloadNewActivationKey();
        DisplayExpirationMessage(store);

        return true;
      }
      return false;
    }

    #region Private Methods

    /// <summary>
    /// Only subscriptions within 45 days of activation expiry get a message. A missing expiry
    /// counts as DateTime.MinValue, so it reads as expired.
    /// </summary>
    private static void DisplayExpirationMessage(RazlLicenseInfoStore licenseInfoStore)
    {
      var expirationDate = licenseInfoStore.LoadActivation().ExpireDate.HasValue ? licenseInfoStore.LoadActivation().ExpireDate.Value : DateTime.MinValue;

      if (expirationDate < DateTime.Now.AddDays(45) && licenseInfoStore.IsSubscription)
      {
        var lastMessageShownDate = licenseInfoStore.GetLicenseInfo().LastMessageShownDate;

        // Already expired: a background refresh is started and the expired message is shown on
        // every call.
        if (expirationDate < DateTime.Now.Date)
        {
          BackgroundDownloadNewActivationKey();

          Utility.ShowMessage(Strings.License_Expired, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }
        else if (lastMessageShownDate < DateTime.Now.AddDays(-5) ||
          // We start showing the message 5 days before if not shown
          (expirationDate < DateTime.Now.AddDays(5) && lastMessageShownDate <= DateTime.Now.AddDays(-1)))
        {
          // Shown when the last message is over 5 days old, or daily within the last 5 days. Days
          // are truncated, so 1.9 days shows "in 1 day".
          Utility.ShowMessage(string.Format(Strings.License_RazlExpiring, GetDaysMessage((int)expirationDate.Subtract(DateTime.Now).TotalDays)), MessageBoxButton.OK, MessageBoxImage.Exclamation);

          licenseInfoStore.SetLastMessageShownDate();

          // On rare occasions we actually where able to activate the license while keeping the service format correct
          // So we need to force it to download a new key to activate
          licenseInfoStore.ForceLicenseRecheck();

          BackgroundDownloadNewActivationKey();
        }
      }
      else
      { // Clear any days saved, since the message shouldn't be shown now
        licenseInfoStore.ClearLastMessageShown();
      }
    }

    private static string GetDaysMessage(int totalDays)
    {
      if (totalDays == 0)
        return "today";
      if (totalDays == 1)
        return "in 1 day";
      return "in " + totalDays + " days";
    }

    /// <summary>
    /// Fire-and-forget: the result is dropped, and any message reaches the user through
    /// ShowMessage, which dispatches to the UI thread.
    /// </summary>
    private static void BackgroundDownloadNewActivationKey()
    {
      ThreadPool.QueueUserWorkItem(ctx =>
      {
        DownloadNewActivationKey(10);
      });
    }

    /// <summary>
    /// Tries up to 7 times (counter 6 down to 0) when there is no usable expiry, otherwise 2 times.
    /// A "rejected" failure flips IsSubscription once and retries without using up a try.
    /// </summary>
    private static bool DownloadNewActivationKey(int serviceTimeoutSeconds)
    {
      try
      {
        var store = new RazlLicenseInfoStore();
        var activated = false;
        var currentLicenseInfo = store.GetLicenseInfo();

        var numberOfTries = currentLicenseInfo == null || currentLicenseInfo.ExpireDate == DateTime.MinValue ? 6 : 1;
        var triedBothLicenseTypes = false;
        while (numberOfTries >= 0 && !activated)
        {
          try
          {
            activated = LicenseValidator.ActivateLicense(store, serviceTimeoutSeconds, true);
          }
          catch (LicenseFailureException ex)
          {
            // If the server says the serial is invalid, but we haven't tried all the license you
            // have to check the other license and continue
            if (ex.Message.Contains("rejected") && triedBothLicenseTypes == false)
            {
              triedBothLicenseTypes = true;
              store.IsSubscription = !store.IsSubscription;
              continue;
            }

            var errorMessage = String.Format(Strings.License_LicenseCheckFailed, ex.Message, DateTime.Now);
            Utility.Log.Fatal(errorMessage, ex);

            if (currentLicenseInfo.LastLicenseType != "Trial")
              Utility.ShowMessage(errorMessage, MessageBoxButton.OK, MessageBoxImage.Error);
            return false;
          }

          numberOfTries--;
        }

        // Get the expiration date
        LicenseValidator.GetActivationExpiration(store);

        // Read after the activation call. A subscription whose expiry is before yesterday then
        // counts as not activated even if the service accepted it.
        var newLicenseInfo = store.GetLicenseInfo();
        var activation_version = store.Version;

        // If it has expired, we need to look for a new license
        if (DateTime.Now.Date.AddDays(-1) > newLicenseInfo.ExpireDate && store.IsSubscription)
          activated = false;

        // What kind of failure to display, if any.  
        var licenseErrorMessage = string.Empty;
        if (!activated)
        {
          LogLicenseErrors(new List<string>() { newLicenseInfo.ToString(), store.LoadActivation().ToString() });
          licenseErrorMessage = DetermineFailureMessage(store, newLicenseInfo, activation_version);
        }

        if (!string.IsNullOrEmpty(licenseErrorMessage))
        {
          Utility.Log.Info(licenseErrorMessage);
          Utility.ShowMessage(licenseErrorMessage, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        // Return whether or not the license was downloaded successfully
        return activated;
      }
      catch (Exception ex)
      {
        // Any other failure is logged, shown to the user and reported as not activated.
        Utility.Log.Error("Failed to download a license", ex);
        Utility.ShowMessage(ex.Message, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        return false;
      }
    }

    private static void LogLicenseErrors(IEnumerable<string> errors)
    {
      foreach (var err in errors)
      {
        Utility.Log.Warn("Licencing error: " + err);
      }
    }

    /// <summary>
    /// Determines the failure message to display to the user.
    /// </summary>
    /// <param name="licenseInfoStore">The license information store.</param>
    /// <param name="licenseInfo">The license information.</param>
    /// <param name="currentVersion">The current razl version.</param>
    /// <returns></returns>
    private static string DetermineFailureMessage(RazlLicenseInfoStore licenseInfoStore, RazlLicenseInfoStore.RazlLicenseInfo licenseInfo, string currentVersion)
    {
      // A previously saved message wins over the expired/deactivated choice. The result is saved,
      // so later failures repeat the same text.
      var message = string.Empty;
      if (licenseInfo.ActivationKeyVersion != currentVersion && !string.IsNullOrEmpty(licenseInfo.ActivationKeyVersion))
      {
        message = Strings.License_IneligibleForVersion;
      }

      if (!string.IsNullOrEmpty(licenseInfo.LastMessageShown))
        message = licenseInfo.LastMessageShown;
      else
      {
        if (DateTime.Now.Date.AddDays(-1) > licenseInfo.ExpireDate)
          message = Strings.License_Expired;
        else
          message = Strings.License_Deactivated;
      }

      licenseInfoStore.SaveLastMessageShown(message);
      return message;
    }
    #endregion
  }
}
