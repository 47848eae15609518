namespace Rendanix.Model;

/// <summary>
/// A module's answer with a result.
/// </summary>
public class Response<T> : Response
{
    /// <summary>
    /// The result of the call.
    /// </summary>
    public T Result { get; set; }
}
