using System.Reflection;

namespace Profile.Core.Messaging.Abstractions;

/// <summary>
/// Builder of the messaging configuration.
/// </summary>
public class MessagingConfigurationBuilder
{
    /// <summary>
    /// Messaging configuration.
    /// </summary>
    public IMessagingConfiguration Configuration { get; set; } = new MessagingConfiguration();

    /// <summary>
    /// Assembly holding the consumers.
    /// </summary>
    public Assembly? ConsumerAssembly { get; set; }
}
