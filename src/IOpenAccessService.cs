/*
 * Looks up an OpenAccess record by its access key string.
 */
using Rendanix.Model;

using Furion.DependencyInjection;

namespace Rendanix.Service;

public interface IOpenAccessService : ITransient, IPrivateDependency
{
    Task<OpenAccess> GetByKeyAsync(string accessKey);
}
