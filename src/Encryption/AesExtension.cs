using System.Security.Cryptography;
using System.Text;

namespace Profile.Core.Encryption;

/// <summary>
/// AES extension.
/// </summary>
public static class AesExtension
{
    /// <summary>
    /// Decipher a Base64 text whose first 16 bytes are the IV, with the Base64 key in PROFILE_AES_KEY.
    /// </summary>
    public static string AesDecipher(this string text)
    {
        var data = Convert.FromBase64String(text);
        using var aes = Aes.Create();
        aes.Key = Convert.FromBase64String(Environment.GetEnvironmentVariable("PROFILE_AES_KEY")!);
        return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
    }
}
