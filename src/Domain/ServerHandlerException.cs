namespace Profile.Core.Domain.Exceptions;

/// <summary>
/// Exception for a failed handler.
/// </summary>
public class ServerHandlerException : Exception
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ServerHandlerException"/> class.
    /// </summary>
    /// <param name="message">Exception message.</param>
    public ServerHandlerException(string message) : base(message) { }
}
