/*
 * Handles one consumed command by resolving the IService for its model type inside a fresh DI
 * scope, invoking it with the message, and recording the outcome on a tracing activity. A failed
 * result is turned into a ServerHandlerException so the consume fails instead of completing
 * quietly.
 */
using System.Diagnostics;
using MassTransit;
using Microsoft.Extensions.DependencyInjection;
using Profile.Core.Domain.Commands;
using Profile.Core.Domain.Exceptions;
using Profile.Core.Messaging.Abstractions;

namespace Profile.Core.Messaging;

/// <inheritdoc />
public class GenericMessageHandler : IGenericMessageHandler
{
    private readonly IServiceScopeFactory _scopeFactory;

    /// <summary>
    /// Initializes a new instance of the <see cref="GenericMessageHandler"/> class.
    /// </summary>
    public GenericMessageHandler(IServiceScopeFactory scopeFactory)
    {
        _scopeFactory = scopeFactory;
    }

    /// <inheritdoc />
    public async Task Invoke<TCommandModel>(ActivitySource activitySource, ConsumeContext<TCommandModel> context)
        where TCommandModel : class, ICommandModel
    {
        using var activity = activitySource.StartActivity();
        // A new scope per message gives scoped services their own instances even though this
        // handler is registered as a singleton.
        using var scope = _scopeFactory.CreateScope();
        var service = scope.ServiceProvider.GetRequiredService<IService<TCommandModel>>();
        var result = await service.Invoke(context.Message);
        if (!result.Success)
        {
            activity?.SetTag("Error", result.Errors.ToErrorMessage());
            activity?.SetStatus(ActivityStatusCode.Error);
            throw new ServerHandlerException(result.Errors.ToErrorMessage("Consumer Error"));
        }

        activity?.SetStatus(ActivityStatusCode.Ok);
    }
}
