namespace Profile.Core.Messaging;

/// <summary>
/// General exception for messaging.
/// </summary>
[Serializable]
public class MessagingException : Exception
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MessagingException"/> class.
    /// </summary>
    public MessagingException() { }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="MessagingException"/> class.
    /// </summary>
    /// <param name="message">Exception message.</param>
    public MessagingException(string message) : base(message) { }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="MessagingException"/> class.
    /// </summary>
    /// <param name="message">Exception message.</param>
    /// <param name="inner">Inner exception.</param>
    public MessagingException(string message, Exception inner) : base(message, inner) { }
    
}
