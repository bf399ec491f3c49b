/*
 * Base cmdlet that runs a license check before any processing. BeginProcessing hooks an assembly
 * resolver that looks in this assembly's own folder, then loads the Razl assembly. It then creates
 * that assembly's license checker by type name and calls it with a logger bound to this cmdlet.
 * EndProcessing unhooks the resolver so it does not outlive the cmdlet.
 */
using SollaRo.RazlClient.Contracts;
using SollaRo.RazlClient.Support;
using System;
using System.IO;
using System.Management.Automation;
using System.Reflection;

namespace SollaRo.RazlClient.CmdLets
{
    /// <summary>
    /// Base class for any Razl cmdlet requiring a license
    /// </summary>
    public class LicensedCmdlet : PSCmdlet
    {
        /// <summary>
        /// Folder of the executing assembly; set in BeginProcessing and read by the resolver.
        /// </summary>
        private string _assemblyFolder;

        /// <summary>
        /// On begin processing, check if the Razl powershell snapin is licensed to use this cmdlet
        /// </summary>
        protected override void BeginProcessing()
        {
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            _assemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // Loading Razl by name can raise AssemblyResolve, so the handler and folder are set up
            // just before this.
            var assemblyInstance = Assembly.Load("Razl");
            var cmdletLicenseChecker = assemblyInstance.CreateInstance("SollaRo.Razl.Cmdlet.CmdletLicenseChecker") as ICmdletLicenseChecker;
            cmdletLicenseChecker.CheckLicense(new DirectCmdletLogger(this));
        }

        protected override void EndProcessing()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
        }

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            var assemblyName = new AssemblyName(args.Name);
            var fileWithoutExtension = Path.Combine(_assemblyFolder, assemblyName.Name);

            // .exe is tried before .dll. For example, a request for Razl loads Razl.exe from the
            // folder if present, else Razl.dll, else returns null so resolution continues as if
            // unhandled.
            if (File.Exists(fileWithoutExtension + ".exe"))
            {
                return Assembly.LoadFile(fileWithoutExtension + ".exe");
            }
            else if (File.Exists(fileWithoutExtension + ".dll"))
            {
                return Assembly.LoadFile(fileWithoutExtension + ".dll");
            }
            return null;
        }
    }
}
