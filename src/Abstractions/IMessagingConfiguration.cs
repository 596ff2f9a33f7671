namespace Profile.Core.Messaging.Abstractions;

/// <summary>
/// Messaging configuration.
/// </summary>
public interface IMessagingConfiguration
{
    /// <summary>
    /// Host address with credentials.
    /// </summary>
    Uri Uri { get; }

    /// <summary>
    /// Send queue addresses by queue name.
    /// </summary>
    IReadOnlyDictionary<string, Uri> SendQueues { get; }

    /// <summary>
    /// Set connection credentials.
    /// </summary>
    void SetConnection(string hostName, string userName, string password);

    /// <summary>
    /// Add new queue to sending queue list.
    /// </summary>
    void AddSendQueue(string path);
}
