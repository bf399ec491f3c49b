using System.Management.Automation;
using SollaRo.RazlClient.Models;
using Xunit;

namespace Razl.Tests
{
    public class GetConnectionTests
    {
        [Fact]
        public void InstallsTheConnectorAndWritesAReadyConnection()
        {
            using var server = new ConnectorServerFixture();
            // A fresh guid, not the fixture's, shows that the connection carries the guid it was
            // given.
            var accessGuid = Guid.NewGuid();

            var output = ConnectorServerFixture.RunInPowerShell("Get-RazlConnection", new Dictionary<string, object>
            {
                ["SitecoreWebUrl"] = server.Url, ["DatabaseName"] = "master", ["AccessGuid"] = accessGuid, ["SitecoreServerRoot"] = server.WebRoot
            });

            var connection = Assert.IsType<RazlConnection>(Assert.Single(output).BaseObject);
            Assert.Equal(accessGuid, connection.AccessGuid);
            Assert.True(File.Exists(Path.Combine(server.WebRoot, "_CMP", "RazlService.asmx")));
            Assert.True(File.Exists(Path.Combine(server.WebRoot, "bin", "SollaRo.Razl.Service.dll")));
            // The installed web.config holds the access guid the service checks.
            Assert.Contains(accessGuid.ToString(), File.ReadAllText(Path.Combine(server.WebRoot, "_CMP", "web.config")));
        }

        [Fact]
        public void StopsWithTheStatusWhenTheConnectorIsMissingOrTheGuidIsWrong()
        {
            using var server = new ConnectorServerFixture();
            // There is no SitecoreServerRoot, so nothing can be installed and the cmdlet stops
            // with NotInstalled.
            var parameters = new Dictionary<string, object> { ["SitecoreWebUrl"] = server.Url, ["DatabaseName"] = "master", ["AccessGuid"] = Guid.NewGuid() };

            var missing = Assert.ThrowsAny<RuntimeException>(() => ConnectorServerFixture.RunInPowerShell("Get-RazlConnection", parameters));
            Assert.Contains("Status = NotInstalled", missing.Message);

            // Only this copy carries the web root, so it installs the connector with the first
            // guid. The original dictionary still lacks the root, so the next call with a new guid
            // cannot rewrite the config and fails.
            ConnectorServerFixture.RunInPowerShell("Get-RazlConnection", new Dictionary<string, object>(parameters) { ["SitecoreServerRoot"] = server.WebRoot });
            parameters["AccessGuid"] = Guid.NewGuid();
            var wrongGuid = Assert.ThrowsAny<RuntimeException>(() => ConnectorServerFixture.RunInPowerShell("Get-RazlConnection", parameters));
            Assert.Contains("Status = InvalidAccessGuid", wrongGuid.Message);
        }
    }
}
