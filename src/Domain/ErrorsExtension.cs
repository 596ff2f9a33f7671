namespace Profile.Core.Domain.Commands;

/// <summary>
/// Error messages extension.
/// </summary>
public static class ErrorsExtension
{
    /// <summary>
    /// Join the error messages, after the title when one is given.
    /// </summary>
    public static string ToErrorMessage(this IEnumerable<string> errors, string? title = null)
    {
        var message = string.Join("; ", errors);
        return title is null ? message : $"{title}: {message}";
    }
}
