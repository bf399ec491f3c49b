/*
 * Holds the license object returned by the licensing library's validation and exposes its state
 * along with operations to activate, deactivate or remove it. The constructor validates
 * immediately, so a new instance already reflects the current license. Dispose releases the held
 * license. The silent flag stops validation and deactivation from showing forms.
 */
using System;
using System.Text;
using System.ComponentModel;
using DeployLX.Licensing.v5;

namespace SollaRo.Razl
{
	internal class LicenseContext : IDisposable
	{
		private SecureLicense _license;
		private bool _dontShowForms;

		public bool HasLicense { get { return _license != null; } }
		public bool IsActivated { get { return _license != null && _license.IsUnlocked && _license.IsActivated; } }
		public bool IsTrial { get { return _license != null && _license.IsTrial; } }
		public string SerialNumber { get { return _license == null ? null : _license.SerialNumber; } }

		void IDisposable.Dispose()
		{
			if (_license != null)
				_license.Dispose();
			_license = null;
		}

		public LicenseContext()
			: this(false)
		{
		}

		public LicenseContext(bool silent)
		{
			_dontShowForms = silent;
			CheckLicense();
		}

		private void CheckLicense()
		{
			// If validation throws NoLicenseException, the catch leaves _license unchanged, so
			// after first construction HasLicense stays false.
			try
			{
				var info = new LicenseValidationRequestInfo();
				info.DontShowForms = _dontShowForms;

				var newLicense = SecureLicenseManager.Validate(this, null, info);
				// Validation may return the instance already held, so the old license is disposed
				// only when a different one replaces it.
				if (_license != null && newLicense != _license)
					_license.Dispose();
				_license = newLicense;
			}
			catch (NoLicenseException)
			{
			}
		}

		public string GetLicenseInfo()
		{
			var sb = new StringBuilder();
			if (!HasLicense)
				sb.AppendLine("Not licensed.");
			else
			{
				sb.AppendLine("License Type: " + _license.Type);
				sb.AppendLine("Username: " + _license.Username);
				sb.AppendLine("Organization: " + _license.Organization);

				// The serial number and activation state are listed only for an unlocked license.
				if (_license.IsUnlocked)
				{
					sb.AppendLine("SN #" + _license.SerialNumber);
					sb.AppendLine("Activated: " + _license.IsActivated.ToString());
				}
			}

			return sb.ToString();
		}

		public void RemoveLicense()
		{
			if (_license != null)
				_license.LicenseFile.Delete(true, true);
		}

		public bool Deactivate()
		{
			if (_license != null)
			{
				var info = new LicenseValidationRequestInfo();
				info.DontShowForms = _dontShowForms;

				return SecureLicenseManager.Deactivate(_license, this, null, info);
			}

			return false;
		}

		public bool Activate()
		{
			if (_license == null)
				return false;

			var activationLimit = _license.Limits[typeof(ActivationLimit)] as ActivationLimit;
			// A license with no activation limit has nothing to activate, so the method reports
			// failure.
			if (activationLimit == null)
				return false;

			if (activationLimit.HasActivated)
				// Don't reactivate.  The server needs to do this.
				return true;

			try
			{
				var info = new LicenseValidationRequestInfo();

				// This info does not set DontShowForms, so the activation form can appear even for
				// a context created as silent.
				var newLicense = SecureLicenseManager.ShowForm(activationLimit, null,
					this, null, info, null);
				if (newLicense != null && newLicense != _license)
				{
					if (_license != null)
						_license.Dispose();
					_license = newLicense;
				}
				// Success is reported whenever the form returns without throwing, even if it
				// returned null or the same license.
				return true;
			}
			catch (SecureLicenseException)
			{
			}

			return false;
		}
	}
}
