// Stand-in for the connector that the client installs into a content server's web root. It serves
// a web root folder given on the command line (--webroot) and answers only while the connector
// stands in it, at /_CMP/RazlService.asmx (SOAP 1.1, through SoapCore) and /_CMP/RazlStream.axd
// (blob GET, and POST with upload=true). The access guid is the one in <web root>/_CMP/web.config.
using System.Xml.Linq;
using SoapCore;

namespace SollaRo.Razl.Service
{
    /// <summary>The connector's files in the served web root.</summary>
    public class ConnectorFolder
    {
        private readonly string _webRoot;

        public ConnectorFolder(string webRoot) => _webRoot = webRoot;

        public bool Installed => File.Exists(Path.Combine(_webRoot, "_CMP", "RazlService.asmx"));

        /// <summary>The guid in _CMP/web.config, or null while there is none.</summary>
        public Guid? AccessGuid()
        {
            var config = Path.Combine(_webRoot, "_CMP", "web.config");
            if (!File.Exists(config)) return null;
            var setting = XDocument.Load(config).Descendants("add").FirstOrDefault(a => (string)a.Attribute("key") == "accessGuid");
            return Guid.TryParse((string)setting?.Attribute("value"), out var guid) ? guid : null;
        }
    }

    public static class ConnectorServer
    {
        public static void Main(string[] args) => Build(args).Run();

        /// <summary>Builds the server from its command line: --urls and --webroot.</summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var webRoot = builder.Configuration["webroot"] ?? throw new ArgumentException("--webroot <folder> is required");
            var folder = new ConnectorFolder(webRoot);
            var store = new ContentStore(Path.Combine(AppContext.BaseDirectory, "content.json"));
            builder.Services.AddSoapCore();
            builder.Services.AddSingleton(folder);
            builder.Services.AddSingleton(store);
            builder.Services.AddSingleton<IRazlService, RazlService>();

            var app = builder.Build();
            app.Use(async (context, next) =>
            {
                if (!folder.Installed) context.Response.StatusCode = StatusCodes.Status404NotFound;
                else await next();
            });
            ((IApplicationBuilder)app).UseSoapEndpoint<IRazlService>("/_CMP/RazlService.asmx", new SoapEncoderOptions(), SoapSerializer.DataContractSerializer);
            app.MapGet("/_CMP/RazlStream.axd", (HttpRequest request) =>
            {
                if (folder.AccessGuid() != Guid.Parse(request.Query["accessGuid"])) return Results.Unauthorized();
                lock (store.Lock)
                {
                    var data = store.GetBlob(BlobKey(request));
                    return data == null ? Results.NotFound() : Results.Bytes(data, "application/octet-stream");
                }
            });
            app.MapPost("/_CMP/RazlStream.axd", async (HttpRequest request) =>
            {
                if (folder.AccessGuid() != Guid.Parse(request.Query["accessGuid"])) return Results.Unauthorized();
                using var body = new MemoryStream();
                await request.Body.CopyToAsync(body);
                lock (store.Lock)
                {
                    var item = store.Find(request.Query["database"], Guid.Parse(request.Query["itemId"]));
                    if (item == null) return Results.NotFound();
                    store.SetBlob(BlobKey(request), body.ToArray());
                    store.Record(request.Query["database"], item, "Saved", request.Query["language"], Math.Max(0, int.Parse(request.Query["versionNumber"])));
                }
                return Results.Ok();
            });
            return app;
        }

        private static string BlobKey(HttpRequest request) => ContentStore.BlobKey(
            request.Query["database"], Guid.Parse(request.Query["itemId"]), Guid.Parse(request.Query["fieldId"]),
            request.Query["language"], int.Parse(request.Query["versionNumber"]));
    }
}
