/*
 * Exercises how scripts become runnable commands: XML given inline or read through a file with
 * placeholder parameters, lines typed at the console, and the checks a runner and its connection
 * model apply afterward. Each test builds its input, calls a parser's GetCommands or a runner
 * directly, and asserts on the resulting operations, connections or ConsoleSafeException message.
 * The console test swaps the process-wide Console input, so it restores the original reader when
 * it finishes.
 */
using SollaRo.Razl.CommandLine;
using SollaRo.Razl.CommandLine.CommandParsers;
using SollaRo.Razl.CommandLine.OperationRunners;
using SollaRo.Razl.Models;
using Xunit;

namespace Razl.Tests
{
    public class ScriptParserTests
    {
        [Fact]
        public void XmlScriptGivesItsConnectionsAndOperations()
        {
            // The operation name is lowercase yet must map to CopyItem, and the left connection
            // sets no writeThreads, so the 4 asserted below is the parser's default WriteThreads.
            var commands = new XmlParser().GetCommands(@"<razl>
  <connection name='left' readOnly='true'><url>http://127.0.0.1:1</url><accessGuid>11111111-1111-1111-1111-111111111111</accessGuid><database>master</database><readThreads>2</readThreads></connection>
  <connection name='right' install='true'><url>http://127.0.0.1:2</url><accessGuid>22222222-2222-2222-2222-222222222222</accessGuid><database>web</database><path>/tmp/root</path></connection>
  <operation name='copyitem' source='left' target='right'><parameter name='itemId'>110d559f-dea5-42ea-9c1c-8a5df7e70ef9</parameter></operation>
</razl>").ToList();

            var command = Assert.Single(commands);
            Assert.Equal(SupportedOperations.CopyItem, command.Name);
            Assert.Equal(("left", true, 2, 4), (command.Source.Name, command.Source.ReadOnly, command.Source.ReadThreads, command.Source.WriteThreads));
            Assert.Equal(("web", true, "/tmp/root"), (command.Target.Database, command.Target.Install, command.Target.Path));
            Assert.Equal("110d559f-dea5-42ea-9c1c-8a5df7e70ef9", command["itemId"].Value);
        }

        /// <summary>
        /// A minimal valid connection named left; being const, it can also be concatenated into the
        /// InlineData attributes below.
        /// </summary>
        private const string Connections = @"<connection name='left'><url>http://127.0.0.1:1</url><accessGuid>11111111-1111-1111-1111-111111111111</accessGuid><database>master</database></connection>";

        [Fact]
        public void ScriptFileParametersReplaceTheirPlaceholders()
        {
            // FileExists and FileReadAllText are replaced by lambdas so no disk is read, and the
            // script body uses $(to) and $(item) placeholders.
            var parser = new XmlParser
            {
                FileExists = file => file == "job.xml",
                FileReadAllText = file => "<razl>" + Connections + "<operation name='DeleteItem' source='left' target='$(to)'><parameter name='itemId'>$(item)</parameter></operation></razl>"
            };

            // /p holds semicolon-separated name=value pairs: to=left turns target='$(to)' into
            // left, and item fills the itemId parameter. FileExists here answers true only for
            // job.xml, although /script names Job.xml.
            var command = Assert.Single(parser.GetCommands(new Dictionary<string, string> { ["/script"] = "Job.xml", ["/p"] = "to=left;item=110d559f-dea5-42ea-9c1c-8a5df7e70ef9" }));

            Assert.Equal(("left", "110d559f-dea5-42ea-9c1c-8a5df7e70ef9"), (command.Target.Name, command["itemId"].Value));
        }

        /// <summary>
        /// Each body breaks one rule: no accessGuid, a target naming an undefined connection,
        /// install='true' without a path, or an operation name the parser does not accept.
        /// </summary>
        [Theory]
        [InlineData("<connection name='c'><url>u</url><database>d</database></connection>", "missing accessGuid element")]
        [InlineData(Connections + "<operation name='CopyItem' source='left' target='right' />", "Cannot find target connection right")]
        [InlineData("<connection name='c' install='true'><url>u</url><accessGuid>11111111-1111-1111-1111-111111111111</accessGuid><database>d</database></connection>", "missing path element")]
        [InlineData(Connections + "<operation name='Publish' source='left' target='left' />", "Could not parse command called Publish")]
        public void InvalidScriptsAreRefusedWithTheReason(string body, string reason)
        {
            // ToList forces enumeration inside the lambda, so an error raised lazily while
            // commands are produced is still caught by Assert.Throws.
            var error = Assert.Throws<ConsoleSafeException>(() => new XmlParser().GetCommands("<razl>" + body + "</razl>").ToList());
            Assert.Contains(reason, error.Message);
        }

        [Fact]
        public void ConsoleLinesGiveConnectionsAndCommandsUntilTheInputEnds()
        {
            var input = Console.In;
            // A connection line, an unrecognised bogus: line that must produce no command, and one
            // DeleteItem command; the reader then reaches end of input.
            Console.SetIn(new StringReader(
                "conn:left url:http://127.0.0.1:1 accessGuid:11111111-1111-1111-1111-111111111111 database:master readThreads:2\n" +
                "bogus:x\n" +
                "cmd:DeleteItem source:left target:left itemId:110d559f-dea5-42ea-9c1c-8a5df7e70ef9 recycle:true\n"));
            try
            {
                var parser = new CommandLineParser();
                var command = Assert.Single(parser.GetCommands(new Dictionary<string, string> { ["/console"] = "1" }));

                // Once the input is exhausted, the parser reports CallLoaderAgain as false.
                Assert.False(parser.CallLoaderAgain);
                Assert.Equal((SupportedOperations.DeleteItem, "left", 2), (command.Name, command.Source.Name, command.Source.ReadThreads));
                Assert.Equal("true", command["recycle"].Value);
            }
            finally
            {
                // Console input is process-wide, so the original reader is put back even when an
                // assertion fails.
                Console.SetIn(input);
            }
        }

        [Theory]
        [InlineData("itemId", "not-a-guid", "DeleteItem itemId parameter is not a Guid")]
        [InlineData("recycle", "maybe", "DeleteItem - Invalid recycle parameter")]
        public void RunnersRefuseBadParametersBeforeConnecting(string parameter, string value, string reason)
        {
            var operation = new Operation { Name = SupportedOperations.DeleteItem };
            // The indexer assignment overwrites an existing key, so for itemId the valid Guid
            // becomes not-a-guid; for recycle, the valid itemId stays and maybe is added.
            var values = new Dictionary<string, string> { ["itemId"] = "110d559f-dea5-42ea-9c1c-8a5df7e70ef9", [parameter] = value };
            foreach (var pair in values)
                operation.Parameters.Add(new Parameter { Name = pair.Key, Values = new[] { pair.Value } });

            // The operation has no Source or Target, so passing means the parameter check rejects
            // the value before any connection is used.
            var error = Assert.Throws<ConsoleSafeException>(() => new DeleteItemRunner().Run(operation));
            Assert.Contains(reason, error.Message);
        }

        [Fact]
        public void TheConnectionModelCarriesTheScriptsThreadCounts()
        {
            var model = new ModelRunner().Model(new Connection { Name = "left", ReadThreads = 2, WriteThreads = 6 });
            Assert.Equal((2, 6), (model.ReadThreads, model.WriteThreads));
        }

        /// <summary>
        /// Exposes CreateConnectionModel through a public method so the test can call it with a
        /// hand-built Connection.
        /// </summary>
        private class ModelRunner : DeleteItemRunner
        {
            public SitecoreConnectionModel Model(Connection connection) => CreateConnectionModel(connection);
        }
    }
}
