using System;

namespace System.Security.Cryptography;

/// <summary>
/// Specifies the hash method to use.
/// </summary>
public enum HashMethod
{
    /// <summary>
    /// Use the default hash method.
    /// </summary>
    Default = 0,

    /// <summary>
    /// Compute hash with Md5.
    /// </summary>
    [Obsolete("MD5 has been cracked and should only be used in unimportant places. It is recommended to use SHA-512 or newer hash methods instead.")]
    Md5,

    /// <summary>
    /// Compute hash with Sha1.
    /// </summary>
    [Obsolete("SHA-1 has been proven to be insecure and should only be used in unimportant places. It is recommended to use SHA-512 or newer hash methods instead.")]
    Sha1,

    /// <summary>
    /// Compute hash with Sha256.
    /// </summary>
    Sha256,

    /// <summary>
    /// Compute hash with Sha384.
    /// </summary>
    Sha384,

    /// <summary>
    /// Compute hash with Sha512.
    /// </summary>
    Sha512,

    /// <summary>
    /// Compute hash with Sha3_256.
    /// </summary>
    Sha3_256,

    /// <summary>
    /// Compute hash with Sha3_384.
    /// </summary>
    Sha3_384,

    /// <summary>
    /// Compute hash with Sha3_512.
    /// </summary>
    Sha3_512
}
