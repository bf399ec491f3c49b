/*
 * Keeps per-user licence and activation values as strings in the registry and decides when a fresh
 * activation should be fetched. Every read or write goes through OpenUserProductKey, which opens
 * or creates the product key and returns a handle that the caller disposes at once, so no handle
 * is held between calls. StoreActivation and LoadActivation save and return activation data,
 * GetLicenseInfo gathers the stored values into a RazlLicenseInfo snapshot, and RecheckLicense
 * compares the stored dates with today to decide whether a recheck is due. Dates are saved with
 * ToShortDateString and read back with DateTime.TryParse, and a missing or unreadable date becomes
 * DateTime.MinValue.
 */
using Hedgehog.LicensingV3.Client.Contracts;
using Hedgehog.LicensingV3.Contracts.Models;
using SollaRo.Razl.Domain;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

namespace SollaRo.Razl.DomainImpl {
	/// <summary>
	/// Per-user licence and activation values, stored under the current user's
	/// SOFTWARE\SollaRo\RAZL registry key.
	/// </summary>
	sealed class RazlLicenseInfoStore : IRazlLicenseInfoStore, ILicenseInfoStore {

		/// <summary>
		/// Name of the vendor key under HKCU\SOFTWARE; the product subkey beneath it is named by
		/// InternalApplicationName.
		/// </summary>
		internal const string SOLLARO_KEY_NAME = "SollaRo";
		internal const string SOFTWARE_KEY_NAME = "SOFTWARE";

		// Per Product Registry Keys.

		internal const string ACTIVATION_KEY = "ActivationKey";
		internal const string ACTIVATION_KEY_EXPIRE_DATE = "ActivationKeyExpireDate";
		internal const string EXPIRE_DATE = "ExpireDate";
		internal const string LICENSE_TYPE = "LicenseType";
		internal const string LAST_LICENSE_TYPE = "LastLicenseType";
		internal const string LAST_MESSAGE_SHOWN_DATE = "LastMessageShownDate";
		internal const string LAST_MESSAGE_SHOWN = "LastMessageShown";
		internal const string ACTIVATION_KEY_CREATE_DATE = "ActivationKeyCreateDate";
		internal const string LICENSE_KEY = "LicenseKey";
		internal const string PRODUCT_OWNER = "ProductOwner";

		/// <summary>
		/// Days after the last stored activation before RecheckLicense asks for a new one, even
		/// when nothing has expired.
		/// </summary>
		internal const int KEY_RECHECK_DAYS = 5;


		internal const string IS_SUBSCRIPTION = "IsSubscription";

		

		/// <summary>
		/// Fixed name of the product subkey that every method opens; unlike ApplicationName, it
		/// does not change with IsSubscription.
		/// </summary>
		public string InternalApplicationName {
			get { return "RAZL"; }
		}

		public bool IsSubscription {
			get {
				// Opens the key writable even for a read, so reading this property creates the
				// vendor and product keys if they are absent.
				using (var subKey = OpenUserProductKey(this.InternalApplicationName, true)) {
					bool isSub = true;
					// A missing value falls back to "true", but a stored value that bool.TryParse
					// rejects, such as "yes", leaves isSub false, because TryParse writes false to
					// its out argument on failure.
					bool.TryParse(subKey.GetValue(IS_SUBSCRIPTION, "true").ToString(), out isSub);
					return isSub;
				}
			}
			set {
				using (var subKey = OpenUserProductKey(this.InternalApplicationName, true)) {
					// Stored as "True" or "False", which bool.TryParse reads back without regard
					// to case.
					subKey.SetValue(IS_SUBSCRIPTION, value.ToString());
				}
			}
		}

		public string ApplicationName {
			get {
				// The name is chosen from the stored subscription flag on each read, so every call
				// costs a registry access.
				if (this.IsSubscription)
					return "SitecoreRazl";
				else
					return "Razl";
			}
		}

		public string LicenseKey {
			// GetLicenseInfo turns a missing value into an empty string, so this getter returns ""
			// rather than null.
			get { return GetLicenseInfo().LicenseKey.Trim(); }
			set {
				using (RegistryKey subkey = OpenUserProductKey(this.InternalApplicationName, true)) {
					// Null deletes the value, and the false argument keeps the delete from
					// throwing when the value is already absent.
					if (value == null)
						subkey.DeleteValue(LICENSE_KEY, false); else
						subkey.SetValue(LICENSE_KEY, value.Trim());
				}
			}
		}
		public string ProductOwner {
			get { return GetLicenseInfo().ProductOwner.Trim(); }
			set {
				using (RegistryKey subkey = OpenUserProductKey(this.InternalApplicationName, true)) {
					subkey.SetValue(PRODUCT_OWNER, value.Trim());
				}
			}
		}

		/// <summary>
		/// Removing the activation expiry date makes GetActivationKeyExpireDate return
		/// DateTime.MinValue, so the next RecheckLicense read returns true at its first test.
		/// </summary>
		public void ForceLicenseRecheck() {
			using (RegistryKey subkey = OpenUserProductKey(this.InternalApplicationName, true)) {
				var rawExpire = (string)subkey.GetValue(ACTIVATION_KEY_EXPIRE_DATE, "");
				// Deletes only when a value is present, because DeleteValue without the false flag
				// throws on a missing value.
				if (rawExpire != "")
					subkey.DeleteValue(ACTIVATION_KEY_EXPIRE_DATE);
			}
		}

		public bool RecheckLicense {
			get {
				// If the activation expire date has passed, 
				// or is within 6 days of the expire date, 
				// try loading a new activation.
				var activationExpireDate = GetActivationKeyExpireDate();
				var licenseInfo = GetLicenseInfo();
				// Example: with a licence expiry of the 10th and today the 5th, the 11th is later
				// than the 10th, so a recheck is due; a missing expiry date parses to
				// DateTime.MinValue and also forces one.
				if (DateTime.Now > activationExpireDate || DateTime.Now.Date.AddDays(6) > licenseInfo.ExpireDate) {
					return true;
				}

				using (RegistryKey subkey = OpenUserProductKey(this.InternalApplicationName, false)) {
					DateTime lastLicenseKeyCheckDate;
					// StoreActivation writes the create date, so a store that has never held an
					// activation counts as never checked; an activation stored on the 1st reads as
					// midnight and passes the five-day test from midnight on the 6th onward.
					if (!DateTime.TryParse(subkey.GetValue(ACTIVATION_KEY_CREATE_DATE, "").ToString(), out lastLicenseKeyCheckDate))
						lastLicenseKeyCheckDate = DateTime.MinValue;

					// Re-check every few days in case the license allocations have changed (upgraded/downgraded from trial).

					if (DateTime.Now > lastLicenseKeyCheckDate.AddDays(KEY_RECHECK_DAYS))
						return true;

					// If the current license is a trial, re-check more often (each launch).
					// Otherwise they will have no way of knowing they upgraded to license if they have the
					// software open.
					var currentLicenseType = subkey.GetValue(LICENSE_TYPE, "").ToString();
					if (currentLicenseType == RazlLicenseInfo.TRIAL_LICENSE_TYPE)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Reads every stored licence value in one key opening; missing strings become "" and
		/// missing or unparsable dates become DateTime.MinValue.
		/// </summary>
		internal RazlLicenseInfo GetLicenseInfo() {
			using (RegistryKey licenseKey = OpenUserProductKey(this.InternalApplicationName, false)) {
				DateTime lastMessageShownDate = DateTime.MinValue;
				DateTime.TryParse(licenseKey.GetValue(LAST_MESSAGE_SHOWN_DATE, "").ToString(), out lastMessageShownDate);

				DateTime expireDate = DateTime.MinValue;
				DateTime.TryParse(licenseKey.GetValue(EXPIRE_DATE, "").ToString(), out expireDate);

				return new RazlLicenseInfo {
					ProductOwner = licenseKey.GetValue(PRODUCT_OWNER, "").ToString(),
					LicenseKey = licenseKey.GetValue(LICENSE_KEY, "").ToString(),
					LastMessageShownDate = lastMessageShownDate,
					LastMessageShown = licenseKey.GetValue(LAST_MESSAGE_SHOWN, "").ToString(),
					ExpireDate = expireDate,
					LicenseType = licenseKey.GetValue(LICENSE_TYPE, "").ToString(),
					LastLicenseType = licenseKey.GetValue(LAST_LICENSE_TYPE, "").ToString()
				};
			}
		}

		/// <summary>
		/// Returns DateTime.MinValue when the value is absent, as after ForceLicenseRecheck or a
		/// null StoreActivation.
		/// </summary>
		private DateTime GetActivationKeyExpireDate() {
			using (RegistryKey licenseKey = OpenUserProductKey(this.InternalApplicationName, false)) {
				DateTime activationKeyExpireDate = DateTime.MinValue;
				DateTime.TryParse(licenseKey.GetValue(ACTIVATION_KEY_EXPIRE_DATE, "").ToString(), out activationKeyExpireDate);
				return activationKeyExpireDate;
			}
		}

		public string Username {
			// Taken from the Windows identity of the running process.
			get { return WindowsIdentity.GetCurrent().Name; }
		}

		public string Version {
			get { return ""; }
		}

		/// <summary>
		/// Unlike GetLicenseInfo, this returns an absent or unparsable licence expiry as null
		/// rather than DateTime.MinValue, while the activation expiry still defaults to
		/// DateTime.MinValue.
		/// </summary>
		public ActivatedLicense LoadActivation() {
			using (RegistryKey licenseKey = OpenUserProductKey(this.InternalApplicationName, false)) {
				DateTime activationKeyExpireDate = DateTime.MinValue;
				DateTime.TryParse(licenseKey.GetValue(ACTIVATION_KEY_EXPIRE_DATE, "").ToString(), out activationKeyExpireDate);
				
				DateTime tempVar;
				DateTime? expireDate = DateTime.TryParse(licenseKey.GetValue(EXPIRE_DATE, "").ToString(), out tempVar) ? new DateTime?(tempVar) : null;
				
				return new ActivatedLicense {
					ActivationKey = licenseKey.GetValue(ACTIVATION_KEY, "").ToString(),
					ActivationKeyExpireDate = activationKeyExpireDate,
					ExpireDate = expireDate,
					LicenseType = licenseKey.GetValue(LICENSE_TYPE, "").ToString()
				};
			}
		}

		public void StoreActivation(ActivatedLicense activatedLicense) {
			using (RegistryKey licenseKey = OpenUserProductKey(this.InternalApplicationName, true)) {
				// Null clears the activation and its dates but keeps LastLicenseType, so the
				// previous licence type stays readable after the activation is gone.
				if (activatedLicense == null) {
					licenseKey.DeleteValue(ACTIVATION_KEY, false);
					licenseKey.DeleteValue(ACTIVATION_KEY_EXPIRE_DATE, false);
					licenseKey.DeleteValue(EXPIRE_DATE, false);
					licenseKey.DeleteValue(ACTIVATION_KEY_CREATE_DATE, false);
					licenseKey.DeleteValue(LICENSE_TYPE, false);
				} else {
					licenseKey.SetValue(ACTIVATION_KEY, activatedLicense.ActivationKey);
					licenseKey.SetValue(ACTIVATION_KEY_EXPIRE_DATE, activatedLicense.ActivationKeyExpireDate.ToShortDateString());
					licenseKey.SetValue(LICENSE_TYPE, activatedLicense.LicenseType);
					licenseKey.SetValue(LAST_LICENSE_TYPE, activatedLicense.LicenseType);
					// When the new activation has no expiry, the old ExpireDate value is left in
					// place rather than removed.
					if (activatedLicense.ExpireDate.HasValue)
						licenseKey.SetValue(EXPIRE_DATE, activatedLicense.ExpireDate.Value.ToShortDateString());
					// Stamps today's date, which restarts the KEY_RECHECK_DAYS count in
					// RecheckLicense.
					licenseKey.SetValue(ACTIVATION_KEY_CREATE_DATE, DateTime.Now.ToShortDateString());
				}
			}
		}
		/// <summary>
		/// Returns an open key that the caller must dispose. The product key is opened with the
		/// requested access, but when it has to be created, CreateSubKey returns it writable
		/// regardless. HKCU\SOFTWARE itself is always opened writable so that the vendor key can be
		/// created.
		/// </summary>
		internal static RegistryKey OpenUserProductKey(string productName, bool writable) {
			try {
				RegistryKey rootKey = null;
				using (RegistryKey softwareKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(SOFTWARE_KEY_NAME, true)) {
					// Creates the SollaRo and product keys on first use.
					using (RegistryKey hedgehogKey = softwareKey.OpenSubKey(SOLLARO_KEY_NAME, true) ?? softwareKey.CreateSubKey(SOLLARO_KEY_NAME)) {
						rootKey = hedgehogKey.OpenSubKey(productName, writable) ?? hedgehogKey.CreateSubKey(productName);
					}
				}

				if (rootKey != null)
					return rootKey;

				// The handler below catches this exception and wraps it again, so callers see an
				// ApplicationException whose inner exception carries the first one.
				throw new ApplicationException("Can't find product key");
			} catch (Exception e) {
				throw new ApplicationException("Can't find product key", e);
			}
		}

		/// <summary>
		/// Saves only today's date, so GetLicenseInfo reads back midnight of that day as
		/// LastMessageShownDate.
		/// </summary>
		internal void SetLastMessageShownDate() {
			using (RegistryKey subkey = OpenUserProductKey(this.InternalApplicationName, true)) {
				subkey.SetValue(LAST_MESSAGE_SHOWN_DATE, DateTime.Now.ToShortDateString());
			}
		}

		/// <summary>
		/// Together with ClearLastMessageShown, keeps the text that GetLicenseInfo returns as
		/// LastMessageShown.
		/// </summary>
		internal void SaveLastMessageShown(string failureMessage) {
			using (RegistryKey subkey = OpenUserProductKey(this.InternalApplicationName, true)) {
				subkey.SetValue(LAST_MESSAGE_SHOWN, failureMessage);
			}
		}

		internal void ClearLastMessageShown() {
			using (RegistryKey subkey = OpenUserProductKey(this.InternalApplicationName, true)) {
				subkey.DeleteValue(LAST_MESSAGE_SHOWN, false);
			}
		}

		/// <summary>
		/// Returns a new empty list on every call; this store keeps no check log.
		/// </summary>
		public List<string> GetLicenseCheckLog() {
			return new List<string>();
		}

		#region Nested type: RazlLicenseInfo

		/// <summary>
		/// Snapshot of stored values built by GetLicenseInfo; changing it writes nothing back to
		/// the registry.
		/// </summary>
		internal class RazlLicenseInfo {

			/// <summary>
			/// RecheckLicense compares the stored licence type with this value and forces a recheck
			/// on every read while the licence is a trial.
			/// </summary>
			public const string TRIAL_LICENSE_TYPE = "Trial";

			public DateTime ExpireDate { get; set; }

			public DateTime LastMessageShownDate { get; set; }

			public string LastMessageShown { get; set; }

			public string LicenseKey { get; set; }

			public string ActivationKeyVersion { get; set; }

			public string ProductOwner { get; set; }

			public string LicenseType { get; set; }

			public string LastLicenseType { get; set; }

			/// <summary>
			/// GetLicenseInfo leaves ActivationKeyVersion unset, so its slot formats as empty text.
			/// </summary>
			public override string ToString() {
				return
					string.Format("Expire={0}, LastMsgShown={1}, LicenseKey={2}, activationKeyVersion={3}",
								  this.ExpireDate,
								  this.LastMessageShownDate,
								  this.LicenseKey,
								  ActivationKeyVersion);
			}
		}

		#endregion
	}
}
