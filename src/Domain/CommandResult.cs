namespace Profile.Core.Domain.Commands;

/// <inheritdoc />
public class CommandResult : ICommandResult
{
    /// <inheritdoc />
    public bool Success { get; set; }

    /// <inheritdoc />
    public List<string> Errors { get; set; } = new();
}
