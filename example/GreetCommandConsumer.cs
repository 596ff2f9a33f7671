using System.Diagnostics;
using MassTransit;
using Profile.Core.Messaging.Abstractions;

namespace Profile.Core.Messaging.Example;

/// <summary>
/// Consumes greet commands from the greet-command queue.
/// </summary>
public class GreetCommandConsumer(IGenericMessageHandler handler) : IConsumer<GreetCommand>
{
    private static readonly ActivitySource Source = new("Example");

    /// <inheritdoc />
    public Task Consume(ConsumeContext<GreetCommand> context) => handler.Invoke(Source, context);
}
