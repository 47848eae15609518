using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Rendanix.Model.Request;

namespace Rendanix.Service.Tests;

public class HttpClientTests(RemoteServer server) : IClassFixture<RemoteServer>
{
    private IHost Host(Action<IServiceCollection> services = null) => TestHost.Build(new() { ["Host"] = server.Url }, services);

    private static IFormFile FormFile(string name, string fileName, byte[] bytes)
    {
        return new FormFile(new MemoryStream(bytes), 0, bytes.Length, name, fileName) { Headers = new HeaderDictionary { ["Content-Type"] = "text/plain" } };
    }

    [Fact]
    public async Task ConfigClientReadsTheConfigModule()
    {
        using var host = Host();
        var client = host.Services.GetRequiredService<IConfigClient>();
        Assert.Equal(["sys_oplog", "sys_token_expire", "sys_refresh_token_expire"], (await client.GetListAsync()).Select(c => c.Code));
        Assert.Equal("sys_token_expire", (await client.GetDetailAsync(2)).Code);
        Assert.Null(await client.GetDetailAsync(999));
        Assert.True(await client.GetConfigValueAsync<bool>("sys_oplog"));
        Assert.Equal(30, await client.GetConfigValueAsync<int>("sys_token_expire"));
        Assert.Equal(["system", "security"], await client.GetGroupListAsync());
        Assert.Equal(30, await client.GetTokenExpireAsync());
        Assert.Equal(1440, await client.GetRefreshTokenExpireAsync());
    }

    [Fact]
    public async Task FileClientUploadsReadsFindsAndDeletesFiles()
    {
        using var host = Host();
        var client = host.Services.GetRequiredService<IFileClient>();
        var uploaded = await client.WriteAsync(new FileUploadRequest { File = FormFile("File", "a.txt", "hello"u8.ToArray()), RelationType = "order", RelationId = 7 });
        Assert.Equal(("a.txt", "text/plain", "order", 7L), (uploaded.Name, uploaded.ContentType, uploaded.RelationType, uploaded.RelationId));
        Assert.Equal("hello"u8.ToArray(), await client.ReadBytesAsync(uploaded.Url));
        var fromBase64 = await client.WriteAsync(new UploadFileRequest { Base64 = Convert.ToBase64String([1, 2, 3]), FileName = "b.bin", RelationType = "order", RelationId = 7 });
        Assert.Equal([1, 2, 3], await client.ReadBytesAsync(fromBase64.Url));
        var several = await client.WriteAsync(new UploadFilesRequest { Files = [FormFile("Files", "c.txt", [4]), FormFile("Files", "d.txt", [5])], RelationType = "invoice", RelationId = 8 });
        Assert.Equal(["c.txt", "d.txt"], several.Select(f => f.Name));

        var page = await client.GetPageAsync(new PageFileRequest { Page = 2, PageSize = 3 });
        Assert.Equal((4, "d.txt"), (page.Total, page.Items.Single().Name));
        Assert.Equal("a.txt", (await client.GetFileAsync(new GetRequest { Id = uploaded.Id })).Name);
        Assert.Equal([uploaded.Id, fromBase64.Id], (await client.GetRelationFilesAsync(new RelationQueryRequest { RelationType = "order", RelationId = 7 })).Select(f => f.Id));

        Assert.True(await client.DeleteByIdAsync(uploaded.Id));
        Assert.True(await client.DeleteByUrlAsync(fromBase64.Url));
        Assert.Null(await client.ReadBytesAsync(uploaded.Url));
        Assert.Null(await client.ReadBytesAsync(fromBase64.Url));
        Assert.False(await client.DeleteByIdAsync(uploaded.Id));
    }

    [Fact]
    public async Task OrganizationClientForwardsTheRequestsAuthorization()
    {
        using var host = Host();
        var accessor = host.Services.GetRequiredService<IHttpContextAccessor>();
        // The incoming request's content header does not belong on the outgoing GET and is dropped.
        accessor.HttpContext = new DefaultHttpContext { Request = { Headers = { Authorization = "Bearer 1", ContentType = "application/json" } } };
        Assert.Equal([10L, 11L], await host.Services.GetRequiredService<IOrganizationClient>().GetUserOrgIdsAsync());
        accessor.HttpContext = null;
        Assert.Null(await host.Services.GetRequiredService<IOrganizationClient>().GetUserOrgIdsAsync());
    }

    [Fact]
    public async Task UserClientGetsUserIdsForAFilter()
    {
        using var host = Host();
        Assert.Equal([1L, 2L], await host.Services.GetRequiredService<IUserClient>().GetUserIdsAsync(new GetUserIdsRequest { OrgId = 11 }));
    }

    [Fact]
    public async Task ClientCallsTheServiceInProcessWhenItIsHosted()
    {
        using var host = TestHost.Build(services: services => services.AddSingleton<IConfigService>(new LocalConfigService()));
        Assert.Equal(7, await host.Services.GetRequiredService<IConfigClient>().GetTokenExpireAsync());
    }

    [Fact]
    public async Task BaseAddressComesFromTheCurrentRequestWhenHostIsBlankElseResolvingFails()
    {
        using var host = TestHost.Build(new() { ["Host"] = "" });
        var accessor = host.Services.GetRequiredService<IHttpContextAccessor>();
        var url = new Uri(server.Url);
        accessor.HttpContext = new DefaultHttpContext { Request = { Scheme = url.Scheme, Host = new HostString(url.Authority), Path = "/api/v1/test" } };
        Assert.Equal(30, await host.Services.GetRequiredService<IConfigClient>().GetTokenExpireAsync());
        accessor.HttpContext = null;
        Assert.ThrowsAny<Exception>(() => host.Services.GetRequiredService<IConfigClient>());
    }
}
