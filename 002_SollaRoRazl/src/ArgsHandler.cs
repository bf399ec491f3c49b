/*
 * Base class for command-line handlers: a subclass names the switch it answers to and implements
 * Execute, while callers go through ExecuteHandler, which runs Execute only after license
 * validation passes.
 */
using System;
using System.Collections.Generic;
using static SollaRo.Razl.Support.Utility;

namespace SollaRo.Razl
{
	public abstract class ArgsHandler
	{
		public abstract string PrimarySwitch { get; }

		protected abstract bool Execute(Dictionary<string, string> args);

		public bool ExecuteHandler(Dictionary<string, string> args)
		{
			if (!Support.RazlLicenseSupport.ValidateRazlLicense(null))
			{
				Console.WriteLine(Strings.ERROR_NoLicense);
				if (System.Windows.Application.Current != null) System.Windows.Application.Current.Shutdown();

				// Returning true makes the caller treat the command as finished and exit instead
				// of opening the UI.
				return true;
			}
			else
				return Execute(args);
		}

		private bool CheckLicense()
		{
			var licenseValid = false;
			try
			{
				licenseValid = Utilities.CheckLicense(true);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
			if (!licenseValid)
			{
				Console.WriteLine(Strings.ERROR_NoLicense);
			}
			return licenseValid;
		}
	}
}
