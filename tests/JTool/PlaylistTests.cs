/*
 * Tests for Playlist saving and loading through the formatter classes. AutoFormatter picks a
 * format from the file extension, Load recognises the format from the content, and the list
 * operations drop empty entries and reject bad indexes.
 */
using JTool.Media.Playlists;
using JTool.Media.Playlists.Formatters;

namespace Tests;

public class PlaylistTests
{
    // '&', quotes and '<' test the XML escaping, the comma mpcpl's split, '=' pls's, 'ü' the encoding.
    static readonly string[] Entries = [@"C:\Music\Tom & Jerry, ""live"".mp3", "/music/ünï <y>.flac", "http://host/s.mp3?id=1"];

    /// <summary>
    /// Each extension is paired with the formatter expected to read what AutoFormatter wrote; .m3u
    /// and .m3u8 share one formatter.
    /// </summary>
    public static TheoryData<string, IFormatter> Formats => new()
    {
        { ".asx", new AsxFormatter() }, { ".m3u", new M3UFormatter() }, { ".m3u8", new M3UFormatter() },
        { ".mpcpl", new MpcplFormatter() }, { ".pls", new PlsFormatter() }, { ".wpl", new WplFormatter() },
        { ".xspf", new XspfFormatter() }, { ".txt", new PlainTextFormatter() },
    };

    [Theory]
    [MemberData(nameof(Formats))]
    public void SaveByExtensionThenLoadByContentRoundTrips(string ext, IFormatter format)
    {
        using var dir = new TempDir();
        var path = dir["list" + ext];

        Assert.True(Playlist.Save(path, new Playlist(Entries), new AutoFormatter()));

        Assert.Equal(Entries, format.Import(path));           // the extension chose this format
        Assert.Equal(Entries, Playlist.Load(path));           // the content is recognised
        // Saving to a path that already exists returns false and leaves the file as it was.
        Assert.False(Playlist.Save(path, new Playlist(["x"]), format));
        Assert.Equal(Entries, Playlist.Load(path));
    }

    /// <summary>
    /// Leading blank lines are skipped and headers are matched without regard to case. "&lt;?wpl"
    /// on a later line is not recognised, so that file is read as plain text lines.
    /// </summary>
    [Theory]
    [InlineData("\r\n  \r\n[PLAYLIST]\nfile1=a.mp3\nNumberOfEntries=1", new[] { "a.mp3" })]
    [InlineData("#extm3u\n#EXTINF:12,Title\na.mp3", new[] { "a.mp3" })]
    [InlineData("ab\n<?wpl", new[] { "ab", "<?wpl" })]
    public void ContentDetectionSkipsBlankLinesAndIgnoresCase(string content, string[] expected)
    {
        using var dir = new TempDir();
        File.WriteAllText(dir["list.bin"], content);
        Assert.Equal(expected, Playlist.Load(dir["list.bin"]));
    }

    [Fact]
    public void LoadRejectsMissingPathAndFile()
    {
        using var dir = new TempDir();
        // A path that is only whitespace throws ArgumentNullException and a missing file throws
        // IOException. A formatter's own Import returns null for a missing file instead.
        Assert.Throws<ArgumentNullException>(() => Playlist.Load(" "));
        Assert.Throws<IOException>(() => Playlist.Load(dir["none.m3u"]));
        Assert.Null(new M3UFormatter().Import(dir["none.m3u"]));
    }

    [Fact]
    public void ListRules()
    {
        var list = new Playlist(["a"]);
        // Add and Insert skip empty and null entries, so only z, a, b and c are kept.
        list.Add(["b", "", null!, "c"]);
        list.Insert(0, [null!, "z"]);
        Assert.Equal(["z", "a", "b", "c"], list);

        Assert.False(list.Remove(""));
        Assert.True(list.Remove("b"));
        // Swapping two valid indexes exchanges them, and a swap with an index out of range returns
        // false. The indexer, however, throws IndexOutOfRangeException on both get and set, even
        // on an empty list.
        Assert.True(list.Swap(0, 2));
        Assert.Equal(["c", "a", "z"], list);
        Assert.False(list.Swap(0, 3));
        Assert.False(list.Swap(-1, 0));
        Assert.Throws<IndexOutOfRangeException>(() => list[3]);
        Assert.Throws<IndexOutOfRangeException>(() => list[-1] = "x");
        Assert.Throws<IndexOutOfRangeException>(() => new Playlist()[0]);
    }
}
