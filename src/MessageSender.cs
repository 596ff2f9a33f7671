/*
 * Sends a message to a queue chosen by name: the name is looked up in the configured send queues,
 * MassTransit resolves a send endpoint for that address, and the message goes to it. Both methods
 * wrap any failure in a MessagingException that names the queue.
 */
using MassTransit;
using Profile.Core.Domain.Commands;
using Profile.Core.Messaging.Abstractions;

namespace Profile.Core.Messaging;

/// <inheritdoc />
public class MessageSender : IMessageSender
{
    private readonly IMessagingConfiguration _configuration;
    private readonly ISendEndpointProvider _endpointProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="MessageSender"/> class.
    /// </summary>
    public MessageSender(ISendEndpointProvider endpointProvider, IMessagingConfiguration configuration)
    {
        _endpointProvider = endpointProvider;
        _configuration = configuration;
    }

    /// <inheritdoc />
    public async Task SendAsync<T>(T message, string queueName)
        where T : class
    {
        try
        {
            var address = _configuration.SendQueues[queueName];
            var sender = await _endpointProvider.GetSendEndpoint(address);
            await sender.Send(message);

        }
        catch (Exception e)
        {
            // The original exception is kept as the inner exception.
            throw new MessagingException("Unable to send message on queue: " + queueName, e);
        }
    }

    /// <inheritdoc />
    public async Task<ICommandResult> SendCommandAsync<T>(T message, string queueName)
        where T : class
    {
        try
        {
            // SendCommandAsync only ever returns a successful CommandResult, and every failure
            // surfaces as the thrown MessagingException.
            var address = _configuration.SendQueues[queueName];
            var sender = await _endpointProvider.GetSendEndpoint(address);
            await sender.Send(message);
            return new CommandResult { Success = true };
        }
        catch (Exception e)
        {
            throw new MessagingException("Unable to send message on queue: " + queueName, e);
        }
    }
}
