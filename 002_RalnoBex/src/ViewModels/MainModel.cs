/*
 * Holds the application state that every window binds to and drives playback through the shared
 * Global.Player. The constructor hooks the player's events: a state change starts or stops a 100
 * ms timer whose ticks refresh the time text and the lyric line, and a finished media either
 * advances the playlist or replays itself. Playing goes through PlayFile, which closes the player,
 * opens the path, loads lyrics and reports through UpdateStatus; that records history, logs and
 * may raise a toast. LoadOrDefault restores settings, registers the built-in strings and then
 * applies language, icon set and appearance, while the change handlers reapply resources only for
 * the instance that is Global.Model.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using JTool.Media.Players;
using Newtonsoft.Json;
using RalnoBex.Settings;
using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Threading;

namespace RalnoBex.ViewModels;

/// <summary>
/// The model behind every window: it joins the player, the playlist, the lyrics, the file
/// browser, the status and the resources.
/// </summary>
public partial class MainModel : ObservableObject, IDisposable
{
    /// <summary>
    /// The file sits beside the executable rather than in the working directory, so starting the
    /// program from another folder still finds it.
    /// </summary>
    private static readonly string SETTING_FILE = Path.Combine(AppContext.BaseDirectory, "RalnoBex.json");
    private const string DEF_LANGUAGE = "zh-TW";
    private const string DEF_ICON_SET = "Dingbat";

    /// <summary>
    /// Runs while playing and moves the slider, the time text and the lyrics on.
    /// </summary>
    private readonly DispatcherTimer _timer = new() { Interval = TimeSpan.FromMilliseconds(100) };

    [ObservableProperty] private string? _bookmarkPath;
    /// <summary>
    /// The root of the working directory; a full path always has a root, so the null-forgiving
    /// operator holds.
    /// </summary>
    [ObservableProperty] private string _fileSystemDrive = Path.GetPathRoot(Environment.CurrentDirectory)!;
    /// <summary>
    /// A new folder also notifies Directories and Files, so the views list them again through
    /// Browse.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(Directories), nameof(Files))]
    private string _fileSystemPath = Environment.CurrentDirectory;
    [ObservableProperty] private bool _timeFormatDisplayHour;
    [ObservableProperty] private byte _timeFormatDecimalPlaces = 2;
    [ObservableProperty] private string _iconSet = DEF_ICON_SET;
    [ObservableProperty] private string _language = DEF_LANGUAGE;

    [ObservableProperty] private AppearanceModel _appearance = new();
    [ObservableProperty] private DebugModel _debug = new();
    [ObservableProperty] private LyricModel _lyric = new();
    [ObservableProperty] private NotifierModel _notifier = new();
    /// <summary>
    /// Wraps the same Global.Player that the constructor subscribes to, so the helper and this
    /// model see one player.
    /// </summary>
    [ObservableProperty] private PlayerHelper _player = new(Global.Player);
    [ObservableProperty] private PlaylistModel _playlist = new();
    [ObservableProperty] private UiModel _ui = new();

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(CurrentMediaTitle))]
    private string? _currentMediaFile;
    /// <summary>
    /// True when the current media came from InstantPlay rather than the playlist; PlayFile sets it
    /// only after a successful open.
    /// </summary>
    [ObservableProperty] private bool _isInstantPlay;
    [ObservableProperty] private string _timeText = string.Empty;
    [ObservableProperty] private string _statusText = string.Empty;

    public ObservableCollection<StatusRecord> StatusHistory { get; } = [];

    public string CurrentMediaTitle => CurrentMediaFile?.GetTitle() ?? string.Empty;

    /// <summary>
    /// Read anew on each get, so a drive added later appears when the view reads the list again.
    /// </summary>
    public string[] Drives => DriveInfo.GetDrives().Select(d => d.Name).ToArray();

    public IEnumerable<DirectoryInfo> Directories => Browse(d => d.EnumerateDirectories());

    public IEnumerable<FileInfo> Files => Browse(d => d.EnumerateFiles().Where(f => f.FullName.IsMediaFile() || f.FullName.IsPlaylist()));

    public MainModel()
    {
        _timer.Tick += (s, e) => UpdatePosition();

        // The timer runs only while playing; UpdatePosition runs once more so that a pause or stop
        // shows where playback halted.
        Global.Player.StateChanged += (s, e) =>
        {
            if (e.State == PlayerState.Playing)
                _timer.Start();
            else
                _timer.Stop();
            UpdatePosition();
        };

        // In every loop mode but Media, the playlist chooses what follows; when it gives no item,
        // nothing new plays.
        Global.Player.PlaybackCompleted += (s, e) =>
        {
            if (Playlist.LoopMode != LoopMode.Media)
            {
                NextMedia();
                return;
            }

            // Rewinding and playing again keeps the file open, so the lyrics, title and status
            // stay as they are.
            Global.Player.Position = 0;
            Global.Player.Play();
        };

        Global.Player.Error += (s, e) => UpdateStatus(nameof(MainModel), "PlayerErrorStatus", NotifierEventType.Error, NotifyType.Error, [e.Message]);
    }

    /// <summary>
    /// Reads the setting file beside the program; without a readable one the models keep their
    /// own defaults. The resources are applied afterwards, before any window shows.
    /// </summary>
    public static MainModel LoadOrDefault()
    {
        Setting? setting = null;
        try
        {
            // A file holding just null also gives null, which the next step treats like a missing
            // file.
            setting = JsonConvert.DeserializeObject<Setting>(File.ReadAllText(SETTING_FILE));
        }
        catch (Exception)
        {
            // A missing or broken file starts with the defaults.
        }

        // The conversion from Setting builds a model carrying the saved values.
        var model = setting is null ? new MainModel() : (MainModel)setting;

        // The built-in strings are the default language; a loose Language.<name>.xaml overrides them.
        var strings = new ResourceDictionary();
        // Every invariant-culture entry of the embedded resources is copied into one dictionary,
        // which becomes the fallback that ApplyLanguage passes under the key Language.zh-TW.
        foreach (DictionaryEntry entry in Resources.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true)!)
            strings[entry.Key] = entry.Value;
        Application.Current.Resources["Language." + DEF_LANGUAGE] = strings;

        // This order matters: the strings must be registered before ApplyLanguage names them, and
        // the change handlers skip a model that is not Global.Model, so the loaded values are
        // applied here once.
        model.ApplyLanguage();
        model.ApplyIconSet();
        model.Appearance.Apply();
        return model;
    }

    /// <summary>
    /// Only the fields carried by Setting are written.
    /// </summary>
    public static void Save(MainModel m)
        => FileExtension.WriteAllTextSafely(SETTING_FILE, JsonConvert.SerializeObject((Setting)m, Formatting.Indented));

    public void Dispose()
    {
        // The timer stops first so that no tick reads the player after it is disposed.
        _timer.Stop();
        Notifier.Dispose();
        Global.Player.Dispose();
        GC.SuppressFinalize(this);
    }

    #region Playback

    /// <summary>
    /// Plays the file without moving the playlist's current item.
    /// </summary>
    public void InstantPlay(string path) => PlayFile(path, true);

    [RelayCommand]
    public void NextMedia()
    {
        if (Playlist.GetNextMedia() is { } item)
            PlayFile(item.Path, false);
    }

    [RelayCommand]
    public void PreviousMedia()
    {
        if (Playlist.GetPreviousMedia() is { } item)
            PlayFile(item.Path, false);
    }

    [RelayCommand]
    public void StopMedia()
    {
        // The status is reported only when the player accepts the call.
        if (Global.Player.Stop())
            UpdateStatus(nameof(MainModel), "PlaybackStoppedStatus", NotifierEventType.Playback, NotifyType.Information);
    }

    [RelayCommand]
    public void PlayOrPauseMedia()
    {
        switch (Global.Player.State)
        {
            case PlayerState.Playing:
                if (Global.Player.Pause())
                    UpdateStatus(nameof(MainModel), "PlaybackPausedStatus", NotifierEventType.Playback, NotifyType.Information);
                break;

            // Stopped counts too: the open media plays again instead of the playlist moving on.
            case PlayerState.Paused or PlayerState.Stopped:
                if (Global.Player.Play())
                    UpdateStatus(nameof(MainModel), "PlaybackResumedStatus", NotifierEventType.Playback, NotifyType.Information);
                break;

            // Nothing open yet: the playlist starts.
            default:
                NextMedia();
                break;
        }
    }

    [RelayCommand]
    private void PlayItem(PlaylistItemModel? item)
    {
        // The item plays only when the playlist accepts the jump, so the playlist's current item
        // and the playing media stay in step.
        if (Playlist.JumpToMedia(item))
            PlayFile(item.Path, false);
    }

    private void PlayFile(string path, bool instant)
    {
        var player = Global.Player;
        // Closing first drops the previous media even when the new path fails to open, so nothing
        // keeps playing after a failure.
        player.Close();

        if (!player.Open(path))
        {
            UpdateStatus(nameof(MainModel), "MediaOpenFailedStatus", NotifierEventType.Error, NotifyType.Error, [path]);
            return;
        }

        // These change only after a successful open, so a failed path leaves the earlier title and
        // lyrics shown.
        IsInstantPlay = instant;
        CurrentMediaFile = path;
        Lyric.LoadLyric(path);
        player.Play();
        UpdateStatus(nameof(MainModel), "MediaChangedStatus", NotifierEventType.MediaChanged, NotifyType.Information, [path.GetTitle()]);
    }

    /// <summary>
    /// For example, a position of 12345 ms with an offset of 0.5 s gives (12345 - 500) / 10 = 1184
    /// centiseconds for the lyric lookup.
    /// </summary>
    private void UpdatePosition()
    {
        Player.Refresh();
        // The time text formats the helper's seconds, while the lyric step below reads
        // milliseconds straight from Global.Player.
        TimeText = Player.Position.ToHumanReadableTime(TimeFormatDisplayHour, TimeFormatDecimalPlaces)
                 + " / " + Player.Length.ToHumanReadableTime(TimeFormatDisplayHour, TimeFormatDecimalPlaces);
        // Lyric.Offset is in seconds and the lyrics in centiseconds.
        Lyric.UpdateLyricText((int)((Global.Player.Position - Lyric.Offset * 1000) / 10));
    }

    #endregion

    #region File browser

    [RelayCommand]
    private void OpenDirectory(string? path)
    {
        // A null, missing or unreadable path fails Directory.Exists, and the browser stays where
        // it is.
        if (Directory.Exists(path))
            FileSystemPath = path;
    }

    /// <summary>
    /// Goes to the parent folder, but not above the browser's drive.
    /// </summary>
    [RelayCommand]
    private void GoUp()
    {
        // Both paths are made full and lose any trailing separator, so D:\Music\ and D:\Music
        // compare equal, case ignored; at FileSystemPath C:\ with drive C:\ the method returns.
        var current = Path.TrimEndingDirectorySeparator(Path.GetFullPath(FileSystemPath));
        if (string.Equals(current, Path.TrimEndingDirectorySeparator(Path.GetFullPath(FileSystemDrive)), StringComparison.OrdinalIgnoreCase))
            return;

        // At the root of a drive other than the browser's, GetParent gives null and the path
        // stays.
        if (Directory.GetParent(current) is { } parent)
            FileSystemPath = parent.FullName;
    }

    /// <summary>
    /// Goes through OpenDirectory, so a bookmark whose folder has gone is ignored.
    /// </summary>
    [RelayCommand]
    private void GoToBookmark() => OpenDirectory(BookmarkPath);

    [RelayCommand]
    private void SetBookmark() => BookmarkPath = FileSystemPath;

    /// <summary>
    /// A playlist file replaces the playlist; a media file plays at once without joining it.
    /// </summary>
    [RelayCommand]
    private void OpenFile(string? path)
    {
        if (string.IsNullOrEmpty(path))
            return;

        // A file that is neither a playlist nor a media file is ignored.
        if (path.IsPlaylist())
            Playlist.Load(path);
        else if (path.IsMediaFile())
            InstantPlay(path);
    }

    /// <summary>
    /// Choosing a drive jumps to its root; a drive that is not ready fails Directory.Exists and the
    /// folder stays.
    /// </summary>
    partial void OnFileSystemDriveChanged(string value) => OpenDirectory(value);

    private IEnumerable<T> Browse<T>(Func<DirectoryInfo, IEnumerable<T>> list)
    {
        try
        {
            // ToArray runs the enumeration inside the try, so a failure while listing is caught
            // here and not later in the view.
            return list(new DirectoryInfo(FileSystemPath)).ToArray();
        }
        catch (Exception)
        {
            // A folder that vanished or cannot be read shows as empty.
            return [];
        }
    }

    #endregion

    #region Status

    public void Popup(string name, NotifierEventType eventType, NotifyType notifyType, params object[] args)
    {
        // Both the switch and the filter must allow it; HasFlag needs every bit of eventType set
        // in EventFilter.
        if (Notifier.IsEnabled && Notifier.EventFilter.HasFlag(eventType))
            Notifier.Show(GetString(name, args), notifyType);
    }

    public void UpdateStatus(string source, string name, NotifierEventType eventType, NotifyType notifyType, object[]? args = null)
    {
        // The text is formatted here, and Popup formats the same name and arguments again for the
        // toast.
        var text = GetString(name, args ?? []);

        // Each call adds one record, and nothing here trims the history.
        StatusHistory.Add(new StatusRecord(DateTime.Now, source, text));
        StatusText = text;
        Debug.WriteLog(notifyType.ToString(), source, name, text);
        Popup(name, eventType, notifyType, args ?? []);
    }

    /// <summary>
    /// The resource string of that name formatted with the arguments, or the name itself.
    /// </summary>
    private static string GetString(string name, object[] args)
        => Application.Current.Resources[name] is string s ? string.Format(s, args) : name;

    #endregion

    #region Windows and resources

    [RelayCommand]
    private static void OpenDebugWindow() => ShowWindow(Global.DebugWindow.Value);

    [RelayCommand]
    private static void OpenManualColorWindow() => ShowWindow(Global.ManualColorWindow.Value);

    private static void ShowWindow(Window window)
    {
        // Activate after Show also brings an already open window to the front.
        window.Show();
        window.Activate();
    }

    partial void OnLanguageChanged(string value)
    {
        // Only the active model applies resources, so values set while the settings load wait for
        // LoadOrDefault.
        if (Global.Model == this)
            ApplyLanguage();
    }

    partial void OnIconSetChanged(string value)
    {
        if (Global.Model == this)
            ApplyIconSet();
    }

    /// <summary>
    /// The default name and the key of the built-in strings act as the fallback.
    /// </summary>
    private void ApplyLanguage() => Utility.ApplyResource("Language", Language, DEF_LANGUAGE, "Language." + DEF_LANGUAGE);

    private void ApplyIconSet() => Utility.ApplyResource("IconSet", IconSet, DEF_ICON_SET, "IconSet." + DEF_ICON_SET);

    #endregion
}
