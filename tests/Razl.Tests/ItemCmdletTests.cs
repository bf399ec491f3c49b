using System.Data;
using SollaRo.RazlClient.CmdLets;
using SollaRo.RazlClient.Contracts;
using SollaRo.RazlClient.Models;
using SollaRo.RazlClient.Services;
using Xunit;
using static Razl.Tests.Seed;

namespace Razl.Tests
{
    /// <summary>The module's item, field, history and connection cmdlets, behind the licence check, against the stand-in server.</summary>
    public class ItemCmdletTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own server and web
        /// root. Writes never leak between tests.
        /// </summary>
        private readonly ConnectorServerFixture _server = new();
        private readonly RazlConnection _connection;

        public ItemCmdletTests() => _connection = _server.Connect();

        public void Dispose() => _server.Dispose();

        /// <summary>
        /// SingleOrDefault gives null when the item does not exist and nothing was written.
        /// </summary>
        private ItemDetailsEx GetItem(Guid id) =>
            CmdletRuntime.Run(new GetItem { Connection = _connection, ItemID = new[] { id } }).Output.Cast<ItemDetailsEx>().SingleOrDefault();

        /// <summary>
        /// Reads Title for one language and version. Fails unless exactly one FieldData was
        /// written.
        /// </summary>
        private string GetTitle(RazlConnection connection, Guid id, string language, int version) =>
            CmdletRuntime.Run(new GetField { Connection = connection, ItemId = id, FieldId = Title, LanguageId = language, VersionNum = version }).Single<SollaRo.RazlClient.Models.FieldData>().Value;

        [Fact]
        public void ConnectionStatusThenRemoveConnection()
        {
            Assert.Equal(ConnectorStatus.Ready, CmdletRuntime.Run(new GetConnectionStatus { Connection = _connection }).Single<ConnectorStatus>());

            CmdletRuntime.Run(new RemoveConnection { Connection = _connection });

            Assert.False(Directory.Exists(Path.Combine(_server.WebRoot, "_CMP")));
            // After removal, the same connection reports NotInstalled instead of failing.
            Assert.Equal(ConnectorStatus.NotInstalled, CmdletRuntime.Run(new GetConnectionStatus { Connection = _connection }).Single<ConnectorStatus>());
        }

        [Fact]
        public void DatabaseNamesAndClearCache()
        {
            Assert.Equal(new[] { "master", "web" }, CmdletRuntime.Run(new DatabaseNames { Connection = _connection }).Output);
            // ClearCache writes nothing, so only its errors are checked.
            Assert.Empty(CmdletRuntime.Run(new ClearCache { Connection = _connection }).Errors);
        }

        [Fact]
        public void GetItemMarksEachFieldWithItsLanguageAndVersion()
        {
            var home = GetItem(Home);

            Assert.Equal("/sitecore/content/Home", home.Properties.Path);
            // Versioned fields carry their language and version number. Unversioned fields below
            // carry the language with a null version.
            var secondTitle = home.VersionedFields.Single(v => v.Number == 2).Languages.Single().Fields.Single(f => f.Id == Title);
            Assert.Equal(("en", (int?)2, "Welcome back"), (secondTitle.Language, secondTitle.Version, secondTitle.Value));
            var danishName = home.Unversioned.Single(l => l.Name == "da").Fields.Single();
            Assert.Equal(("da", (int?)null), (danishName.Language, danishName.Version));
        }

        [Fact]
        public void ChildItemsAndSearch()
        {
            var children = CmdletRuntime.Run(new GetChildItems { Connection = _connection, ParentItemId = new[] { Content } }).Output.Cast<ItemProperties>();
            // In the seed, Home is the only child of Content. About sits elsewhere until it is
            // moved.
            Assert.Equal(new[] { "Home" }, children.Select(c => c.Name));

            var found = CmdletRuntime.Run(new SearchForItems { Connection = _connection, SearchText = "about" }).Single<ItemProperties>();
            Assert.Equal(About, found.Id);
        }

        [Fact]
        public void SetFieldThenGetField()
        {
            CmdletRuntime.Run(new SetField { Connection = _connection, ItemId = Home, FieldId = Title, LanguageId = "en", VersionNum = 1, FieldData = SollaRo.RazlClient.Models.FieldData.Create("Hello") });

            Assert.Equal("Hello", GetTitle(_connection, Home, "en", 1));
            // Writing version 1 must leave version 2's seed value alone.
            Assert.Equal("Welcome back", GetTitle(_connection, Home, "en", 2));
        }

        [Fact]
        public void SetFieldBlobThenGetFieldBlob()
        {
            // The seed value of the blob field.
            Assert.Equal(Convert.FromBase64String("iVBORw0KGgpsb2dv"), CmdletRuntime.Run(new GetFieldBlob { Connection = _connection, ItemId = Logo, FieldId = Blob }).Single<byte[]>());

            // A byte above 127 is included, so the round trip must keep bytes that are not ASCII.
            var bytes = new byte[] { 1, 2, 3, 250 };
            CmdletRuntime.Run(new SetFieldBlob { Connection = _connection, ItemId = Logo, FieldId = Blob, FieldBytes = bytes });

            Assert.Equal(bytes, CmdletRuntime.Run(new GetFieldBlob { Connection = _connection, ItemId = Logo, FieldId = Blob }).Single<byte[]>());
        }

        [Fact]
        public void HistoryFromShowsTheWritesMadeSinceThen()
        {
            // One second back keeps the move inside the From window even if history times are
            // coarser than DateTime.Now.
            var before = DateTime.Now.AddSeconds(-1);
            CmdletRuntime.Run(new MoveItem { Connection = _connection, ItemId = About, NewParentId = Content });

            var history = CmdletRuntime.Run(new GetHistory { Connection = _connection, From = before }).Single<ChangeHistoryDetails>();
            // History records the user the tests run as.
            Assert.Equal(("Moved", About, "/sitecore/content/About", Environment.UserName), (history.Action, history.Id, history.Path, history.Username));
            // The seed has no history in the hour before, so a window ending at before is empty.
            Assert.Empty(CmdletRuntime.Run(new GetHistory { Connection = _connection, From = before.AddHours(-1), To = before }).Output);
        }

        [Fact]
        public void ReferencedAndReferredItems()
        {
            // In the seed, About references Home. Home is therefore referred to by About.
            Assert.Equal(Home, CmdletRuntime.Run(new GetReferencedItems { Connection = _connection, ItemId = About }).Single<ItemProperties>().Id);
            Assert.Equal(About, CmdletRuntime.Run(new GetReferredItems { Connection = _connection, ItemId = Home }).Single<ItemProperties>().Id);
        }

        [Fact]
        public void MoveChangeTemplateAndRemoveItems()
        {
            CmdletRuntime.Run(new MoveItem { Connection = _connection, ItemId = About, NewParentId = Content });
            CmdletRuntime.Run(new SetItemTemplate { Connection = _connection, ItemId = About, TemplateId = FolderTemplate });

            var about = GetItem(About).Properties;
            // The path follows the new parent, and the template name follows the new template.
            Assert.Equal(("/sitecore/content/About", "Folder"), (about.Path, about.TemplateName));

            // Home goes with the default recycle and About without it. GetItem then finds neither.
            CmdletRuntime.Run(new RemoveItem { Connection = _connection, ItemID = new[] { Home } });
            CmdletRuntime.Run(new RemoveItem { Connection = _connection, ItemID = new[] { About }, DoNotRecycle = true });
            Assert.Null(GetItem(Home));
            Assert.Null(GetItem(About));
        }

        [Fact]
        public void NewItemWithFieldsIsCreatedBySetItemAndRemoveFieldTakesOneOut()
        {
            // NewItemDetails, NewField and AddField take no connection and only build objects.
            // Nothing reaches the server until SetItem.
            var item = CmdletRuntime.Run(new NewItemDetails { Name = "News", ParentItemID = Content, TemplateID = SampleTemplate }).Single<ItemDetailsEx>();
            var english = CmdletRuntime.Run(new NewField { FieldID = Title, Value = "News", Language = "en", Version = 1 }).Single<FieldInfo>();
            var danish = CmdletRuntime.Run(new NewField { FieldID = Title, Value = "Nyheder", Language = "da", Version = 1 }).Single<FieldInfo>();
            CmdletRuntime.Run(new AddField { ItemDetails = item, FieldInfo = new[] { english, danish } });
            CmdletRuntime.Run(new SetItem { Connection = _connection, ItemDetails = new[] { item } });

            var created = GetItem(item.ItemId);
            Assert.Equal("/sitecore/content/News", created.Properties.Path);
            // The Danish title written by SetItem is readable as version 1 of "da".
            Assert.Equal("Nyheder", GetTitle(_connection, item.ItemId, "da", 1));

            var danishTitle = created.VersionedFields.Single().Languages.Single(l => l.Name == "da").Fields.Single();
            // RemoveField changes only the local item. The following SetItem writes that back and
            // drops the Danish title.
            CmdletRuntime.Run(new RemoveField { ItemDetails = created, FieldInfo = new[] { danishTitle } });
            CmdletRuntime.Run(new SetItem { Connection = _connection, ItemDetails = new[] { created } });

            Assert.Equal(new[] { "en" }, GetItem(item.ItemId).VersionedFields.Single().Languages.Select(l => l.Name));
        }

        [Fact]
        public void ReadOnlyConnectionStopsEveryWrite()
        {
            // A second connection to the same server, marked read-only.
            var readOnly = _server.Connect(readOnly: true);

            var runs = new[]
            {
                CmdletRuntime.Run(new SetField { Connection = readOnly, ItemId = Home, FieldId = Title, LanguageId = "en", VersionNum = 1, FieldData = SollaRo.RazlClient.Models.FieldData.Create("x") }),
                CmdletRuntime.Run(new SetItem { Connection = readOnly, ItemDetails = new[] { GetItem(About) } }),
                CmdletRuntime.Run(new RemoveItem { Connection = readOnly, ItemID = new[] { About } }),
                CmdletRuntime.Run(new SetItemTemplate { Connection = readOnly, ItemId = About, TemplateId = FolderTemplate }),
                CmdletRuntime.Run(new SetFieldBlob { Connection = readOnly, ItemId = Logo, FieldId = Blob, FieldBytes = new byte[] { 1 } }),
            };

            // Each write reports exactly one non-terminating error wrapping ReadOnlyException, so
            // Run itself does not throw.
            Assert.All(runs, run => Assert.IsType<ReadOnlyException>(Assert.Single(run.Errors).Exception.InnerException));
            // The seed values are untouched after every refused write.
            Assert.Equal("Welcome", GetTitle(_connection, Home, "en", 1));
            Assert.NotNull(GetItem(About));
        }

        [Fact]
        public void AnItemThatDoesNotExistGivesNothingOrAnError()
        {
            Assert.Null(GetItem(Guid.NewGuid()));
            // A missing item gives null from GetItem, but MoveItem reports a "not found" error.
            var run = CmdletRuntime.Run(new MoveItem { Connection = _connection, ItemId = Guid.NewGuid(), NewParentId = Content });
            Assert.Contains(run.Errors, e => e.Exception.Message.Contains("not found"));
        }

        [Fact]
        public void AWrongAccessGuidIsRewrittenWhereTheWebRootIsKnownAndFailsElsewhere()
        {
            var withoutWebRoot = _server.Connect(withWebRoot: false);
            var config = Path.Combine(_server.WebRoot, "_CMP", "web.config");
            // Changes the installed guid, so neither connection's guid matches the config.
            File.WriteAllText(config, File.ReadAllText(config).Replace(_server.AccessGuid.ToString(), Guid.NewGuid().ToString()));

            // This connection has no web root, so it cannot rewrite the config and fails with
            // InvalidAccessGuid.
            var failed = CmdletRuntime.Run(new GetChildItems { Connection = withoutWebRoot, ParentItemId = new[] { Content } });
            Assert.Contains(failed.Errors, e => e.Exception.Message.Contains("InvalidAccessGuid"));

            // The connection that knows the web root writes its guid back and then succeeds.
            Assert.Equal(Home, CmdletRuntime.Run(new GetChildItems { Connection = _connection, ParentItemId = new[] { Content } }).Single<ItemProperties>().Id);
            Assert.Contains(_server.AccessGuid.ToString(), File.ReadAllText(config));
        }
    }
}
