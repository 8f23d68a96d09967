/*
 * Tests for Lyrics: loading LRC files that carry tags, an offset and several stamps per line, then
 * looking up the line shown at a time given in centiseconds. They also cover shifting line times
 * with AdjustTime and saving with the overwrite and backup flags. Each test writes its input into
 * a fresh TempDir through Load.
 */
using JTool.Media.Lyrics;

namespace Tests;

#pragma warning disable CS0618 // TimeConflictSolution is obsolete but is AdjustTime's parameter.

public class LyricsTests
{
    /// <summary>
    /// The chorus line has two stamps and is found at each of them. [00:20.00] has no text, which
    /// gives a stamped empty line, and "plain text" has no stamp at all.
    /// </summary>
    const string Lrc = "[ti:Song]\n[ar:Singer]\n[offset:500]\n[00:12.00][00:01.50]chorus\n[00:05.00] verse\nplain text\n[00:20.00]\n";

    static Lyrics Load(TempDir dir, string content)
    {
        File.WriteAllText(dir["a.lrc"], content);
        var lyrics = new Lyrics();
        // Load fails the test at once if the input cannot be read.
        Assert.True(lyrics.LoadFromLrc(dir["a.lrc"]));
        return lyrics;
    }

    [Fact]
    public void LoadsLooksUpSavesAndReloads()
    {
        using var dir = new TempDir();
        var lyrics = Load(dir, Lrc);

        // [offset:500] shows each line 50 cs sooner: chorus at 100, verse at 450, chorus at 1150.
        Assert.Equal(500, lyrics.Offset);
        // Before the first stamp no line is shown, which gives null rather than an empty string.
        Assert.Null(lyrics[99]);
        Assert.Equal("chorus", lyrics[100]);
        Assert.Equal("verse", lyrics[450]);
        Assert.Equal("chorus", lyrics[1150]);
        // [00:20.00] minus 50 cs is 1950, which gives an empty string: a stamped empty line, not
        // the absence of one.
        Assert.Equal("", lyrics[1950]);

        // The arguments are overwrite and backup; b.lrc does not exist yet, so neither flag is
        // needed.
        Assert.True(lyrics.SaveToLrc(dir["b.lrc"], false, false));
        var text = File.ReadAllText(dir["b.lrc"]);
        Assert.Contains("[ti:Song]", text);
        Assert.Contains("[ar:Singer]", text);
        Assert.Contains("[offset:500]", text);
        // Stamps are saved as they were written, not shifted by the offset, and the offset stays a
        // tag. A space separates each stamp from its text.
        Assert.Contains("[00:01.50] chorus", text);

        var back = new Lyrics();
        Assert.True(back.LoadFromLrc(dir["b.lrc"]));
        Assert.Equal(500, back.Offset);
        Assert.Equal(["chorus", "verse", "chorus", "", ""], back.GetLyrics(100, 5));
        // At time 0 nothing is shown yet, so the first entry is empty and the next one is the
        // first chorus.
        Assert.Equal(["", "chorus"], back.GetLyrics(0, 2));
    }

    [Fact]
    public void OffsetShiftsLookup()
    {
        using var dir = new TempDir();
        var lyrics = Load(dir, "[00:01.00]a\n[00:02.00]b");
        Assert.Null(lyrics[99]);
        Assert.Equal("a", lyrics[100]);
        lyrics.Offset = -100;                       // 10 cs later
        Assert.Null(lyrics[109]);
        Assert.Equal("a", lyrics[110]);
        Assert.Equal(["a", "b"], lyrics.GetLyrics(209, 2));
    }

    /// <summary>
    /// Stamps may have no fraction or a one-digit fraction (.5 is 50 cs). Three-digit fractions are
    /// cut to centiseconds (.345 gives 34, so 6234), and minutes past 59 are accepted.
    /// </summary>
    [Theory]
    [InlineData("[01:02]x", 6200)]
    [InlineData("[01:02.5]x", 6250)]
    [InlineData("[01:02.345]x", 6234)]
    [InlineData("[100:00.00]x", 600000)]
    public void ReadsStampForms(string line, int time)
    {
        using var dir = new TempDir();
        var lyrics = Load(dir, line);
        // A line starts exactly at its stamp, so one centisecond earlier nothing is shown.
        Assert.Null(lyrics[time - 1]);
        Assert.Equal("x", lyrics[time]);
    }

    [Fact]
    public void UnknownBracketsStayInText()
    {
        using var dir = new TempDir();
        // Only the leading time stamps are consumed; other bracketed text stays in the line.
        Assert.Equal("[chorus] la [x:y]", Load(dir, "[00:01.00][chorus] la [x:y]")[100]);
    }

    [Fact]
    public void AdjustTimeKeepsOrderAndStopsAtZero()
    {
        using var dir = new TempDir();
        var lyrics = Load(dir, "[00:01.00]a\n[00:02.00]b\n[00:03.00]c");

        // At 50 no line is shown yet (a starts at 100), so there is nothing to adjust and the call
        // returns false.
        Assert.False(lyrics.AdjustTime(50, 10, TimeConflictSolution.AutoAdjust));
        Assert.True(lyrics.AdjustTime(200, 500, default));      // b stops at c
        Assert.True(lyrics.AdjustTime(150, -1000, default));    // a stops at 0
        // b now sits at 300 after the first adjustment, so c cannot move below it and stays at
        // 300.
        Assert.True(lyrics.AdjustTime(300, -250, default));     // c, shown at 300, stops at b
        Assert.True(lyrics.AdjustTime(0, 20, default));
        // b and c now share time 300, and the lookup returns the later line, c.
        Assert.Equal("c", lyrics[300]);

        Assert.True(lyrics.SaveToLrc(dir["a.lrc"], true, false));
        // Each line is saved as one stamp followed by its text. With an offset of 0 no offset tag
        // precedes them.
        Assert.Equal(["[00:00.20] a", "[00:03.00] b", "[00:03.00] c"], File.ReadAllLines(dir["a.lrc"]));
    }

    [Fact]
    public void SaveKeepsExistingFileUnlessOverwriteAndBacksUp()
    {
        using var dir = new TempDir();
        var lyrics = Load(dir, "[00:01.00]a");
        lyrics.Offset = 0;

        // Without overwrite an existing file is refused and left as it was, even when a backup is
        // asked for.
        Assert.False(lyrics.SaveToLrc(dir["a.lrc"], false, true));
        Assert.Equal("[00:01.00]a", File.ReadAllText(dir["a.lrc"]));

        Assert.True(lyrics.SaveToLrc(dir["a.lrc"], true, true));
        // With overwrite, the previous content is moved to the path plus ".bak" before the new
        // file is written.
        Assert.Equal("[00:01.00]a", File.ReadAllText(dir["a.lrc.bak"]));
        Assert.DoesNotContain("offset", File.ReadAllText(dir["a.lrc"]));
    }

    [Fact]
    public void MissingFileEmptiesTheLyrics()
    {
        using var dir = new TempDir();
        var lyrics = Load(dir, "[offset:100]\n[00:00.00]a");
        // A failed load returns false and also clears the lines and the offset loaded before it.
        Assert.False(lyrics.LoadFromLrc(dir["none.lrc"]));
        Assert.Null(lyrics[100]);
        Assert.Equal(0, lyrics.Offset);
    }
}
