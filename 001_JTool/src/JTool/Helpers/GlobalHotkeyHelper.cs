using System.Runtime.InteropServices;
using System.Windows.Input;
using System.Windows.Interop;

namespace JTool.Helpers;

/// <summary>
/// Registers a system-wide hotkey on a window and raises <see cref="Pressed"/> when it is pressed.
/// </summary>
public class GlobalHotkeyHelper
{
    private const int WM_HOTKEY = 0x0312;

    // Each helper takes its own id; applications may use ids from 0x0000 to 0xBFFF.
    private static int _lastId;

    private readonly int _id = Interlocked.Increment(ref _lastId);
    private readonly ModifierKeys _modifiers;
    private readonly Key _key;
    private HwndSource? _source;

    public GlobalHotkeyHelper(ModifierKeys modifiers, Key key)
    {
        _modifiers = modifiers;
        _key = key;
    }

    public event EventHandler? Pressed;

    /// <summary>
    /// Registers the hotkey on the window <paramref name="hwnd"/>; false where the window is not a WPF window, the helper
    /// is already registered, or another program holds the key.
    /// </summary>
    public bool Register(IntPtr hwnd)
    {
        if (_source is not null)
            return false;

        var source = HwndSource.FromHwnd(hwnd);

        if (source is null)
            return false;

        // ModifierKeys Alt, Control, Shift and Windows have the values of MOD_ALT, MOD_CONTROL,
        // MOD_SHIFT and MOD_WIN.
        if (!RegisterHotKey(hwnd, _id, (uint)_modifiers, (uint)KeyInterop.VirtualKeyFromKey(_key)))
            return false;

        source.AddHook(WndProc);
        _source = source;
        return true;
    }

    /// <summary>
    /// Unregisters the hotkey and removes the hook; nothing happens where it is not registered.
    /// </summary>
    public void Unregister()
    {
        if (_source is null)
            return;

        UnregisterHotKey(_source.Handle, _id);
        _source.RemoveHook(WndProc);
        _source = null;
    }

    private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
        if (msg == WM_HOTKEY && wParam.ToInt32() == _id)
        {
            Pressed?.Invoke(this, EventArgs.Empty);
            handled = true;
        }

        return IntPtr.Zero;
    }

    [DllImport("user32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

    [DllImport("user32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool UnregisterHotKey(IntPtr hWnd, int id);
}
