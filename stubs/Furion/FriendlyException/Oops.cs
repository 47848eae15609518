// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
namespace Furion.FriendlyException;

/// <summary>
/// Makes friendly exceptions.
/// </summary>
public static class Oops
{
    /// <summary>
    /// An exception for the error code.
    /// </summary>
    public static OopsException Oh(object errorCode) => new(errorCode);
}
