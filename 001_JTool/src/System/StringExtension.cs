using System.Security.Cryptography;
using JTool.Helpers;

namespace System;

/// <summary>
/// Adds extension methods for the <see cref="string"/> class.
/// </summary>
public static class StringExtension
{
    /// <summary>
    /// Gets the Levenshtein distance between two strings.
    /// In information theory, linguistics and computer science,
    /// the Levenshtein distance is a string metric (e.g. number of operations)
    /// for measuring the difference between two sequences (strings).
    /// </summary>
    /// <param name="text">The source string.(Change to it)</param>
    /// <param name="target">The target string.</param>
    /// <returns>The result.</returns>
    public static int LevenshteinDistance(this string text, string target)
    {
        // Both strings must be non-null; an empty one makes the distance equal to the other's
        // length, which the next two checks return without building the table.
        ArgumentNullException.ThrowIfNull(text);
        ArgumentNullException.ThrowIfNull(target);

        if (text.Length == 0)
            return target.Length;
        if (target.Length == 0)
            return text.Length;

        int n = text.Length, m = target.Length;
        // The table has one extra row and column so that row 0 and column 0 can hold the cost of
        // building a prefix from an empty string.
        var d = new int[n + 1, m + 1];

        // The loop body is empty on purpose: the assignment and increment happen in the header,
        // filling d[i,0] = i for deletions.
        for (int i = 0; i <= n; d[i, 0] = i++) ;
        for (int j = 0; j <= m; d[0, j] = j++) ;

        for (int i = 1; i <= n; i++)
        {
            for (int j = 1; j <= m; j++)
            {
                // For example, "kitten" to "sitting" gives 3: two substitutions and one insertion.
                int cost = text[i - 1] == target[j - 1] ? 0 : 1;
                // Each cell takes the cheapest of a deletion, an insertion, or a match or
                // substitution from the diagonal.
                d[i, j] = Math.Min(Math.Min(d[i - 1, j] + 1,
                                     d[i, j - 1] + 1),
                                     d[i - 1, j - 1] + cost);
            }
        }
        return d[n, m];
    }




    /* Encrypt */

    /// <summary>
    /// Computes the hash value for the specified string.
    /// </summary>
    /// <returns>The computed hash code.</returns>
    /// <inheritdoc cref="HashHelper.ComputeHash(string, HashMethod)"/>
    public static byte[] ComputeHash(this string s, HashMethod hash = HashMethod.Sha512) => HashHelper.ComputeHash(s, hash);

    /// <summary>
    /// Computes the hash value for the specified string with the specified salt.
    /// </summary>
    /// <returns>The computed hash code.</returns>
    /// <inheritdoc cref="HashHelper.ComputeHashWithSalt(string, string, HashMethod)"/>
    public static byte[] ComputeHashWithSalt(this string s, string salt, HashMethod hash = HashMethod.Sha512) => HashHelper.ComputeHashWithSalt(s, salt, hash);

    /// <summary>
    /// Computes the hash value for the specified string with a salt.
    /// </summary>
    /// <returns>The computed hash code and the salt.</returns>
    /// <inheritdoc cref="HashHelper.ComputeHashWithSalt(string, HashMethod)"/>
    public static (byte[], string) ComputeHashWithSalt(this string s, HashMethod hash = HashMethod.Sha512) => HashHelper.ComputeHashWithSalt(s, hash);

    /// <inheritdoc cref="HashHelper.ComputeHashString(string, HashMethod, ByteArrayToStringMethod)"/>
    public static string ComputeHashString(string s, HashMethod hash = HashMethod.Sha512, ByteArrayToStringMethod convert = ByteArrayToStringMethod.Base64)
        => HashHelper.ComputeHashString(s, hash, convert);

    /// <inheritdoc cref="HashHelper.ComputeHashStringWithSalt(string, string, HashMethod, ByteArrayToStringMethod)"/>
    public static string ComputeHashStringWithSalt(string s, string salt, HashMethod hash = HashMethod.Sha512, ByteArrayToStringMethod convert = ByteArrayToStringMethod.Base64)
        => HashHelper.ComputeHashStringWithSalt(s, salt, hash, convert);

    /// <inheritdoc cref="HashHelper.ComputeHashStringWithSalt(string, HashMethod, ByteArrayToStringMethod)"/>
    public static (string, string) ComputeHashStringWithSalt(string s, HashMethod hash = HashMethod.Sha512, ByteArrayToStringMethod convert = ByteArrayToStringMethod.Base64)
        => HashHelper.ComputeHashStringWithSalt(s, hash, convert);




    /* Len */

    /// <summary>
    /// Masks the string in the specified range.
    /// </summary>
    /// <param name="text">The string you want to mask.</param>
    /// <param name="start">The zero-based starting character position of a range in source string.</param>
    /// <param name="length"> The number of characters in the range.</param>
    /// <param name="mask">Mask character.</param>
    /// <returns>The masked string.</returns>
    /// <exception cref="ArgumentOutOfRangeException">
    /// <paramref name="start"/> is less then 0.
    /// <para>-or-</para>
    /// <paramref name="length"/> is less then 0.
    /// </exception>
    public static string Masking(this string text, int start, int length, char mask)
    {
        if (start < 0)
            throw new ArgumentOutOfRangeException(nameof(start), "Start must greater than or equal to 0.");
        if (length < 0)
            throw new ArgumentOutOfRangeException(nameof(length), "Length must greater than or equal to 0.");

        // An empty or null text, a zero length, or a start past the end returns the input
        // unchanged, so no exception is raised for those cases.
        if (string.IsNullOrEmpty(text) || length == 0 || text.Length <= start)
            return text;

        int end = start + length;

        // A range that runs past the end masks only up to the end. For example, "abcdef" with
        // start 4 and length 5 becomes "abcd**".
        if (end > text.Length)
            return text.Left(start) + new string(mask, text.Length - start);
        else
            return text.Left(start) + new string(mask, length) + text.Right(text.Length - end);
    }

    /// <summary>
    /// Replaces all multiple occurrences of a specified string with new string.
    /// </summary>
    /// <param name="old">Multiple characters to find.</param>
    /// <param name="new">The string it will replace with.</param>
    /// <returns>The result of replacement.</returns>
    public static string Replace(this string text, char @new, params char[] old)
    {
        if (string.IsNullOrEmpty(text) || old == null || old.Length == 0)
            return text;

        // Splitting on every listed char and joining with the new char replaces each occurrence
        // one for one. Adjacent matches become adjacent replacements.
        var arr = text.Split(old);

        return string.Join(@new, arr);
    }

    /// <summary>
    /// Calculates the number of characters based on the specified range.
    /// </summary>
    /// <inheritdoc cref="Substring(string, Range)"/>
    public static int GetLength(this string str, Range range)
    {
        int strLength = str.Length;

        if (strLength == 0)
            return 0;

        // Indexes from the end are turned into absolute positions. For example, on a length-10
        // string, ^3 becomes 7.
        int start = range.Start.GetStartIndex(strLength), end = range.End.GetStartIndex(strLength);

        // A reversed range gives 0 instead of a negative length.
        return Math.Max(0, end - start);
    }

    /// <summary>
    /// Retrieves a substring from this instance using the specified range.
    /// </summary>
    /// <param name="str">The string to get a substring.</param>
    /// <inheritdoc cref="Enumerable.Range(int, int)"/>
    public static string Substring(this string str, Range range)
    {
        var len = str.GetLength(range);
        // The start index is not clamped here, so a start that lies outside the string can still
        // throw inside Substring.
        return len == 0 ? string.Empty : str.Substring(range.Start.GetStartIndex(str.Length), len);
    }

    /// <summary>
    /// Returns a <see cref="string"/> containing a specified number of characters from the left side of a string.
    /// </summary>
    /// <param name="len">Number of characters to return.</param>
    /// <returns>
    /// The <see cref="string"/> containing the specified number of <paramref name="str"/> characters from the left side.
    /// </returns>
    /// <exception cref="ArgumentOutOfRangeException">
    /// <paramref name="len"/> is less than 0.
    /// </exception>
    public static string Left(this string str, int len)
        => CutString(str, len, (s, l) => s.Substring(0, l));

    /// <inheritdoc cref="Left(string, int)"/>
    public static ReadOnlySpan<char> LeftAsSpan(this string str, int len)
        => GetSpan(str, new Range(0, Math.Min(len, str.Length)));

    /// <summary>
    /// Returns a <see cref="string"/> containing a specified number of characters from the right side of a string.
    /// </summary>
    /// <inheritdoc cref="Left(string, int)"/>
    public static string Right(this string str, int len)
        => CutString(str, len, (s, l) => s[^l..]);

    /// <inheritdoc cref="Right(string, int)"/>
    public static ReadOnlySpan<char> RightAsSpan(this string str, int len)
        => GetSpan(str, new Range(^Math.Min(len, str.Length), ^0));




    /* Private method */

    /// <summary>
    /// Cuts a string with the specified function.
    /// </summary>
    /// <param name="str">The string value to cut.</param>
    /// <param name="len">Length of substring.</param>
    /// <param name="cut">The function to cut a string.</param>
    /// <inheritdoc cref="Left(string, int)" path="/exception"/>
    private static string CutString(string str, int len, Func<string, int, string> cut)
    {
        if (len < 0)
            throw new ArgumentOutOfRangeException(nameof(len), "Length must grather then 0.");
        if (len == 0)
            return string.Empty;
        // Asking for more characters than the string has returns the whole string instead of
        // throwing.
        return str.Length < len ? str : cut.Invoke(str, len);
    }

    /// <summary>
    /// Retrieves a substring from this instance using the specified range, and returns it as <see cref="ReadOnlySpan{char}"/>.
    /// </summary>
    /// <param name="str">The string to get a substring.</param>
    /// <inheritdoc cref="Enumerable.Range(int, int)"/>
    /// <returns>
    /// A <see cref="ReadOnlySpan{Char}"/> consists of characters in given range in <paramref name="str"/>.
    /// </returns>
    private static ReadOnlySpan<char> GetSpan(string str, Range range)
    {
        var len = str.GetLength(range);
        return len == 0 ? ReadOnlySpan<char>.Empty : str.AsSpan(range.Start.GetStartIndex(str.Length), len);
    }

    /// <summary>
    /// Gets start index of range based on it's length for different kinds of values.
    /// </summary>
    /// <param name="index">The range value.</param>
    /// <param name="len">The length of a range.</param>
    /// <returns>The start index of a range.</returns>
    private static int GetStartIndex(this Index index, int len)
        => index.IsFromEnd ? len - index.Value : index.Value;




    /* Trim */

    /// <summary>
    /// Removes all leading and trailing <paramref name="match"/> from the current string.
    /// </summary>
    public static string Trim(this string text, string match)
        => text.TrimStart(match).TrimEnd(match);

    /// <summary>
    /// Removes all leading <paramref name="match"/> from the current string.
    /// </summary>
    public static string TrimStart(this string text, string match)
    {
        if (string.IsNullOrEmpty(text))
            return text;

        int l = 0, matchLength = match.Length;
        // The check for a non-zero matchLength stops an endless loop when match is empty, and
        // IndexOf is limited to the next matchLength characters. For example, "ababX" trimmed of
        // "ab" gives "X".
        while (matchLength > 0 && l + matchLength <= text.Length && text.IndexOf(match, l, matchLength) == l)
            l += matchLength;

        return l != 0 ? text[l..] : text;
    }

    /// <summary>
    /// Removes all trailing <paramref name="match"/> from the current string.
    /// </summary>
    public static string TrimEnd(this string text, string match)
    {
        if (string.IsNullOrEmpty(text))
            return text;

        int r = match.Length, l = text.Length;
        // LastIndexOf searches backwards from l - 1, so a hit at l - r means the text at that
        // point ends with match. Each hit shortens l by the match length.
        while (r > 0 && l >= r && text.LastIndexOf(match, l - 1) == l - r)
            l -= r;

        return l != text.Length ? text[..l] : text;
    }
}
