/*
 * Table-driven tests for the program's extension methods: time and byte formatting, int parsing
 * from objects, title extraction from file names, media and playlist extension checks, and lyric
 * file names. Expected strings are written with a dot. Before comparison, that dot is replaced
 * with the current culture's decimal separator, so the formatting cases pass under any culture.
 */
extern alias RalnoBex4;

using System.Globalization;
using RalnoBex4::System;

namespace Tests;

public class ExtensionTests
{
    // The expected texts use '.'; the code formats with the current culture.
    static string Local(string s) => s.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

    /// <summary>
    /// 125.5 seconds is 2 minutes and 5.5 seconds, hence 02:05.5 with one decimal place. The hour
    /// flag adds an hours field, so 3725 seconds gives 1:02:05.
    /// </summary>
    [Theory]
    [InlineData(65.0, false, 0, "01:05")]
    [InlineData(125.5, false, 1, "02:05.5")]
    [InlineData(5.25, false, 3, "00:05.250")]
    [InlineData(3725.0, true, 0, "1:02:05")]
    [InlineData(36005.25, true, 2, "10:00:05.25")]
    [InlineData(5.123456789, false, 9, "00:05.12346")] // places capped at 5
    [InlineData(119.7, false, 0, "02:00")] // rounding carries into the minutes, never "01:60"
    public void ToHumanReadableTime(double seconds, bool hour, int places, string expected)
        => Assert.Equal(Local(expected), seconds.ToHumanReadableTime(hour, (byte)places));

    /// <summary>
    /// Each unit is 1024 times the previous one. 1600 / 1024 = 1.5625, which shows as 1.56KB with
    /// two places and rounds to 2KB with none. 1024 with two places gives 1KB, so trailing zeros
    /// are dropped.
    /// </summary>
    [Theory]
    [InlineData(0f, 0, "0B")]
    [InlineData(1023f, 0, "1023B")]
    [InlineData(1024f, 2, "1KB")]
    [InlineData(1600f, 0, "2KB")]
    [InlineData(1600f, 2, "1.56KB")]
    [InlineData(1048576f, 0, "1MB")]
    [InlineData(1610612736f, 1, "1.5GB")]
    [InlineData(1099511627776f, 0, "1TB")]
    [InlineData(3377699720527872f, 0, "3PB")]
    [InlineData(2305843009213693952f, 0, "2048PB")] // the last unit keeps growing
    public void ToHumanReadableBytes(float value, int places, string expected)
        => Assert.Equal(Local(expected), value.ToHumanReadableBytes((byte)places));

    /// <summary>
    /// Only a boxed int or a string that parses as an int succeeds. A double or long is rejected
    /// even when it holds a whole number, and the out value is then 0.
    /// </summary>
    [Theory]
    [InlineData(42, true, 42)]
    [InlineData("-17", true, -17)]
    [InlineData("abc", false, 0)]
    [InlineData(3.0, false, 0)]
    [InlineData(7L, false, 0)]
    public void TryParseInt32TakesIntsAndNumericStrings(object o, bool ok, int value)
    {
        Assert.Equal(ok, o.TryParseInt32(out var v));
        Assert.Equal(value, v);
    }

    /// <summary>
    /// The title drops the directory, the extension and a leading number with its separator. A
    /// trailing number stays, a number that is the whole name stays, and an empty name gives the
    /// placeholder.
    /// </summary>
    [Theory]
    [InlineData("/music/01 - Song.mp3", "Song")]
    [InlineData("02.Song.flac", "Song")]
    [InlineData("03_Song.mp3", "Song")]
    [InlineData("04 Song Two.mp3", "Song Two")]
    [InlineData("Song - 05.mp3", "Song - 05")]
    [InlineData("01.mp3", "01")]
    [InlineData("/music/.mp3", "[No Title]")]
    [InlineData("", "[No Title]")]
    public void GetTitle(string path, string expected) => Assert.Equal(expected, path.GetTitle());

    /// <summary>
    /// The extension checks ignore case. m3u8 counts as both media and playlist, and a bare name
    /// without a dot is neither.
    /// </summary>
    [Theory]
    [InlineData("a.MP3", true, false)]
    [InlineData("a.flac", true, false)]
    [InlineData("a.Wav", true, false)]
    [InlineData("a.M3U8", true, true)]
    [InlineData("a.m3u", false, true)]
    [InlineData("a.XSPF", false, true)]
    [InlineData("a.mpcpl", false, true)]
    [InlineData("a.txt", false, false)]
    [InlineData("mp3", false, false)]
    public void IsMediaFileAndIsPlaylist(string path, bool media, bool playlist)
    {
        Assert.Equal(media, path.IsMediaFile());
        Assert.Equal(playlist, path.IsPlaylist());
    }

    /// <summary>
    /// Only the last extension is replaced, so dots inside the name survive. A name without an
    /// extension simply gets one appended.
    /// </summary>
    [Theory]
    [InlineData("music", "01 - A.b.mp3", "01 - A.b.lrc", "01 - A.b.sub.lrc")]
    [InlineData("", "song", "song.lrc", "song.sub.lrc")]
    public void LyricFilenamesReplaceTheExtensionBesideTheMedia(string dir, string file, string lrc, string sub)
    {
        var path = Path.Combine(dir, file);
        Assert.Equal(Path.Combine(dir, lrc), path.GetLyricFilename());
        Assert.Equal(Path.Combine(dir, sub), path.GetSubLyricFilename());
    }
}
