/*
 * Tests for HashHelper and the StringExtension string helpers. They cover salted hashing with a
 * random salt, fixed digests of "abc" under several hash and text encodings, and Levenshtein
 * distance. They also cover masking, replacing several characters, range substrings, Left and
 * Right, and trimming by a whole string, including their edge cases and the exceptions for
 * negative arguments.
 */
using System.Security.Cryptography;
using JTool.Helpers;

namespace Tests;

#pragma warning disable CS0618 // MD5 and SHA-1 are obsolete members of HashMethod.

public class StringAndHashTests
{
    [Fact]
    public void PasswordHashWithRandomSaltVerifies()
    {
        // Without a salt, the call returns the hash together with a new random salt. Hashing again
        // with that salt under Sha512 and Base64 gives the same hash, so Default means those two.
        // A second call makes a different salt, and a different password gives a different hash.
        var (hash, salt) = HashHelper.ComputeHashStringWithSalt("pw", HashMethod.Default, ByteArrayToStringMethod.Default);
        Assert.Equal(hash, HashHelper.ComputeHashStringWithSalt("pw", salt, HashMethod.Sha512, ByteArrayToStringMethod.Base64));
        Assert.NotEqual(salt, HashHelper.ComputeHashStringWithSalt("pw", HashMethod.Default, ByteArrayToStringMethod.Default).Item2);
        Assert.NotEqual(hash, HashHelper.ComputeHashStringWithSalt("pX", salt, HashMethod.Default, ByteArrayToStringMethod.Default));
    }

    // Known digests of "abc".
    [Theory]
    [InlineData(HashMethod.Default, ByteArrayToStringMethod.Default, "3a81oZNherrMQXNJriBBMRLm+k6JqX6iCp7u5ktV05ohkpkqJ0/BqDa6PCOj/uu9RU1EI2Q86A4qmslPpUyknw==")]
    [InlineData(HashMethod.Md5, ByteArrayToStringMethod.HexLowerCase, "900150983cd24fb0d6963f7d28e17f72")]
    [InlineData(HashMethod.Sha1, ByteArrayToStringMethod.HexUpperCase, "A9993E364706816ABA3E25717850C26C9CD0D89D")]
    [InlineData(HashMethod.Sha256, ByteArrayToStringMethod.Base64, "ungWv48Bz+pBQUDeXa4iI7ADYaOWF3qctBD/YfIAFa0=")]
    [InlineData(HashMethod.Sha384, ByteArrayToStringMethod.Base64, "ywB1P0WjXou1oD1pmsZQBycsMqsO3tFjGotgWkP/W+2AhgcroefMI1i67KE0yCWn")]
    [InlineData(HashMethod.Sha3_256, ByteArrayToStringMethod.HexLowerCase, "3a985da74fe225b2045c172d6bd390bd855f086e3e9d525b46bfe24511431532")]
    public void HashesMatchKnownDigests(HashMethod method, ByteArrayToStringMethod convert, string expected)
    {
        // The salted overload hashes the input followed by the salt, so "ab" with salt "c" must
        // give the digest of "abc".
        Assert.Equal(expected, HashHelper.ComputeHashString("abc", method, convert));
        Assert.Equal(expected, HashHelper.ComputeHashStringWithSalt("ab", "c", method, convert));
        Assert.Equal(expected, StringExtension.ComputeHashString("abc", method, convert));
    }

    [Fact]
    public void StringExtensionHashesDefaultToSha512()
        => Assert.Equal(SHA512.HashData("abc"u8), "ab".ComputeHashWithSalt("c"));

    /// <summary>
    /// Edit distance counts single-character inserts, deletes and substitutions; against an empty
    /// string it is the other string's length.
    /// </summary>
    [Theory]
    [InlineData("kitten", "sitting", 3)]
    [InlineData("", "abc", 3)]
    [InlineData("abc", "", 3)]
    [InlineData("flaw", "lawn", 2)]
    [InlineData("same", "same", 0)]
    public void Levenshtein(string a, string b, int d) => Assert.Equal(d, a.LevenshteinDistance(b));

    /// <summary>
    /// Masking replaces len characters from start with the mask character. A run past the end stops
    /// at the end ("abcd**"), and a start at the length or a length of 0 changes nothing.
    /// </summary>
    [Theory]
    [InlineData("abcdef", 1, 2, "a**def")]
    [InlineData("abcdef", 4, 5, "abcd**")]
    [InlineData("abcdef", 6, 1, "abcdef")]
    [InlineData("abcdef", 0, 0, "abcdef")]
    public void Masking(string s, int start, int len, string expected) => Assert.Equal(expected, s.Masking(start, len, '*'));

    [Fact]
    public void MaskingRejectsNegatives()
    {
        // A negative start or a negative length throws ArgumentOutOfRangeException.
        Assert.Throws<ArgumentOutOfRangeException>(() => "abc".Masking(-1, 1, '*'));
        Assert.Throws<ArgumentOutOfRangeException>(() => "abc".Masking(0, -1, '*'));
    }

    [Fact]
    public void ReplaceEachOfManyChars()
    {
        // The first argument is the replacement, and each of the characters after it is replaced;
        // with none given, the string is unchanged.
        Assert.Equal("a+b++c", "a-b_-c".Replace('+', '-', '_'));
        Assert.Equal("a-b", StringExtension.Replace("a-b", '+'));
    }

    /// <summary>
    /// An end index flagged from the end counts back from the length (2..^0 gives "llo"). A
    /// reversed range gives an empty string instead of throwing, and GetLength matches the
    /// substring's length.
    /// </summary>
    [Theory]
    [InlineData("hello", 1, 4, false, "ell")]
    [InlineData("hello", 2, 0, true, "llo")]     // 2..^0
    [InlineData("hello", 3, 1, false, "")]       // reversed
    [InlineData("", 0, 0, true, "")]
    public void SubstringAndLengthByRange(string s, int start, int end, bool endFromEnd, string expected)
    {
        var range = new Range(start, new Index(end, endFromEnd));
        Assert.Equal(expected, s.Substring(range));
        Assert.Equal(expected.Length, s.GetLength(range));
    }

    /// <summary>
    /// A length of 0 gives empty strings and a length beyond the string gives the whole string; the
    /// span versions agree with the string versions.
    /// </summary>
    [Theory]
    [InlineData("abcde", 2, "ab", "de")]
    [InlineData("abc", 0, "", "")]
    [InlineData("abc", 5, "abc", "abc")]
    public void LeftAndRight(string s, int len, string left, string right)
    {
        Assert.Equal((left, right), (s.Left(len), s.Right(len)));
        Assert.Equal((left, right), (s.LeftAsSpan(len).ToString(), s.RightAsSpan(len).ToString()));
    }

    [Fact]
    public void LeftRejectsNegativeLength() => Assert.Throws<ArgumentOutOfRangeException>(() => "abc".Left(-1));

    /// <summary>
    /// Trimming removes repeated whole occurrences, so "ababXab" loses both leading "ab". An empty
    /// match changes nothing, and "aba" keeps its end because it does not end with "ab".
    /// </summary>
    [Theory]
    [InlineData("ababXab", "ab", "Xab", "ababX", "X")]
    [InlineData("ababab", "ab", "", "", "")]
    [InlineData("aXa", "", "aXa", "aXa", "aXa")]
    [InlineData("aba", "ab", "a", "aba", "a")]
    public void TrimByString(string s, string match, string start, string end, string both)
        => Assert.Equal((start, end, both), (s.TrimStart(match), s.TrimEnd(match), s.Trim(match)));
}
