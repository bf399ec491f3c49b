using SollaRo.RazlClient.CmdLets;
using SollaRo.RazlClient.Models;
using Xunit;

namespace Razl.Tests
{
    /// <summary>The cmdlets that run the desktop program's engines, behind the licence check.</summary>
    public class CmdletRunnerTests
    {
        private static readonly Guid Root = new("11111111-1111-1111-1111-111111111111");
        private static readonly Guid Home = new("110d559f-dea5-42ea-9c1c-8a5df7e70ef9");
        private static readonly Guid About = new("b0b1b2b3-0000-4000-8000-000000000001");

        [Fact]
        public void DeepCompareReportsItemsMissingOnTheTargetAndItemsThatDiffer()
        {
            using var server = new ConnectorServerFixture();
            var master = server.Connect();
            var web = server.Connect(database: "web");

            var run = CmdletRuntime.Run(new CompareItems { Source = master, Target = web, RootItemId = new[] { Root } });

            Assert.Empty(run.Errors);
            var results = run.Output.Cast<DeepCompareResult>().ToDictionary(r => r.ItemId, r => r.CompareState);
            Assert.Equal(CompareState.Different, results[Home]);
            Assert.Equal(CompareState.TargetMissing, results[About]);
        }
    }
}
