// The host's part, which a Furion application plays for the library: it builds its host with the start,
// registers CAP, and calls the clients against stubs/RemoteServices. Run: dotnet run --project examples/Host -- FILE
using System.Text;
using DotNetCore.CAP;
using Furion;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Rendanix.Model.Request;
using Rendanix.Service;

var builder = Host.CreateApplicationBuilder(new HostApplicationBuilderSettings { ContentRootPath = AppContext.BaseDirectory });
builder.Services.AddCap(cap =>
{
    cap.UsePostgreSql(builder.Configuration.GetConnectionString("Cap"));
    cap.UseInProcessTransport();
});
builder.Inject();
using var host = builder.Build();
await host.StartAsync();

var config = host.Services.GetRequiredService<IConfigClient>();
foreach (var item in await config.GetListAsync())
{
    Console.WriteLine($"config {item.Code} = {item.Value}");
}
Console.WriteLine($"sys_oplog reads {await config.GetConfigValueAsync<bool>("sys_oplog")}");

var path = args.Length > 0 ? args[0] : throw new ArgumentException("Give the path of a text file to upload.");
var bytes = await File.ReadAllBytesAsync(path);
var files = host.Services.GetRequiredService<IFileClient>();
var upload = new FormFile(new MemoryStream(bytes), 0, bytes.Length, "File", Path.GetFileName(path)) { Headers = new HeaderDictionary { ["Content-Type"] = "text/plain" } };
var uploaded = await files.WriteAsync(new FileUploadRequest { File = upload, RelationType = "example", RelationId = 1 });
Console.WriteLine($"uploaded {uploaded.Name} as {uploaded.Url}; read back:");
Console.WriteLine(Encoding.UTF8.GetString(await files.ReadBytesAsync(uploaded.Url)));

var visit = new WriteVisitLogRequest { ControllerName = "Example", ActionName = "Main", Account = "example", LogDateTime = DateTime.Now };
Console.WriteLine($"visit log published through CAP: {await host.Services.GetRequiredService<ILogClient>().WriteAsync(visit)}");

// The monitor's entry for one request; EventBusLoggingWriter makes an operation log of it.
var monitor = host.Services.GetRequiredService<ILoggerFactory>().CreateLogger("System.Logging.LoggingMonitor");
var entry = JsonConvert.SerializeObject(new
{
    controllerName = "Example",
    actionName = "upload",
    actionTypeName = "UploadAsync",
    displayTitle = "Upload a file",
    httpMethod = "POST",
    requestUrl = "http://127.0.0.1/example/upload",
    remoteIPv4 = "127.0.0.1",
    userAgent = "example-host/1.0",
    timeOperationElapsedMilliseconds = 5,
    parameters = new[] { new { name = "path", value = path } },
    returnInformation = new { httpStatusCode = 200, value = uploaded.Url },
});
using (monitor.BeginScope(new Dictionary<string, object> { ["loggingMonitor"] = entry }))
{
    monitor.LogInformation("example request");
}

// Database logging drains its queue when the host begins to stop, so the writer has run before CAP stops.
await host.StopAsync();
Console.WriteLine("host stopped");
