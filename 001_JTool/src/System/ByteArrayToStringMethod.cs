namespace System;

/// <summary>
/// Specifies how to convert byte array to string.
/// </summary>
public enum ByteArrayToStringMethod
{
    /// <summary>
    /// Default mathod.
    /// </summary>
    Default = 0,

    /// <summary>
    /// Use Base64 encoding.
    /// </summary>
    Base64,

    /// <summary>
    /// Use hexadecimal with upper case letters.
    /// </summary>
    HexUpperCase,

    /// <summary>
    /// Use hexadecimal with lower case letters.
    /// </summary>
    HexLowerCase
}
