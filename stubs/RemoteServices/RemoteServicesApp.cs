// Stand-in for the back end's config, file and user modules, which this repo does not hold: it serves the routes
// that the clients in src/ call, on in-memory state seeded from seed.json.
using System.Text.Json;
using Furion.Extensions;
using Microsoft.AspNetCore.Mvc;
using Rendanix.Model;
using Rendanix.Model.Request;

namespace RemoteServices;

/// <summary>
/// Builds the web app: /config/config/*, /file/file/*, /user/user/users and /user/organization/userOrgIds.
/// </summary>
public static class RemoteServicesApp
{
    public static WebApplication Build(string[] args)
    {
        var app = WebApplication.CreateBuilder(args).Build();
        var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")), JsonSerializerOptions.Web);
        var files = new List<(FileItem Item, byte[] Bytes)>();
        long lastFileId = 0;

        Config ByCode(string code) => seed.Configs.FirstOrDefault(c => c.Code == code);
        FileItem Store(string name, string contentType, byte[] bytes, RelationQueryRequest relation)
        {
            lock (files)
            {
                var id = ++lastFileId;
                var item = new FileItem { Id = id, Url = $"/files/{id}/{name}", Name = name, Size = bytes.Length, ContentType = contentType, RelationType = relation.RelationType, RelationId = relation.RelationId };
                files.Add((item, bytes));
                return item;
            }
        }
        async Task<(List<IFormFile> Files, RelationQueryRequest Relation)> ReadForm(HttpRequest request)
        {
            var form = await request.ReadFormAsync();
            return (form.Files.ToList(), new RelationQueryRequest { RelationType = form["RelationType"], RelationId = long.TryParse(form["RelationId"], out var id) ? id : 0 });
        }
        FileItem StoreForm(IFormFile file, RelationQueryRequest relation) => Store(file.FileName, file.ContentType, file.ToByteArray(), relation);
        (FileItem Item, byte[] Bytes) Find(Func<FileItem, bool> match)
        {
            lock (files) return files.FirstOrDefault(f => match(f.Item));
        }
        Response<bool?> Delete(Func<FileItem, bool> match)
        {
            lock (files) return Reply<bool?>(files.RemoveAll(f => match(f.Item)) > 0 ? true : null, "file not found");
        }

        app.MapGet("/config/config/list", () => Reply(seed.Configs, null));
        app.MapGet("/config/config/detail", (long id) => Reply(seed.Configs.FirstOrDefault(c => c.Id == id), "config not found"));
        app.MapGet("/config/config/value", (string code) => Reply(ByCode(code)?.Value, "config not found"));
        app.MapGet("/config/config/groupList", () => Reply(seed.Configs.Select(c => c.GroupCode).Distinct(), null));
        app.MapGet("/config/config/tokenExpire", () => Reply(ByCode("sys_token_expire")?.Value, "config not found"));
        app.MapGet("/config/config/refreshTokenExpire", () => Reply(ByCode("sys_refresh_token_expire")?.Value, "config not found"));

        app.MapGet("/file/file/page", ([AsParameters] PageFileRequest request) =>
        {
            lock (files)
            {
                var items = files.Select(f => f.Item).Skip((request.Page - 1) * request.PageSize).Take(request.PageSize).ToList();
                return Reply(new PagedList<FileItem> { Page = request.Page, PageSize = request.PageSize, Total = files.Count, Items = items }, null);
            }
        });
        app.MapPost("/file/file/uploadFile", async (HttpRequest request) =>
        {
            var (uploads, relation) = await ReadForm(request);
            return Reply(uploads.Count == 1 ? StoreForm(uploads[0], relation) : null, "one file is expected");
        });
        app.MapPost("/file/file/uploadFiles", async (HttpRequest request) =>
        {
            var (uploads, relation) = await ReadForm(request);
            return Reply(uploads.Count > 0 ? uploads.Select(f => StoreForm(f, relation)).ToList() : null, "no file was sent");
        });
        app.MapPost("/file/file/uploadFileFromBase64", ([FromBody] UploadFileRequest request) =>
        {
            var bytes = new byte[request.Base64?.Length ?? 0];
            var length = 0;
            var valid = !string.IsNullOrWhiteSpace(request.FileName) && Convert.TryFromBase64String(request.Base64 ?? "", bytes, out length);
            return Reply(valid ? Store(request.FileName, "application/octet-stream", bytes[..length], request) : null, "the file is not valid Base64 with a name");
        });
        app.MapGet("/file/file/downloadFileBase64", (string url) =>
        {
            var bytes = Find(f => f.Url == url).Bytes;
            return Reply(bytes is null ? null : Convert.ToBase64String(bytes), "file not found");
        });
        app.MapGet("/file/file/file", ([AsParameters] GetRequest request) => Reply(Find(f => f.Id == request.Id).Item, "file not found"));
        app.MapGet("/file/file/relationFiles", ([AsParameters] RelationQueryRequest request) =>
        {
            lock (files) return Reply(files.Select(f => f.Item).Where(f => f.RelationType == request.RelationType && f.RelationId == request.RelationId).ToList(), null);
        });
        app.MapDelete("/file/file/deleteById", (long id) => Delete(f => f.Id == id));
        app.MapDelete("/file/file/deleteByUrl", (string url) => Delete(f => f.Url == url));

        app.MapPost("/user/user/users", (GetUserIdsRequest request) =>
            Reply(seed.UserOrgIds.Where(u => request.OrgId is null || u.Value.Contains(request.OrgId.Value)).Select(u => u.Key).ToList(), null));
        app.MapGet("/user/organization/userOrgIds", (HttpRequest request) =>
        {
            // A plain stand-in for sign-in: the current user is the id in "Bearer <user id>".
            var token = request.Headers.Authorization.ToString();
            long userId = 0;
            var known = token.StartsWith("Bearer ") && long.TryParse(token["Bearer ".Length..], out userId) && seed.UserOrgIds.ContainsKey(userId);
            return Reply(known ? seed.UserOrgIds[userId] : null, "not signed in");
        });
        return app;
    }

    /// <summary>
    /// A successful answer with the result, or an unsuccessful one with the message when it is null.
    /// </summary>
    private static Response<T> Reply<T>(T result, string message)
    {
        return result is null
            ? new Response<T> { Type = "error", Code = 400, Message = message }
            : new Response<T> { Type = "success", Code = 200, Result = result };
    }
}
