namespace Profile.Core.Messaging.Abstractions;

/// <summary>
/// Messaging configuration section.
/// </summary>
public class MessagingConfigurationSection
{
    /// <summary>
    /// The path of the host.
    /// </summary>
    public string HostName { get; set; } = string.Empty;

    /// <summary>
    /// The user name to authenticate with.
    /// </summary>
    public string UserName { get; set; } = string.Empty;

    /// <summary>
    /// The password to authenticate with.
    /// </summary>
    public string Password { get; set; } = string.Empty;

    /// <summary>
    /// The names of the send queues.
    /// </summary>
    public List<string>? Queues { get; set; }
}
