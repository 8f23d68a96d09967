/*
 * Formatting and parsing helpers: seconds as clock text, byte counts with 1024-based unit letters,
 * loose integer parsing, titles and lyric paths derived from media paths, extension checks for
 * media and playlists, and color strings turned into WPF colors and brushes with transparent as
 * the fallback.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Media;

namespace System;

internal static class DoubleExtension
{
    /// <summary>
    /// Format chosen by number of decimal places, indexed 0 to 5; the seconds part is always padded
    /// to two digits.
    /// </summary>
    private static readonly string[] MS_TMP = ["00", "00.0", "00.00", "00.000", "00.0000", "00.00000"];

    /// <summary>
    /// Example: 3725.4 with hour set and no places rounds to 3725, giving 62 minutes and 5 seconds,
    /// which prints 1:02:05; without hour, minutes are not wrapped and the result is 62:05.
    /// </summary>
    public static string ToHumanReadableTime(this double seconds, bool hour = false, byte places = 0)
    {
        if (places > 5)
            places = 5;

        // Rounded first, so 119.7 s with no places gives "02:00", not "01:60".
        seconds = Math.Round(seconds, places, MidpointRounding.AwayFromZero);
        int minutes = (int)Math.Floor(seconds / 60d);
        double rest = seconds % 60d;

        if (!hour)
            return $"{minutes:00}:{rest.ToString(MS_TMP[places])}";

        return $"{minutes / 60}:{minutes % 60:00}:{rest.ToString(MS_TMP[places])}";
    }
}

internal static class FloatExtension
{
    private static readonly string[] UNIT = ["", "K", "M", "G", "T", "P"];

    public static string ToHumanReadableBytes(this float value, byte places = 0, string[]? unit = null)
    {
        if (unit is null || unit.Length == 0)
            unit = UNIT;

        // With places set, each '#' drops trailing zeros and the count is capped at ten; with
        // none, F0 prints a whole number.
        string format = places == 0 ? "F0" : "0." + new string('#', Math.Min((byte)10, places));

        int index = 0;

        // Divides by 1024 until the value is under 1024 or the last unit is reached; 1536 with one
        // place becomes 1.5 at index 1 and prints 1.5KB.
        for (; index < unit.Length - 1 && value >= 1024f; value /= 1024f, index++)
        {
        }

        return value.ToString(format) + unit[index] + "B";
    }
}

internal static class ObjectExtension
{
    public static bool TryParseInt32(this object o, out int value)
    {
        value = 0;

        // Only a boxed int or a string that int.TryParse accepts succeeds; any other type,
        // including long, returns false with value 0.
        if (o is int i)
        {
            value = i;
            return true;
        }

        if (o is string s && int.TryParse(s, out value))
            return true;

        return false;
    }
}

internal static partial class StringExtension
{
    private static readonly Regex REMOVE_NUMBER = GenerateRemoveNumberRegex();

    /// <summary>
    /// Matches leading digits, an optional space, one optional separator (space, dot, underscore or
    /// hyphen), then another optional space.
    /// </summary>
    [GeneratedRegex(@"^\d*\s?([ ._-])?\s?", RegexOptions.Compiled)]
    private static partial Regex GenerateRemoveNumberRegex();

    public static string GetTitle(this string path)
    {
        string name = Path.GetFileNameWithoutExtension(path);

        if (string.IsNullOrWhiteSpace(name))
            return "[No Title]";

        // For example, 01 - Intro loses 01, the space, the hyphen and the next space, leaving
        // Intro; a name made only of digits becomes empty, so the full name is returned instead.
        string title = REMOVE_NUMBER.Replace(name, string.Empty);

        if (!string.IsNullOrWhiteSpace(title))
            return title;

        return name;
    }

    /// <summary>
    /// Builds the .lrc path next to the media file with the same base name; a path with no
    /// directory part yields just the file name.
    /// </summary>
    public static string GetLyricFilename(this string filename)
        => Path.Combine(Path.GetDirectoryName(filename) ?? string.Empty, Path.GetFileNameWithoutExtension(filename) + ".lrc");

    public static string GetSubLyricFilename(this string filename)
        => Path.Combine(Path.GetDirectoryName(filename) ?? string.Empty, Path.GetFileNameWithoutExtension(filename) + ".sub.lrc");

    public static bool IsMediaFile(this string s) => Path.GetExtension(s).ToLower() switch
    {
        ".flac" or ".m3u8" or ".mp2" or ".mp3" or ".m4a"
            or ".oga" or ".wma" or ".ogg" or ".pcm" or ".wav" => true,
        _ => false
    };

    public static bool IsPlaylist(this string s) => Path.GetExtension(s).ToLower() switch
    {
        ".asx" or ".m3u" or ".pls" or ".wpl" or ".m3u8" or ".xspf" or ".mpcpl" => true,
        _ => false
    };

    /// <summary>
    /// Any string ColorConverter rejects, or one that does not give a Color, yields a transparent
    /// brush instead of an exception.
    /// </summary>
    public static SolidColorBrush ToBrush(this string s)
    {
        try
        {
            if (ColorConverter.ConvertFromString(s) is Color color)
                return new SolidColorBrush(color);

            return Brushes.Transparent;
        }
        catch
        {
            return Brushes.Transparent;
        }
    }

    public static Color ToColor(this string s)
    {
        try
        {
            return ColorConverter.ConvertFromString(s) is Color color ? color : Colors.Transparent;
        }
        catch
        {
            return Colors.Transparent;
        }
    }
}
