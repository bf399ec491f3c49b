/*
 * Serves as the base for cmdlets that work against one RazlConnection. Its sealed ProcessRecord
 * records the running cmdlet on the connection, calls the subclass's ExecuteCmdlet, and clears the
 * record again.
 */
using System;
using System.Data;
using System.Management.Automation;
using SollaRo.RazlClient.Models;
using SollaRo.RazlClient.Services;

namespace SollaRo.RazlClient.CmdLets
{
	/// <summary>
	/// This is a PowerShell Link class, all command line functionality should go
	/// to specific classes
	/// </summary>
	public abstract class BaseRazlCmdlet : LicensedCmdlet
	{
	[Parameter(
		Mandatory = true,
		Position = 0,
		HelpMessage = "Specify a connection to a server")]
		public RazlConnection Connection { get; set; }

		protected sealed override void ProcessRecord()
		{
			// Any exception from ExecuteCmdlet becomes a non-terminating error record, so a piped
			// run goes on to its next input. The catch runs before the finally, so CurrentCmdlet
			// still names this cmdlet's type when the error id is built.
			try
			{
				Connection.Support.CurrentCmdlet = this;
				ExecuteCmdlet();
			}
			catch (Exception err)
			{
				WriteVerbose(err.Message);
				WriteError(new ErrorRecord(err, "RazlCmdlet: " + Connection.Support.CurrentCmdlet?.GetType().Name, ErrorCategory.InvalidOperation, null));
			}
			finally
			{
				Connection.Support.CurrentCmdlet = null;
			}
		}

		protected abstract void ExecuteCmdlet();

		protected void CheckReadonly(RazlConnection connection)
		{
			// A ReadOnly connection raises a ReadOnlyException that names the connection, so a
			// subclass that calls this before its write never reaches the write.
			if (connection.ReadOnly)
				ThrowTerminatingError(new ErrorRecord(new ReadOnlyException("Connection " + connection.Name + " is ReadOnly"), "Razl", ErrorCategory.InvalidOperation, connection));
		}
	}
}
