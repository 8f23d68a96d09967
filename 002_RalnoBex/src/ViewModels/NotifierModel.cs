/*
 * Shows toasts through ToastNotifications, with a notifier built lazily at the first Show from the
 * current corner, screen, lifetime and dispatcher. Every property change disposes that notifier,
 * so the next Show builds one with the new settings. Dispose only drops the current instance and
 * may run many times.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using RalnoBex.ViewModels.Notifiers;
using System.ComponentModel;
using System.Windows;
using ToastNotifications;
using ToastNotifications.Lifetime;
using ToastNotifications.Messages;
using ToastNotifications.Position;

namespace RalnoBex.ViewModels;

/// <summary>
/// Shows the toasts. The notifier is built at the first message and built again after any
/// setting has changed, so a new corner, screen or lifetime takes effect at the next message.
/// </summary>
public partial class NotifierModel : ObservableObject, IDisposable
{
    /// <summary>
    /// The gap from the chosen corner, used for both axes.
    /// </summary>
    private const double OFFSET = 10;
    /// <summary>
    /// The lifetime supervisor keeps at most five toasts; a newer toast removes the oldest beyond
    /// that.
    /// </summary>
    private const int MAX_COUNT = 5;

    private Notifier? _notifier;

    [ObservableProperty] private bool _isEnabled = true;
    [ObservableProperty] private double _autoHideSeconds = 3;
    [ObservableProperty] private Corner _displayCorner;
    [ObservableProperty] private NotifierScreenMode _displayScreen;
    [ObservableProperty] private NotifierEventType _eventFilter = NotifierEventType.All;

    public void Show(string message, NotifyType type)
    {
        // AutoHideSeconds and the position settings are read only here, so a change reaches the
        // toasts through the rebuild.
        _notifier ??= new Notifier(cfg =>
        {
            cfg.PositionProvider = CreatePositionProvider();
            cfg.LifetimeSupervisor = new TimeAndCountBasedLifetimeSupervisor(TimeSpan.FromSeconds(AutoHideSeconds), MaximumNotificationCount.FromCount(MAX_COUNT));
            // Toasts are created and shown through the application's UI dispatcher.
            cfg.Dispatcher = Application.Current.Dispatcher;
        });

        switch (type)
        {
            case NotifyType.Success:
                _notifier.ShowSuccess(message);
                break;
            case NotifyType.Warning:
                _notifier.ShowWarning(message);
                break;
            case NotifyType.Error:
                _notifier.ShowError(message);
                break;
            // Information and any other type show as an information toast.
            default:
                _notifier.ShowInformation(message);
                break;
        }
    }

    public void Dispose()
    {
        _notifier?.Dispose();
        _notifier = null;
        GC.SuppressFinalize(this);
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);
        // Every change, even to IsEnabled or EventFilter, discards the notifier so that the next
        // Show rebuilds it.
        Dispose();
    }

    /// <summary>
    /// The window modes place toasts on the screen of that window, Cursor on the screen under the
    /// mouse, and any other mode on the primary screen.
    /// </summary>
    private IPositionProvider CreatePositionProvider() => DisplayScreen switch
    {
        NotifierScreenMode.MainWindow => new WindowScreenPositionProvider(Application.Current.MainWindow, DisplayCorner, OFFSET, OFFSET),
        NotifierScreenMode.LyricWindow => new WindowScreenPositionProvider(Global.LyricWindow, DisplayCorner, OFFSET, OFFSET),
        NotifierScreenMode.Cursor => new CursorScreenPositionProvider(DisplayCorner, OFFSET, OFFSET),
        _ => new PrimaryScreenPositionProvider(DisplayCorner, OFFSET, OFFSET),
    };

    /// <summary>
    /// 位置取得プロバイダ(プライマリ画面)
    /// </summary>
    private class PrimaryScreenPositionProvider(Corner corner, double offsetX, double offsetY)
        : ScreenPositionProvider(corner, offsetX, offsetY)
    {
        /// <summary>
        /// The work area of the primary screen leaves out the taskbar, so toasts keep clear of it.
        /// </summary>
        public override Rect Screen => SystemParameters.WorkArea;
    }
}
