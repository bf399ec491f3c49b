/*
 * Event data carrying a single flag that says whether a connector has become busy or has gone
 * idle.
 */
using SollaRo.Razl.Extensions;
using SollaRo.Razl.Models;
using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Cryptography;

namespace SollaRo.Razl.Domain.Sitecore {
	public class ConnectorBusyEventArgs : EventArgs {
		public bool IsBusy { get; set; }
	}
	
}
