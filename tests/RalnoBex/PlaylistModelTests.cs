/*
 * Tests navigation through the playlist model in its sequence, shuffle and random modes, combined
 * with the loop modes. Each test gets a fresh temporary folder and model. The constructor adds a
 * file, a folder and a file through the add command, giving five entries, and Dispose deletes the
 * folder. Walk calls a next or previous step a given number of times and collects every result,
 * nulls included, for comparison with an expected order.
 */
extern alias RalnoBex4;

using RalnoBex4::RalnoBex;
using RalnoBex4::RalnoBex.Utilities;
using RalnoBex4::RalnoBex.ViewModels;

namespace Tests;

public sealed class PlaylistModelTests : IDisposable
{
    readonly TempDir _dir = new();
    readonly PlaylistModel _m = new();

    // Built as the program builds it: a single file, a folder (b, c, d and a subfolder), a single file.
    public PlaylistModelTests()
    {
        Directory.CreateDirectory(_dir["album/sub"]);
        foreach (var f in new[] { "album/b.mp3", "album/c.mp3", "album/d.mp3", "album/sub/x.mp3" })
            File.WriteAllText(_dir[f], "");
        // a.mp3 and e.mp3 are added by path without existing on disk.
        _m.AddMediaCommand.Execute(_dir["a.mp3"]);
        _m.AddMediaCommand.Execute(_dir["album"]);
        _m.AddMediaCommand.Execute(_dir["e.mp3"]);
    }

    public void Dispose() => _dir.Dispose();

    int N => _m.Items.Count;

    static List<PlaylistItemModel?> Walk(Func<PlaylistItemModel?> step, int n) => [.. Enumerable.Range(0, n).Select(_ => step())];

    [Fact]
    public void AddMediaTakesSingleFilesAndTheFilesDirectlyInAFolder()
        => Assert.Equal(["a.mp3", "b.mp3", "c.mp3", "d.mp3", "e.mp3"], _m.Items.Select(x => Path.GetFileName(x.Path)).Order());

    [Theory]
    [InlineData(RandomMode.Sequence, LoopMode.None)]
    [InlineData(RandomMode.Sequence, LoopMode.Media)]
    [InlineData(RandomMode.Sequence, LoopMode.Playlist)]
    [InlineData(RandomMode.Shuffle, LoopMode.None)]
    [InlineData(RandomMode.Shuffle, LoopMode.Media)]
    [InlineData(RandomMode.Shuffle, LoopMode.Playlist)]
    public void NextAndPreviousWalkTheOrderAndWrapOnlyWithPlaylistLoop(RandomMode mode, LoopMode loop)
    {
        _m.RandomMode = mode;
        _m.LoopMode = loop;
        var wrap = loop == LoopMode.Playlist;

        // N steps visit each entry once. With Playlist loop the next step wraps to the first
        // entry; otherwise it gives null.
        var order = Walk(_m.GetNextMedia, N);
        if (mode == RandomMode.Sequence)
            Assert.Equal<PlaylistItemModel?>(_m.Items, order);
        else // every item exactly once, the first shuffled position included
            Assert.True(order.ToHashSet().SetEquals(_m.Items));
        Assert.Same(wrap ? order[0] : null, _m.GetNextMedia());

        // After jumping to the last entry, N - 1 previous steps retrace the order backwards, and
        // the following step wraps only with Playlist loop.
        _m.JumpToMedia(order[^1]);
        Assert.Equal(order.AsEnumerable().Reverse().Skip(1), Walk(_m.GetPreviousMedia, N - 1));
        Assert.Same(wrap ? order[^1] : null, _m.GetPreviousMedia());
    }

    [Fact]
    public void RandomPicksEveryItemButNeverTheCurrentOneAndNeverEnds()
    {
        _m.RandomMode = RandomMode.Random;
        var seen = new HashSet<PlaylistItemModel>();
        PlaylistItemModel? last = null;
        // Alternating next and previous, 200 picks from five items must never return the current
        // item twice in a row, and must reach every item.
        for (var i = 0; i < 200; i++)
        {
            var item = i % 2 == 0 ? _m.GetNextMedia() : _m.GetPreviousMedia();
            Assert.NotNull(item);
            Assert.NotSame(last, item);
            seen.Add(last = item);
        }
        Assert.True(seen.SetEquals(_m.Items));

        // With one item left, that item is picked again.
        while (N > 1)
            _m.RemoveItemCommand.Execute(_m.Items[0]);
        Assert.Same(_m.Items[0], _m.GetNextMedia());
        Assert.Same(_m.Items[0], _m.GetNextMedia());
    }

    [Fact]
    public void JumpToMediaMovesBothOrders()
    {
        _m.RandomMode = RandomMode.Shuffle;
        _m.LoopMode = LoopMode.Playlist;
        // Walking the whole shuffle fixes its order. Loop is then turned off so that the end of
        // that order yields null.
        var order = Walk(_m.GetNextMedia, N);
        _m.LoopMode = LoopMode.None;

        Assert.False(_m.JumpToMedia(null));
        // A new item with the same path is a different object, so jumping to it fails.
        Assert.False(_m.JumpToMedia(new PlaylistItemModel(_m.Items[0].Path))); // same file, not an entry
        var item = order[1]!;
        var i = _m.Items.IndexOf(item);
        Assert.True(_m.JumpToMedia(item));

        // Jumping to order[1] also moves the sequence position, so sequence mode continues with
        // the next list entry, or gives null at the end.
        _m.RandomMode = RandomMode.Sequence;
        Assert.Same(i + 1 < N ? _m.Items[i + 1] : null, _m.GetNextMedia());
        _m.RandomMode = RandomMode.Shuffle;
        // Back in shuffle mode, the walk resumes at order[2] and returns null after the remaining
        // N - 2 entries.
        Assert.Equal(order.Skip(2), Walk(_m.GetNextMedia, N - 2));
        Assert.Null(_m.GetNextMedia());
    }

    [Fact]
    public void RemoveItemKeepsTheShuffleOrderOfTheOtherItems()
    {
        _m.RandomMode = RandomMode.Shuffle;
        _m.LoopMode = LoopMode.Playlist;
        var order = Walk(_m.GetNextMedia, N);
        var removed = _m.Items[1];

        _m.RemoveItemCommand.Execute(removed);

        // With Playlist loop the walk wraps to the first remaining shuffled entry and keeps the
        // others in place. For example, the order d, b, a, e, c with b removed continues as d, a,
        // e, c.
        Assert.Equal(order.Where(x => x != removed), Walk(_m.GetNextMedia, N));
    }

    [Fact]
    public void ShuffleAfterClearListStartsAtTheFirstShuffledPosition()
    {
        _m.RandomMode = RandomMode.Shuffle;
        // Two steps leave a position inside the old shuffle. Clearing must reset it so that the
        // three new entries are all visited before null.
        Walk(_m.GetNextMedia, 2);
        _m.ClearList();
        foreach (var f in new[] { "x.mp3", "y.mp3", "z.mp3" })
            _m.AddMediaCommand.Execute(f);

        Assert.True(Walk(_m.GetNextMedia, 3).ToHashSet().SetEquals(_m.Items));
        Assert.Null(_m.GetNextMedia());
    }

    [Fact]
    public void ShuffleHelperPlaysEveryItemInsertedBeforeAnyIsCurrent()
    {
        var shuffle = new ShuffleListHelper();
        shuffle.Insert(_m.Items);
        // Items inserted into a fresh helper with no current item are all reached by N calls, and
        // the next call then gives null.
        Assert.True(Walk(() => shuffle.MoveNext(false), N).ToHashSet().SetEquals(_m.Items));
        Assert.Null(shuffle.MoveNext(false));
    }

    [Theory]
    [InlineData(RandomMode.Sequence)]
    [InlineData(RandomMode.Shuffle)]
    [InlineData(RandomMode.Random)]
    public void AnEmptyListGivesNull(RandomMode mode)
    {
        // Even with Playlist loop, an empty list yields null in both directions.
        var m = new PlaylistModel { RandomMode = mode, LoopMode = LoopMode.Playlist };
        Assert.Null(m.GetNextMedia());
        Assert.Null(m.GetPreviousMedia());
    }
}
