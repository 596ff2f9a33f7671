namespace Profile.Core.Domain.Commands;

/// <summary>
/// Result of a command.
/// </summary>
public interface ICommandResult
{
    /// <summary>
    /// Whether the command succeeded.
    /// </summary>
    bool Success { get; }

    /// <summary>
    /// Error messages.
    /// </summary>
    List<string> Errors { get; }
}
