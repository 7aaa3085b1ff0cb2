namespace PriroLin.Common.Networking;

/// <summary>
/// A negotiate communication exception.
/// </summary>
public class NegotiateCommunicationException : Exception
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NegotiateCommunicationException"/> class.
    /// </summary>
    public NegotiateCommunicationException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="NegotiateCommunicationException"/> class.
    /// </summary>
    /// <param name="message">Exception message.</param>
    public NegotiateCommunicationException(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="NegotiateCommunicationException"/> class.
    /// </summary>
    /// <param name="message">Exception message.</param>
    /// <param name="innerException">The wrapped exception.</param>
    public NegotiateCommunicationException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
