namespace Profile.Core.Domain.Commands;

/// <summary>
/// Marker of command messages.
/// </summary>
public interface ICommandModel
{
}
