namespace Rendanix.Model;

/// <summary>
/// A module's answer without a result.
/// </summary>
public class Response
{
    /// <summary>
    /// The kind of answer: success, warning or error.
    /// </summary>
    public string Type { get; set; }

    /// <summary>
    /// The status code; 200 means success.
    /// </summary>
    public int Code { get; set; }

    /// <summary>
    /// Why the call failed, or a note on its success.
    /// </summary>
    public string Message { get; set; }

    /// <summary>
    /// True when the code is 200.
    /// </summary>
    public bool IsSuccessful => Code == 200;
}
