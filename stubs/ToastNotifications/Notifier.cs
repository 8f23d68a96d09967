// Stands in for the ToastNotifications package (only what RalnoBex uses).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using ToastNotifications.Core;

namespace ToastNotifications;

/// <summary>
/// Shows each message as a small topmost window that takes no focus. Toasts form a column: the
/// oldest at the corner the position provider gives, each newer one after it away from the
/// corner; when one closes, the ones behind it move towards the corner to fill the gap.
/// </summary>
public class Notifier : IDisposable
{
    /// <summary>
    /// Width of every toast, so the column keeps a straight edge.
    /// </summary>
    private const double ToastWidth = 300;

    private readonly NotifierConfiguration _configuration = new();

    /// <summary>
    /// Open toasts, oldest first. Touched only on the configured dispatcher.
    /// </summary>
    private readonly List<Toast> _toasts = [];

    private bool _disposed;

    public Notifier(Action<NotifierConfiguration> configureAction)
    {
        configureAction(this._configuration);

        var provider = this._configuration.PositionProvider;
        provider.UpdatePositionRequested += this.OnUpdateRequested;
        provider.UpdateEjectDirectionRequested += this.OnUpdateRequested;
        provider.UpdateHeightRequested += this.OnUpdateRequested;
    }

    /// <summary>
    /// Closes every open toast, stops their timers and disposes the position provider.
    /// </summary>
    public void Dispose()
    {
        var provider = this._configuration.PositionProvider;
        provider.UpdatePositionRequested -= this.OnUpdateRequested;
        provider.UpdateEjectDirectionRequested -= this.OnUpdateRequested;
        provider.UpdateHeightRequested -= this.OnUpdateRequested;

        this._configuration.Dispatcher.Invoke(() =>
        {
            // Messages still queued on the dispatcher are dropped once this is set.
            this._disposed = true;
            foreach (Toast toast in this._toasts.ToArray())
                this.Remove(toast);
        });

        provider.Dispose();
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Queues a toast on the dispatcher, so any thread may call this.
    /// </summary>
    internal void Show(string message, string glyph, string backgroundKey, Brush fallbackBackground)
    {
        this._configuration.Dispatcher.InvokeAsync(() =>
        {
            if (this._disposed)
                return;

            var supervisor = this._configuration.LifetimeSupervisor;
            // Showing one more than the count closes the oldest.
            while (this._toasts.Count > 0 && this._toasts.Count >= supervisor.MaximumCount)
                this.Remove(this._toasts[0]);

            Window window = CreateWindow(message, glyph, FindBrush(backgroundKey, fallbackBackground));
            window.Owner = this._configuration.PositionProvider.ParentWindow;
            // Without window chrome the window is exactly as big as its content.
            var content = (FrameworkElement)window.Content;
            content.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

            var toast = new Toast(window, content.DesiredSize);
            toast.Timer = new DispatcherTimer(supervisor.NotificationLifetime, DispatcherPriority.Normal,
                (_, _) => this.Close(toast), this._configuration.Dispatcher);
            this._toasts.Add(toast);

            // Placed before it is shown, so it never flashes at a default position.
            this.Restack();
            window.Show();
        });
    }

    private void OnUpdateRequested(object? sender, EventArgs e)
    {
        this._configuration.Dispatcher.InvokeAsync(this.Restack);
    }

    private void Close(Toast toast)
    {
        this.Remove(toast);
        this.Restack();
    }

    private void Remove(Toast toast)
    {
        toast.Timer?.Stop();
        this._toasts.Remove(toast);
        toast.Window.Close();
    }

    /// <summary>
    /// Places every toast again from the corner and closes the oldest ones while the column is
    /// taller than the provider allows (the newest always stays).
    /// </summary>
    private void Restack()
    {
        var provider = this._configuration.PositionProvider;

        double limit = provider.GetHeight();
        double total = this._toasts.Sum(t => t.Size.Height);
        while (this._toasts.Count > 1 && total > limit)
        {
            total -= this._toasts[0].Size.Height;
            this.Remove(this._toasts[0]);
        }

        double offset = 0;
        foreach (Toast toast in this._toasts)
        {
            Point corner = provider.GetPosition(toast.Size.Width, toast.Size.Height);
            toast.Window.Left = corner.X;
            // ToTop hangs the column down from the corner, ToBottom raises it up from the corner.
            toast.Window.Top = provider.EjectDirection == EjectDirection.ToTop
                ? corner.Y + offset
                : corner.Y - offset;
            offset += toast.Size.Height;
        }
    }

    private static Window CreateWindow(string message, string glyph, Brush background)
    {
        var icon = new TextBlock
        {
            Text = glyph,
            FontSize = 20,
            Margin = new Thickness(0, 0, 10, 0),
            VerticalAlignment = VerticalAlignment.Center,
            Foreground = FindBrush("IconColor", Brushes.White),
        };
        DockPanel.SetDock(icon, Dock.Left);

        var text = new TextBlock
        {
            Text = message,
            TextWrapping = TextWrapping.Wrap,
            VerticalAlignment = VerticalAlignment.Center,
            Foreground = FindBrush("TextColor", Brushes.White),
        };

        var panel = new DockPanel();
        panel.Children.Add(icon);
        panel.Children.Add(text);

        var border = new Border
        {
            Width = ToastWidth,
            // The transparent margin is the gap between stacked toasts.
            Margin = new Thickness(4),
            Padding = new Thickness(10),
            CornerRadius = new CornerRadius(4),
            Background = background,
            Child = panel,
        };

        return new Window
        {
            WindowStyle = WindowStyle.None,
            AllowsTransparency = true,
            Background = Brushes.Transparent,
            ResizeMode = ResizeMode.NoResize,
            ShowActivated = false,
            ShowInTaskbar = false,
            Topmost = true,
            SizeToContent = SizeToContent.WidthAndHeight,
            Content = border,
        };
    }

    /// <summary>
    /// Reads a brush from the application resources, or the fallback when it is missing.
    /// </summary>
    private static Brush FindBrush(string key, Brush fallback)
    {
        return Application.Current?.TryFindResource(key) as Brush ?? fallback;
    }

    /// <summary>
    /// One open toast: its window, its measured size and the timer that closes it.
    /// </summary>
    private sealed class Toast(Window window, Size size)
    {
        public Window Window { get; } = window;
        public Size Size { get; } = size;
        public DispatcherTimer? Timer { get; set; }
    }
}
