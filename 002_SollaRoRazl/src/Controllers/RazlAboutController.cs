/*
 * Shows the about dialog, which doubles as a timed splash for trial licenses. The constructor
 * builds PurchaseRazl, which opens the purchase page and adds the license key when license info
 * was given. Each ShowDialog call builds a new RazlAboutModel and fills its trial fields when the
 * license type is "Trial". When shown as a splash, a DispatcherTimer closes the dialog after 5
 * seconds, or after 15 if the trial has expired.
 */
using SollaRo.Razl.DomainImpl;
using SollaRo.Razl.Models;
using SollaRo.Razl.Support;
using SollaRo.Razl.Windows;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;

namespace SollaRo.Razl.Controllers
{
	public class RazlAboutController
	{
		#region Private Fields ***********************************************
		private RazlAbout _dlg;
		/// <summary>
		/// Null when the public constructor is used; the dialog then shows no trial fields and the
		/// purchase link carries no key.
		/// </summary>
		RazlLicenseInfoStore.RazlLicenseInfo _licenseInfo;
		#endregion

		#region Public Properties ********************************************
		public RazlAboutModel Model { get; set; }
		#endregion

		#region Constructors *************************************************
		public RazlAboutController()
		{
			PurchaseRazl = new RelayCommand(() =>
			{
				try
				{
					if (_licenseInfo != null)
						Process.Start("https://www.store.example/purchase.aspx?license=" + _licenseInfo.LicenseKey);
					else
						Process.Start("https://www.store.example/purchase.aspx");
				}
				catch (Exception ex) { Utility.ShowMessage(ex.Message, MessageBoxButton.OK, MessageBoxImage.Error); }
			});
		}

		internal RazlAboutController(RazlLicenseInfoStore.RazlLicenseInfo licenseInfo)
			: this()
		{
			this._licenseInfo = licenseInfo;
		}
		#endregion

		#region Commands *****************************************************
		public RelayCommand PurchaseRazl { get; private set; }
		#endregion

		#region Public Methods ***********************************************
		public bool? ShowDialog(Window owner, bool showAsSplash)
		{
			Model = new RazlAboutModel();
			DispatcherTimer timer = null;

			if (_licenseInfo != null && _licenseInfo.LastLicenseType == "Trial")
			{
				Model.TrialExpiration = _licenseInfo.ExpireDate;
				Model.Trial = true;
				Model.TrialSplash = showAsSplash;

				// Counts as expired only when the expiry date is strictly before today, so a trial
				// ending today is still active.
				if (_licenseInfo.ExpireDate < DateTime.Today)
					Model.TrialExpired = true;

				if (showAsSplash)
				{
					timer = new DispatcherTimer();
					timer.Interval = Model.TrialExpired ? TimeSpan.FromSeconds(15) : TimeSpan.FromSeconds(5);
					// The timer stops itself after it closes a visible dialog.
					timer.Tick += (sender, args) =>
					{
						if (_dlg != null && _dlg.IsVisible)
						{
							_dlg.DialogResult = true;
							_dlg.Close();
							timer.Stop();
						}
					};
				}
			}
			Model.Version = Utility.GetVersionNumber();

			_dlg = new RazlAbout();
			_dlg.DataContext = this;
			_dlg.Owner = owner;
			_dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

			// Started just before the modal ShowDialog, whose dispatcher loop runs the ticks while
			// the call blocks.
			if (timer != null)
				timer.Start();
			return _dlg.ShowDialog();
		}
		#endregion
	}
}
