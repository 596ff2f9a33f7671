namespace Profile.Core.Domain.Commands;

/// <summary>
/// Service that handles a command model.
/// </summary>
public interface IService<in TCommandModel>
    where TCommandModel : ICommandModel
{
    /// <summary>
    /// Handle the command model.
    /// </summary>
    Task<ICommandResult> Invoke(TCommandModel model);
}
