using SollaRo.Razl.CommandLine;
using SollaRo.Razl.CommandLine.CommandParsers;
using Xunit;

namespace Razl.Tests
{
    public class ScriptParserTests
    {
        [Fact]
        public void XmlScriptGivesItsConnectionsAndOperations()
        {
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
    }
}
