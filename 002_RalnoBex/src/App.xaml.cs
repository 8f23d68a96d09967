/*
 * Keeps the program to one instance and links a later launch to the running one. OnStartup takes a
 * named mutex; a launch that finds it already held forwards its first argument through
 * NativeMethods.SendMediaPath and shuts down. In the first instance, the Global static constructor
 * loads the model and shows the lyric window. Once the main window has loaded, Global hooks that
 * window, publishes its handle in a named memory map and registers media-key hotkeys. WindowHook
 * then receives forwarded paths as WM_COPYDATA and either loads or plays them, and Terminate saves
 * the model and unregisters the hotkeys.
 */
using RalnoBex.Views;
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;

namespace RalnoBex;

public partial class App : Application
{
    /// <summary>
    /// Created already owned; it is held for the life of the process and released in OnExit.
    /// </summary>
    private Mutex _mutex;
    private MainWindow _main;

    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);

        // カレントディレクトリをGUIのものに変更する
        Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;

        // createdNew is false when another process already holds a mutex of this name, which marks
        // this launch as a second instance.
        _mutex = new Mutex(initiallyOwned: true, @"RalnoBex4Mutex", out var createdNew);

        if (!createdNew)
        {
            if (e.Args.Length != 0)
            {
                // 既に起動済みの場合は最初の引数をメインウィンドウに送信する
                NativeMethods.SendMediaPath(e.Args[0]);
            }

            // The second instance ends here, before any MainWindow is created.
            Shutdown();
            return;
        }

        _main = new MainWindow();
        _main.Show();
    }

    protected override void OnExit(ExitEventArgs e)
    {
        // ReleaseMutex throws when the calling thread does not own the mutex, as in a second
        // instance whose mutex was held elsewhere, so that failure is swallowed.
        try { _mutex?.ReleaseMutex(); } catch { }

        base.OnExit(e);
    }
}

/// <summary>
/// Process-wide state whose static constructor runs on first use and needs
/// Application.Current.MainWindow already set, because it subscribes to that window's Loaded event.
/// </summary>
internal static class Global
{
    /// <summary>
    /// Holds only hotkeys whose registration succeeded, keyed by media key; TerminateGlobalHotkey
    /// unregisters them all and empties it.
    /// </summary>
    public static readonly Dictionary<System.Windows.Input.Key, JTool.Helpers.GlobalHotkeyHelper> Hotkeys = [];

    public static RalnoBex.ViewModels.MainModel Model { get; }

    public static IntPtr MainWindowHandle { get; private set; }

    public static JTool.Media.Players.PlayerBase Player { get; }

    /// <summary>
    /// Lazy, so these windows are built only on first use, and Terminate disposes them only if they
    /// were created.
    /// </summary>
    public static Lazy<DebugWindow> DebugWindow { get; } = new();
    public static Lazy<ManualColorWindow> ManualColorWindow { get; } = new();
    public static LyricWindow LyricWindow { get; }

    private static System.IO.MemoryMappedFiles.MemoryMappedFile? _handleMap;

    static Global()
    {
        // メインウィンドウが表示完了後に初期化
        Application.Current.MainWindow.Loaded += (s, e) =>
        {
            InitializeSavedPlaylist();

            // CreateWindowHook must run before InitializeGlobalHotkey, because RegisterHotkey
            // registers against MainWindowHandle; the handle is stored as a 64-bit value whatever
            // the pointer size.
            MainWindowHandle = CreateWindowHook();
            // A second instance reads this handle in FindTargetWindowHandle; the map lives as long as this process.
            _handleMap = System.IO.MemoryMappedFiles.MemoryMappedFile.CreateNew(@"RalnoBex4", sizeof(long));
            using (var accessor = _handleMap.CreateViewAccessor())
                accessor.Write(0, (long)MainWindowHandle);
            InitializeGlobalHotkey();
        };

        Player = new JTool.Media.Players.WindowsMediaPlayer();

        Model = RalnoBex.ViewModels.MainModel.LoadOrDefault();

        // 通知システムのカラースキームを上書き
        OverwriteNotifierResource();

        // Model is assigned before LyricWindow is created because the window's timer field
        // initializer and constructor read Global.Model.
        LyricWindow = new();
        LyricWindow.Show();
    }

    public static void OverwriteNotifierResource()
    {
        ResourceDictionary res = Application.Current.Resources;
        res["InformationColor"] = res["NotifierInformationBC"];
        res["SuccessColor"] = res["NotifierSuccessBC"];
        res["ErrorColor"] = res["NotifierErrorBC"];
        res["WarningColor"] = res["NotifierWarningBC"];
        res["TextColor"] = res["NotifierFC"];
        res["IconColor"] = res["NotifierIconFC"];
    }

    /// <summary>
    /// Saves the model before disposing it, and checks IsValueCreated so shutdown does not
    /// construct windows that were never opened.
    /// </summary>
    public static void Terminate()
    {
        if (DebugWindow.IsValueCreated)
            DebugWindow.Value.Dispose();
        if (ManualColorWindow.IsValueCreated)
            ManualColorWindow.Value.Dispose();

        RalnoBex.ViewModels.MainModel.Save(Model);
        LyricWindow.Close();

        Model.Dispose();

        TerminateGlobalHotkey();
    }

    private static IntPtr CreateWindowHook()
    {
        IntPtr ptr = new System.Windows.Interop.WindowInteropHelper(Application.Current.MainWindow).Handle;

        if (ptr == IntPtr.Zero)
            return IntPtr.Zero;

        System.Windows.Interop.HwndSource? hwndSource = System.Windows.Interop.HwndSource.FromHwnd(ptr);

        if (hwndSource is null)
            return IntPtr.Zero;

        hwndSource.AddHook(WindowHook);
        return ptr;
    }

    /// <summary>
    /// IsPlaylist is tested first, so a path that passes both checks, such as one ending in .m3u8,
    /// is loaded as a playlist rather than played; handled is set for every WM_COPYDATA, even one
    /// with empty data.
    /// </summary>
    private static IntPtr WindowHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
        if (msg == NativeMethods.WM_COPYDATA)
        {
            CopyData? cd = CopyData.FromIntPtr(lParam);
            string? data = cd?.ToDataString();

            if (!string.IsNullOrEmpty(data))
            {
                if (data.IsPlaylist())
                    Model.Playlist.Load(data, force: true);
                else if (data.IsMediaFile())
                    Model.InstantPlay(data);
            }

            handled = true;
        }

        return IntPtr.Zero;
    }

    private static void InitializeSavedPlaylist()
    {

        if (string.IsNullOrWhiteSpace(Model.Playlist.File))
            return;

        // A saved playlist path that no longer loads is cleared from the model, which Terminate
        // later saves.
        if (!Model.Playlist.Load(Model.Playlist.File!, force: true))
            Model.Playlist.File = null;
    }

    private static void InitializeGlobalHotkey()
    {
        RegisterHotkey(
            key: System.Windows.Input.Key.MediaNextTrack,
            action: Model.NextMedia
        );

        RegisterHotkey(
            key: System.Windows.Input.Key.MediaPreviousTrack,
            action: Model.PreviousMedia
        );

        RegisterHotkey(
            key: System.Windows.Input.Key.MediaStop,
            action: Model.StopMedia
        );

        RegisterHotkey(
            key: System.Windows.Input.Key.MediaPlayPause,
            action: Model.PlayOrPauseMedia
        );
    }

    private static void TerminateGlobalHotkey()
    {
        foreach (var hotkey in Hotkeys.Values)
        {
            hotkey.Unregister();
        }

        Hotkeys.Clear();
    }

    private static void RegisterHotkey(System.Windows.Input.Key key, Action action)
    {
        var hotkey = new JTool.Helpers.GlobalHotkeyHelper(System.Windows.Input.ModifierKeys.None, key);

        // A key whose registration fails is neither stored nor given a handler; Dictionary.Add
        // throws if the same key were added twice.
        if (hotkey.Register(MainWindowHandle))
        {
            Hotkeys.Add(key, hotkey);

            hotkey.Pressed += (s, e) => { action.Invoke(); };
        }
    }
}

/// <summary>
/// Sequential layout matching the Win32 COPYDATASTRUCT: the data tag, the byte count, then the
/// pointer to the data.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct CopyData
{
    public IntPtr Type;
    public int Length;
    public IntPtr DataPointer;

    /// <summary>
    /// Reads a null-terminated UTF-16 string from DataPointer; Length is not consulted.
    /// </summary>
    public readonly string ToDataString()
        => Marshal.PtrToStringUni(DataPointer);

    public static CopyData? FromIntPtr(IntPtr ptr)
        => (CopyData?)Marshal.PtrToStructure(ptr, typeof(CopyData));
}

internal static class NativeMethods
{
    internal const UInt32 WM_COPYDATA = 0x004A;

    [DllImport("user32", EntryPoint = "SendMessage", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern IntPtr SendMessage(IntPtr window, uint msg, IntPtr wParam, ref CopyData lParam);

    public static void SendMediaPath(string path)
    {
        IntPtr ptr = FindTargetWindowHandle();

        if (ptr == IntPtr.Zero)
            return;

        // Length counts the UTF-16 characters plus the terminating null at two bytes each, so
        // a.mp3 gives 12; Type stays zero.
        CopyData cd = new()
        {
            DataPointer = Marshal.StringToHGlobalUni(path),
            Length = (path.Length + 1) * 2
        };

        // SendMessage is synchronous, so the receiver has finished with the buffer by the time it
        // returns, and the buffer can then be freed.
        SendMessage(ptr, WM_COPYDATA, IntPtr.Zero, ref cd);

        Marshal.FreeHGlobal(cd.DataPointer);
    }

    /// <summary>
    /// Prefers the handle the first instance published in the memory map; if the map is absent,
    /// unreadable or holds zero, it falls back to any process named RalnoBex4 whose main window is
    /// not this process's own.
    /// </summary>
    private static IntPtr FindTargetWindowHandle()
    {
        // 既存のウィンドウハンドルを取得
        try
        {
            using var mmf = System.IO.MemoryMappedFiles.MemoryMappedFile.OpenExisting(@"RalnoBex4");
            using var accessor = mmf.CreateViewAccessor();

            IntPtr ptr = (IntPtr)accessor.ReadInt64(position: 0);

            if (ptr != IntPtr.Zero)
                return ptr;
        }
        catch { }

        // プロセス名から探す
        var processes = System.Diagnostics.Process.GetProcessesByName(@"RalnoBex4");

        foreach (var p in processes)
        {
            if (p.MainWindowHandle != IntPtr.Zero
                && p.MainWindowHandle != System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle)
                return p.MainWindowHandle;
        }

        return IntPtr.Zero;
    }
}
