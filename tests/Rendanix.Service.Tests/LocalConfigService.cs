using Rendanix.ConfigCenter.Request;
using Rendanix.Model;
using Rendanix.Model.Request;

namespace Rendanix.Service.Tests;

/// <summary>
/// A config module hosted in-process: a token expiry of 7 and the sys_oplog value given.
/// </summary>
internal class LocalConfigService(bool operationLog = false) : IConfigService
{
    public Task<int> GetTokenExpireAsync(CancellationToken cancellationToken = default) => Task.FromResult(7);

    public Task<T> GetConfigValueAsync<T>(string code, CancellationToken cancellationToken = default) => Task.FromResult(code == "sys_oplog" ? (T)(object)operationLog : default);

    public Task<IEnumerable<Config>> GetListAsync(CancellationToken cancellationToken = default) => throw new NotImplementedException();

    public Task<bool> AddConfigAsync(AddConfigRequest item, CancellationToken cancellationToken = default) => throw new NotImplementedException();

    public Task<bool> UpdateConfigAsync(UpdateConfigRequest item, CancellationToken cancellationToken = default) => throw new NotImplementedException();

    public Task<bool> DeleteConfigAsync(DeleteRequest request, CancellationToken cancellationToken = default) => throw new NotImplementedException();

    public Task<bool> BatchDeleteConfigAsync(IEnumerable<long> ids, CancellationToken cancellationToken = default) => throw new NotImplementedException();

    public Task<Config> GetDetailAsync(GetRequest request, CancellationToken cancellationToken = default) => throw new NotImplementedException();

    public Task<IEnumerable<string>> GetGroupListAsync(CancellationToken cancellationToken = default) => throw new NotImplementedException();

    public Task<int> GetRefreshTokenExpireAsync(CancellationToken cancellationToken = default) => throw new NotImplementedException();
}
