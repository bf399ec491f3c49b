using SollaRo.RazlClient.CmdLets;
using SollaRo.RazlClient.Models;
using Xunit;
using static Razl.Tests.Seed;

namespace Razl.Tests
{
    /// <summary>The cmdlets that run the desktop program's engines, behind the licence check.</summary>
    public class CmdletRunnerTests
    {
        [Fact]
        public void DeepCompareReportsItemsMissingOnTheTargetAndItemsThatDiffer()
        {
            using var server = new ConnectorServerFixture();
            var master = server.Connect();
            var web = server.Connect(database: "web");

            // Only ProcessRecord runs, so no licence is needed. The seed has Home differing
            // between master and web, and About present only in master.
            var run = CmdletRuntime.Run(new CompareItems { Source = master, Target = web, RootItemId = new[] { Root } });

            Assert.Empty(run.Errors);
            var results = run.Output.Cast<DeepCompareResult>().ToDictionary(r => r.ItemId, r => r.CompareState);
            Assert.Equal(CompareState.Different, results[Home]);
            Assert.Equal(CompareState.TargetMissing, results[About]);
        }

        [Fact]
        public void AWalkThatFailsFailsTheCompareInsteadOfTheProcess()
        {
            using var server = new ConnectorServerFixture();
            var master = server.Connect();
            var missing = server.Connect(database: "missing");

            // The server holds no "missing" database, so the walk fails. That failure must come
            // back out of Run as an exception.
            Assert.ThrowsAny<Exception>(() => CmdletRuntime.Run(new CompareItems { Source = master, Target = missing, RootItemId = new[] { Root } }));
        }
    }
}
