using Profile.Core.Domain.Commands;

namespace Profile.Core.Messaging.Abstractions;

/// <summary>
/// Sends messages to named queues.
/// </summary>
public interface IMessageSender
{
    /// <summary>
    /// Send a message to the queue.
    /// </summary>
    Task SendAsync<T>(T message, string queueName) where T : class;

    /// <summary>
    /// Send a command to the queue.
    /// </summary>
    Task<ICommandResult> SendCommandAsync<T>(T message, string queueName) where T : class;
}
