// Stand-in for the Furion framework, which the package registry here does not serve; written from its callers in src/.
namespace Furion.FriendlyException;

/// <summary>
/// An exception that carries an error code, with the code's name in its message.
/// </summary>
public class OopsException(object errorCode) : Exception($"[{errorCode}]")
{
    /// <summary>
    /// The error code.
    /// </summary>
    public object ErrorCode { get; } = errorCode;
}
