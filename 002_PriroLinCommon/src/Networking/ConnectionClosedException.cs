namespace PriroLin.Common.Networking;

/// <summary>
/// A connection closed exception.
/// </summary>
public class ConnectionClosedException : Exception
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectionClosedException"/> class.
    /// </summary>
    public ConnectionClosedException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectionClosedException"/> class.
    /// </summary>
    /// <param name="message">Exception message.</param>
    public ConnectionClosedException(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectionClosedException"/> class.
    /// </summary>
    /// <param name="message">Exception message.</param>
    /// <param name="innerException">The wrapped exception.</param>
    public ConnectionClosedException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
