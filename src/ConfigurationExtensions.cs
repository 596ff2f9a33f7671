/*
 * Turns a bound configuration section into a MessagingConfiguration by optionally deciphering the
 * password, setting the connection, then adding each listed queue as a send queue.
 */
using Profile.Core.Encryption;
using Profile.Core.Messaging.Abstractions;

namespace Profile.Core.Messaging;

/// <summary>
/// Configuration extensions.
/// </summary>
public static class ConfigurationExtensions
{
    /// <summary>
    /// Apply configuration section to configuration object.
    /// </summary>
    /// <param name="source"><see cref="MessagingConfigurationSection"/>.</param>
    /// <param name="useCipher">Use AES cipher for password.</param>
    public static MessagingConfiguration Apply(this MessagingConfigurationSection source, bool useCipher)
    {
        var result = new MessagingConfiguration();
        // The password is deciphered before SetConnection so the connection gets the plain value,
        // and the deciphered text also replaces Password on the section itself.
        if (useCipher)
            source.Password = source.Password.AesDecipher();
        result.SetConnection(source.HostName, source.UserName, source.Password);
        if (source.Queues is null || !source.Queues.Any()) return result;
        foreach (var q in source.Queues)
            result.AddSendQueue(q);
        return result;
    }
}
