/*
 * Handles a GreetCommand by printing a greeting for its name, or returns a failed CommandResult
 * with one error message when the name is empty.
 */
using Profile.Core.Domain.Commands;

namespace Profile.Core.Messaging.Example;

/// <summary>
/// Prints a greeting; an empty name fails.
/// </summary>
public class GreetService : IService<GreetCommand>
{
    /// <inheritdoc />
    public Task<ICommandResult> Invoke(GreetCommand model)
    {
        var result = new CommandResult { Success = model.Name != string.Empty };
        if (result.Success)
            Console.WriteLine($"Hello, {model.Name}");
        else
            result.Errors.Add("Name is empty");
        // The work is synchronous, so an already completed task is returned.
        return Task.FromResult<ICommandResult>(result);
    }
}
