namespace Rendanix.Model;

/// <summary>
/// Error codes that the subscriber bases throw.
/// </summary>
public enum ErrorCode
{
    /// <summary>
    /// A CAP subscriber's handler is missing or returned false.
    /// </summary>
    SubscribeBindFailed,

    /// <summary>
    /// The handled data was rejected.
    /// </summary>
    DataIsInvalid,

    /// <summary>
    /// An event-bus handler is missing or returned false.
    /// </summary>
    tokenNotFound,
}
