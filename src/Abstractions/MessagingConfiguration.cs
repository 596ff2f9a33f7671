/*
 * Holds the broker address and a map of send queues. SetConnection builds a rabbitmq URI with
 * escaped credentials, and AddSendQueue maps each queue name to a queue: URI.
 */
namespace Profile.Core.Messaging.Abstractions;

/// <inheritdoc />
public class MessagingConfiguration : IMessagingConfiguration
{
    private readonly Dictionary<string, Uri> _sendQueues = new();

    /// <inheritdoc />
    public Uri Uri { get; private set; } = null!;

    /// <inheritdoc />
    public IReadOnlyDictionary<string, Uri> SendQueues => _sendQueues;

    /// <inheritdoc />
    public void SetConnection(string hostName, string userName, string password)
    {
        Uri = new Uri($"rabbitmq://{Uri.EscapeDataString(userName)}:{Uri.EscapeDataString(password)}@{hostName}");
    }

    /// <inheritdoc />
    public void AddSendQueue(string path)
    {
        // Indexer assignment, so adding the same name twice overwrites the entry instead of
        // throwing.
        _sendQueues[path] = new Uri($"queue:{path}");
    }
}
