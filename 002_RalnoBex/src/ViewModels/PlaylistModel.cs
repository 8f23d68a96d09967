/*
 * Holds an observable playlist for the view, along with a current position and a shuffled order of
 * item indices, and picks the previous or next item by RandomMode and LoopMode. The clear, load
 * and save commands check IsDirty and may ask the user to save first. Loading and saving go
 * through one shared AutoFormatter, which imports and exports item paths. Adding and removing
 * items adjust the current index and the shuffled order in place. Status messages are routed
 * through Global.Model.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Windows;
using JTool.Media.Playlists.Formatters;

namespace RalnoBex.ViewModels;

public partial class PlaylistModel : ObservableObject
{
    private static readonly AutoFormatter AUTO_FMT = new();

    /// <summary>
    /// Values are indices into Items in random order; _shufflePointer is the position within this
    /// list, and -1 means no step has been taken yet.
    /// </summary>
    private List<int> _shuffledIndices = [];
    private int _shufflePointer = -1;
    /// <summary>
    /// Index into Items of the current item, or -1 when there is none.
    /// </summary>
    private int _currentIndex = -1;

    [ObservableProperty]
    private bool _isDirty;

    [ObservableProperty]
    private string? _file;

    [ObservableProperty]
    private LoopMode _loopMode;

    [ObservableProperty]
    private RandomMode _randomMode;

    public ObservableCollection<PlaylistItemModel> Items { get; } = [];

    [RelayCommand]
    private void Clear()
    {
        // Goes ahead only if nothing is unsaved, or if the user saved successfully or chose not to
        // save.
        if (IsDirty && !AskSavePlaylistFirst()) return;
        ClearList();
    }

    [RelayCommand]
    private void Load()
    {
        if (IsDirty && !AskSavePlaylistFirst()) return;

        var path = Utility.ShowOpenFileDialog();
        if (path is null) return;

        // Passes force because the save prompt has already been handled above.
        Load(path, true);
    }

    [RelayCommand]
    private void Save()
    {
        if (!IsDirty) return;
        // A list with no file goes to SaveAs, which asks for a path and records it in File.
        if (string.IsNullOrEmpty(File))
        {
            SaveAs();
            return;
        }

        if (Save(File))
            UpdateStatus(nameof(Resources.PlaylistSavedStatus), NotifyType.Success, [File]);
        else
            UpdateStatus(nameof(Resources.PlaylistSaveFailedStatus), NotifyType.Warning, [File]);
    }

    [RelayCommand]
    private void SaveAs()
    {
        // An empty list is never saved.
        if (Items is null || Items.Count == 0) return;
        var path = Utility.ShowSaveFileDialog();
        if (path is null) return;


        if (Save(path))
        {
            File = path;
            UpdateStatus(nameof(Resources.PlaylistSavedStatus), NotifyType.Success, [path]);
        }
        else
            UpdateStatus(nameof(Resources.PlaylistSaveFailedStatus), NotifyType.Warning, [path]);
    }

    [RelayCommand]
    private void AddMedia(string? file)
    {
        // GetFiles lists only files, so the recursive calls go straight to the else branch and
        // subfolders are not visited.
        if (Directory.Exists(file))
        {
            foreach (var entry in Directory.GetFiles(file))
                AddMedia(entry);
        }
        else
        {
            Items.Add(new(file));
            IsDirty = true;
            // The new item's index goes into a random slot from 0 to Count inclusive, so the
            // shuffle order grows without being rebuilt; with 3 entries, Next(4) picks slot 0 to
            // 3.
            _shuffledIndices.Insert(Random.Shared.Next(_shuffledIndices.Count + 1), Items.Count - 1);
        }
    }

    [RelayCommand]
    private void RemoveItem(PlaylistItemModel item)
    {
        var index = Items.IndexOf(item);
        if (index < 0) return;

        Items.RemoveAt(index);
        IsDirty = true;
        // Removing the current item itself moves the current index back one, so the next sequence
        // step returns the item that slid into the removed slot: with current 2, removing 2 leaves
        // 1, and next returns the old item 3.
        if (index <= _currentIndex)
            _currentIndex--;

        // Removes the value, then shifts larger indices down: [3,0,2,1] after removing 1 becomes
        // [3,0,2], then [2,0,1].
        _shuffledIndices.Remove(index);
        for (var i = 0; i < _shuffledIndices.Count; i++)
        {
            if (_shuffledIndices[i] > index)
                _shuffledIndices[i]--;
        }
    }

    [RelayCommand]
    private void MoveItem((int oldIndex, int newIndex) data)
    {
        if (data.oldIndex == data.newIndex) return;

        var item = Items[data.oldIndex];
        Items.RemoveAt(data.oldIndex);
        Items.Insert(data.newIndex, item);
        IsDirty = true;
        // The current item keeps its place when another item moves across it: with current 2,
        // moving 0 to 4 makes current 1.
        if (_currentIndex == data.oldIndex)
            _currentIndex = data.newIndex;
        else if (data.oldIndex < _currentIndex && _currentIndex <= data.newIndex)
            _currentIndex--;
        else if (data.newIndex <= _currentIndex && _currentIndex < data.oldIndex)
            _currentIndex++;
    }

    public void ClearList()
    {
        Items.Clear();
        _currentIndex = -1;
        _shuffledIndices.Clear();
        _shufflePointer = -1;

        File = null;
        IsDirty = false;
    }

    public bool Load(string path, bool force = false)
    {
        // With force set, unsaved changes are dropped without asking.
        if (IsDirty && !force && !AskSavePlaylistFirst())
            return false;

        var success = LoadInternal(path);

        if (success)
        {
            File = path;
            IsDirty = false;
            UpdateStatus(nameof(Resources.PlaylistLoadedStatus), NotifyType.Success, [path]);
        }
        else
            UpdateStatus(nameof(Resources.PlaylistLoadFailedStatus), NotifyType.Warning, [path]);

        return success;
    }

    public bool Save(string path)
    {
        var success = AUTO_FMT.Export(path, Items.Select(x => x.Path), true);
        if (success)
            IsDirty = false;
        return success;
    }

    public bool JumpToMedia([NotNullWhen(true)] PlaylistItemModel? item)
    {
        if (item is null) return false;
        var index = Items.IndexOf(item);
        if (index == -1) return false;

        _currentIndex = index;
        // Becomes -1 if the index is not in the shuffle order, so the next shuffle step starts
        // from its first entry.
        _shufflePointer = _shuffledIndices.IndexOf(index);
        return true;
    }

    public PlaylistItemModel? GetPreviousMedia()
    {
        // An empty list yields null before any mode is used.
        if (Items.Count <= 0) return default;

        return RandomMode switch
        {
            RandomMode.Sequence => GetPreviousSequence(),
            RandomMode.Shuffle => GetPreviousShuffle(),
            RandomMode.Random => GetRandom(),
            _ => null,
        };
    }

    public PlaylistItemModel? GetNextMedia()
    {
        if (Items.Count <= 0) return default;

        return RandomMode switch
        {
            RandomMode.Sequence => GetNextSequence(),
            RandomMode.Shuffle => GetNextShuffle(),
            RandomMode.Random => GetRandom(),
            _ => null,
        };
    }

    private bool LoadInternal(string path)
    {
        var items = AUTO_FMT.Import(path);
        if (items is null) return false;

        Items.Clear();
        foreach (var m in items)
            Items.Add(new(m));

        ResetState();
        return true;
    }

    private PlaylistItemModel? GetPreviousSequence()
    {
        // With playlist looping, setting the index to Count makes the predecrement land on the
        // last item: with Count 5, the result is index 4.
        if (_currentIndex <= 0)
        {
            if (LoopMode != LoopMode.Playlist)
                return null;

            _currentIndex = Items.Count;
        }
        return Items[--_currentIndex];
    }

    private PlaylistItemModel? GetNextSequence()
    {
        // At the end, playlist looping wraps to -1, so the preincrement returns item 0.
        if (_currentIndex >= Items.Count - 1)
        {
            if (LoopMode != LoopMode.Playlist)
                return null;

            _currentIndex = -1;
        }
        return Items[++_currentIndex];
    }

    private PlaylistItemModel? GetPreviousShuffle()
    {
        // A size mismatch triggers a new order, and the rebuild resets the pointer to -1.
        if (_shuffledIndices.Count != Items.Count)
            RebuildShuffle();

        if (_shufflePointer <= 0)
        {
            if (LoopMode != LoopMode.Playlist)
                return null;

            _shufflePointer = Items.Count;
        }
        // Also sets the current index, so Sequence mode and the remove/move logic follow the
        // shuffled item.
        return Items[_currentIndex = _shuffledIndices[--_shufflePointer]];
    }

    private PlaylistItemModel? GetNextShuffle()
    {
        if (_shuffledIndices.Count != Items.Count)
            RebuildShuffle();

        if (_shufflePointer >= _shuffledIndices.Count - 1)
        {
            if (LoopMode != LoopMode.Playlist)
                return null;

            _shufflePointer = -1;
        }
        return Items[_currentIndex = _shuffledIndices[++_shufflePointer]];
    }

    private PlaylistItemModel? GetRandom()
    {
        int next;
        // Draws again while the pick repeats the current item, unless there is only one item to
        // choose from.
        do
        {
            next = Random.Shared.Next(Items.Count);
        }
        while (next == _currentIndex && Items.Count > 1);

        return Items[_currentIndex = next];
    }

    private void RebuildShuffle()
    {
        // Sorting 0..Count-1 by random keys produces a permutation.
        _shuffledIndices = [.. Enumerable.Range(0, Items.Count).OrderBy(_ => Random.Shared.Next())];
        _shufflePointer = -1;
    }

    private void ResetState()
    {
        _currentIndex = -1;
        RebuildShuffle();
    }

    private bool AskSavePlaylistFirst()
    {
        switch (Utility.ShowQuestionDialog(nameof(Resources.PlaylistModifiedMessage), true))
        {
            // Yes lets the caller continue once the list is saved, No at once; any other result cancels.
            case MessageBoxResult.Yes:
                Save();
                // IsDirty is still true if the save failed or the save dialog was cancelled, so
                // the caller stops.
                return !IsDirty;
            case MessageBoxResult.No:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Tags each message with this class name and the playlist event type.
    /// </summary>
    private static void UpdateStatus(string name, NotifyType type, object[]? args = null)
        => Global.Model.UpdateStatus(nameof(PlaylistModel), name, NotifierEventType.Playlist, type, args);
}
