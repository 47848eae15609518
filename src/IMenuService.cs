/*
 * Declares two lookups that return button permission strings: one for the signed-in user's own set
 * and one for every button permission in the system.
 */
using System.ComponentModel;

using Furion.DependencyInjection;

namespace Rendanix.Service;

/// <summary>
/// ITransient lets Furion register implementations with a transient lifetime.
/// </summary>
public interface IMenuService : ITransient, IPrivateDependency
{
    /// <summary>
    /// 获取当前登录用户的权限集合
    /// </summary>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("获取按钮权限集合")]
    Task<IEnumerable<string>> GetOwnBtnPermsAsync(
        CancellationToken cancellationToken = default);

    /// <summary>
    /// 获取系统中所有的按钮权限
    /// </summary>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IEnumerable<string>> GetAllBtnPermsAsync(
        CancellationToken cancellationToken = default);
}
