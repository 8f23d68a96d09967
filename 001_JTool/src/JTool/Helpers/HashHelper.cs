using System.Security.Cryptography;
using System.Text;

namespace JTool.Helpers;

/// <summary>
/// Computes hashes of strings, hashing the UTF-8 bytes of the string, or of the string followed by its salt.
/// </summary>
public static class HashHelper
{
    /// <summary>
    /// Computes the hash value for the specified string.
    /// </summary>
    /// <param name="s">The string to hash.</param>
    /// <param name="hash">The hash method; <see cref="HashMethod.Default"/> means SHA-512.</param>
    public static byte[] ComputeHash(string s, HashMethod hash)
    {
        ArgumentNullException.ThrowIfNull(s);

        var bytes = Encoding.UTF8.GetBytes(s);

#pragma warning disable CS0618 // MD5 and SHA-1 stay available for unimportant uses.
        return hash switch
        {
            HashMethod.Md5 => MD5.HashData(bytes),
            HashMethod.Sha1 => SHA1.HashData(bytes),
#pragma warning restore CS0618
            HashMethod.Sha256 => SHA256.HashData(bytes),
            HashMethod.Sha384 => SHA384.HashData(bytes),
            HashMethod.Default or HashMethod.Sha512 => SHA512.HashData(bytes),
            HashMethod.Sha3_256 => SHA3_256.HashData(bytes),
            HashMethod.Sha3_384 => SHA3_384.HashData(bytes),
            HashMethod.Sha3_512 => SHA3_512.HashData(bytes),
            _ => throw new ArgumentOutOfRangeException(nameof(hash), hash, null)
        };
    }

    /// <summary>
    /// Computes the hash value for the specified string followed by the specified salt.
    /// </summary>
    /// <param name="salt">The salt appended to <paramref name="s"/>.</param>
    /// <inheritdoc cref="ComputeHash(string, HashMethod)"/>
    public static byte[] ComputeHashWithSalt(string s, string salt, HashMethod hash)
        => ComputeHash(s + salt, hash);

    /// <summary>
    /// Computes the hash value for the specified string with a new random salt.
    /// </summary>
    /// <returns>The hash and the salt that was used.</returns>
    /// <inheritdoc cref="ComputeHash(string, HashMethod)"/>
    public static (byte[], string) ComputeHashWithSalt(string s, HashMethod hash)
    {
        var salt = Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));
        return (ComputeHashWithSalt(s, salt, hash), salt);
    }

    /// <summary>
    /// Computes the hash value for the specified string and converts it to a string.
    /// </summary>
    /// <param name="convert">How the hash is written; <see cref="ByteArrayToStringMethod.Default"/> means Base64.</param>
    /// <inheritdoc cref="ComputeHash(string, HashMethod)"/>
    public static string ComputeHashString(string s, HashMethod hash, ByteArrayToStringMethod convert)
        => ToString(ComputeHash(s, hash), convert);

    /// <inheritdoc cref="ComputeHashWithSalt(string, string, HashMethod)"/>
    /// <inheritdoc cref="ComputeHashString(string, HashMethod, ByteArrayToStringMethod)"/>
    public static string ComputeHashStringWithSalt(string s, string salt, HashMethod hash, ByteArrayToStringMethod convert)
        => ToString(ComputeHashWithSalt(s, salt, hash), convert);

    /// <inheritdoc cref="ComputeHashWithSalt(string, HashMethod)"/>
    /// <inheritdoc cref="ComputeHashString(string, HashMethod, ByteArrayToStringMethod)"/>
    public static (string, string) ComputeHashStringWithSalt(string s, HashMethod hash, ByteArrayToStringMethod convert)
    {
        var (bytes, salt) = ComputeHashWithSalt(s, hash);
        return (ToString(bytes, convert), salt);
    }

    private static string ToString(byte[] bytes, ByteArrayToStringMethod convert) => convert switch
    {
        ByteArrayToStringMethod.Default or ByteArrayToStringMethod.Base64 => Convert.ToBase64String(bytes),
        ByteArrayToStringMethod.HexUpperCase => Convert.ToHexString(bytes),
        ByteArrayToStringMethod.HexLowerCase => Convert.ToHexStringLower(bytes),
        _ => throw new ArgumentOutOfRangeException(nameof(convert), convert, null)
    };
}
