using System.Diagnostics;
using MassTransit;
using Profile.Core.Domain.Commands;

namespace Profile.Core.Messaging.Abstractions;

/// <summary>
/// Hands a consumed command to the service of its model.
/// </summary>
public interface IGenericMessageHandler
{
    /// <summary>
    /// Invoke the service of the command model.
    /// </summary>
    Task Invoke<TCommandModel>(ActivitySource activitySource, ConsumeContext<TCommandModel> context)
        where TCommandModel : class, ICommandModel;
}
