namespace PriroLin.Common.Networking;

/// <summary>
/// A connect exception.
/// </summary>
public class ConnectException : Exception
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectException"/> class.
    /// </summary>
    public ConnectException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectException"/> class.
    /// </summary>
    /// <param name="message">Exception message.</param>
    public ConnectException(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectException"/> class.
    /// </summary>
    /// <param name="message">Exception message.</param>
    /// <param name="innerException">The wrapped exception.</param>
    public ConnectException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
