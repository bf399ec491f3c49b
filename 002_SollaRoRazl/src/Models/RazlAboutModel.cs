/*
 * Carries version and trial-state values as plain auto-properties on a class with no base type.
 */
using System;
using SollaRo.Razl.Support;

namespace SollaRo.Razl.Models
{
	public class RazlAboutModel
	{
		public string Version { get; set; }

		public bool Trial { get; set; }

		public DateTime? TrialExpiration { get; set; }

		public bool TrialSplash { get; set; }

		public bool TrialExpired { get; set; }
    }
}
