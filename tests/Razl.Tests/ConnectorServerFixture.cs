using System.Management.Automation;
using System.Management.Automation.Runspaces;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using SollaRo.Razl.Service;
using SollaRo.RazlClient.Models;
using Xunit;

namespace Razl.Tests
{
    /// <summary>A stand-in connector server on 127.0.0.1 with a free port, serving a fresh web root.</summary>
    public sealed class ConnectorServerFixture : IDisposable
    {
        private readonly WebApplication _app;

        /// <summary>
        /// Each fixture gets its own temp web root. Dispose deletes it with everything the
        /// connector installed there.
        /// </summary>
        public string WebRoot { get; } = Directory.CreateTempSubdirectory("razl-webroot").FullName;
        public string Url { get; }

        public ConnectorServerFixture()
        {
            // Port 0 lets the OS choose a free port, so fixtures can run side by side.
            _app = ConnectorServer.Build(new[] { "--urls", "http://127.0.0.1:0", "--webroot", WebRoot });
            _app.StartAsync().GetAwaiter().GetResult();
            // The bound address is read after StartAsync, when it holds the real port. Only one
            // URL was asked for, so First is it.
            Url = _app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        }

        /// <summary>Runs one command in a PowerShell runspace that imported the module, as a user would.</summary>
        public static PSObject[] RunInPowerShell(string command, IDictionary<string, object> parameters)
        {
            var state = InitialSessionState.CreateDefault2();
            // The module is loaded from the test output folder, so the client DLL must be copied
            // there.
            state.ImportPSModule(Path.Combine(AppContext.BaseDirectory, "SollaRo.RazlClient.dll"));
            using var powerShell = PowerShell.Create(state);
            // AddParameters takes the non-generic IDictionary. A terminating error from the cmdlet
            // throws out of Invoke.
            return powerShell.AddCommand(command).AddParameters((System.Collections.IDictionary)parameters).Invoke().ToArray();
        }

        /// <summary>A connection made by Get-RazlConnection, which installs the connector into the web root.</summary>
        public RazlConnection Connect(bool readOnly = false, bool withWebRoot = true, Guid? accessGuid = null, string database = "master")
        {
            // The guid defaults to the fixture's own, so every connection agrees with the
            // connector the first one installed.
            var parameters = new Dictionary<string, object> { ["SitecoreWebUrl"] = Url, ["DatabaseName"] = database, ["AccessGuid"] = accessGuid ?? AccessGuid, ["ReadOnly"] = readOnly };
            // Without a server root, the cmdlet cannot install the connector or rewrite its
            // config. It can only use one already there.
            if (withWebRoot) parameters["SitecoreServerRoot"] = WebRoot;
            return (RazlConnection)Assert.Single(RunInPowerShell("Get-RazlConnection", parameters)).BaseObject;
        }

        public Guid AccessGuid { get; } = Guid.NewGuid();

        public void Dispose()
        {
            // The server is stopped before the web root it serves is deleted.
            _app.StopAsync().GetAwaiter().GetResult();
            Directory.Delete(WebRoot, true);
        }
    }

    /// <summary>Ids of the stand-in server's content (stubs/RazlService/content.json).</summary>
    public static class Seed
    {
        /// <summary>
        /// These ids must match the server's seed content. Root is the top of the tree the compare
        /// walks.
        /// </summary>
        public static readonly Guid Root = new("11111111-1111-1111-1111-111111111111");
        public static readonly Guid Content = new("0de95ae4-41ab-4d01-9eb0-67441b7c2450");
        public static readonly Guid Home = new("110d559f-dea5-42ea-9c1c-8a5df7e70ef9");
        public static readonly Guid About = new("b0b1b2b3-0000-4000-8000-000000000001");
        public static readonly Guid Logo = new("e0e1e2e3-0000-4000-8000-000000000001");
        public static readonly Guid FolderTemplate = new("a0000000-0000-0000-0000-000000000001");
        public static readonly Guid SampleTemplate = new("a0000000-0000-0000-0000-000000000002");
        public static readonly Guid Title = new("f0000000-0000-0000-0000-000000000001");
        public static readonly Guid Blob = new("f0000000-0000-0000-0000-000000000005");
    }
}
