using Profile.Core.Domain.Commands;

namespace Profile.Core.Messaging.Example;

/// <summary>
/// Command to greet someone by name.
/// </summary>
public class GreetCommand : ICommandModel
{
    /// <summary>
    /// The name to greet.
    /// </summary>
    public string Name { get; set; } = string.Empty;
}
