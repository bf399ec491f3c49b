using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using SollaRo.Razl.DomainImpl.Sitecore;
using SollaRo.Razl.Support;
using SollaRo.Razl.Services;
using SollaRo.RazlClient.CmdLets;
using SollaRo.RazlClient.Services;
using Xunit;
using static Razl.Tests.Seed;

namespace Razl.Tests
{
    /// <summary>The desktop program's connector and licence check, as far as they load without WPF.</summary>
    public class DesktopConnectorTests
    {
        [Fact]
        public void TheConnectorReadsAndWritesTheServer()
        {
            using var server = new ConnectorServerFixture();
            // Get-RazlConnection installs the connector with the fixture's guid. InitConnector
            // below uses the same guid.
            server.Connect();
            var connector = new SitecoreConnectorImpl(new CancelManager(), new ScriptingDispatcher());
            connector.InitConnector(server.Url, server.WebRoot, server.AccessGuid, false);

            Assert.Equal(new[] { "master", "web" }, connector.GetDatabases().Select(d => d.Name));
            // Writes version 1 of the English title in web. The value travels as UTF-8 bytes.
            connector.SetField("web", Home, Title, "en", 1, new FieldData { FieldID = Title, ValueBytes = "Hi"u8.ToArray() });
            Assert.Equal("Hi"u8.ToArray(), connector.GetField("web", Home, Title, "en", 1).ValueBytes);

            // Removing the connector deletes its _CMP folder from the web root.
            connector.RemoveConnector();
            Assert.False(Directory.Exists(Path.Combine(server.WebRoot, "_CMP")));
        }

        [Fact]
        public void TheProgramsConfigTurnsItsLogOn()
        {
            var repository = LogManager.GetRepository(typeof(Utility).Assembly);
            // Configures the repository of the assembly that holds the program's loggers. The
            // program's config is copied to the output as Razl.exe.config.
            XmlConfigurator.Configure(repository, new FileInfo(Path.Combine(AppContext.BaseDirectory, "Razl.exe.config")));
            // The user name and identity (FixFlags.All) cannot be read off Windows.
            var appender = new MemoryAppender { Fix = FixFlags.Message };
            Utility.AddLoggingAppender(appender);

            Utility.Log.Info("Starting Sitecore Razl Script Mode");

            Assert.True(repository.Configured);
            Assert.Contains(appender.GetEvents(), e => e.RenderedMessage == "Starting Sitecore Razl Script Mode");
        }

        [Fact]
        public void LicensedCmdletsRefuseWithoutALicenceBeforeAnyCall()
        {
            using var server = new ConnectorServerFixture();
            var connection = server.Connect();

            // Through PowerShell, BeginProcessing runs and refuses the unlicensed Remove-RazlItem.
            // The same connection still serves GetItem when only ProcessRecord runs, so the
            // refusal comes before any call to the server.
            Assert.ThrowsAny<Exception>(() => ConnectorServerFixture.RunInPowerShell("Remove-RazlItem", new Dictionary<string, object> { ["Connection"] = connection, ["ItemID"] = new[] { Home } }));

            Assert.Single(CmdletRuntime.Run(new GetItem { Connection = connection, ItemID = new[] { Home } }).Output);
        }
    }
}
