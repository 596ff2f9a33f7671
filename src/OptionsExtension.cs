/*
 * Fluent steps for MessagingConfigurationBuilder, each returning the same builder so calls chain
 * inside the AddMessaging callback. WithCredentials and WithSendQueue write straight into the
 * builder's Configuration, while AsConsumer records which assembly holds consumer classes. A
 * non-null ConsumerAssembly later makes AddMessaging register the generic handler and every
 * consumer in that assembly.
 */
using System.Reflection;
using Profile.Core.Messaging.Abstractions;

namespace Profile.Core.Messaging;

/// <summary>
/// Options extension for configuration.
/// </summary>
public static class OptionsExtension
{
    /// <summary>
    /// Set connection credentials.
    /// </summary>
    /// <param name="configurationBuilder">Configuration builder instance.</param>
    /// <param name="hostName">The path of the host.</param>
    /// <param name="userName">The user name to authenticate with.</param>
    /// <param name="password">The password to authenticate with.</param>
    public static MessagingConfigurationBuilder WithCredentials(this MessagingConfigurationBuilder configurationBuilder,
        string hostName, string userName, string password)
    {
        configurationBuilder.Configuration.SetConnection(hostName,userName,password);
        return configurationBuilder;
    }

    /// <summary>
    /// Set consumer configuration.
    /// </summary>
    /// <param name="configurationBuilder">Configuration builder instance.</param>
    public static MessagingConfigurationBuilder AsConsumer(this MessagingConfigurationBuilder configurationBuilder)
    {
        // GetCallingAssembly returns the assembly whose code called AsConsumer, so this must be
        // called from the project that defines the consumers, not through a helper in another
        // assembly.
        configurationBuilder.ConsumerAssembly = Assembly.GetCallingAssembly();
        return configurationBuilder;
    }

    /// <summary>
    /// Add new queue to sending queue list.
    /// </summary>
    /// <param name="configurationBuilder">Configuration builder instance.</param>
    /// <param name="path">The path of the queue.</param>
    public static MessagingConfigurationBuilder WithSendQueue(this MessagingConfigurationBuilder configurationBuilder, string path)
    {
        configurationBuilder.Configuration.AddSendQueue(path);
        return configurationBuilder;
    }
}
