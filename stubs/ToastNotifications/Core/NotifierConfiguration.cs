// Stands in for the ToastNotifications package (only what RalnoBex uses).
using System.Windows.Threading;
using ToastNotifications.Lifetime;
using ToastNotifications.Position;

namespace ToastNotifications.Core;

/// <summary>
/// Settings filled in by the action passed to the <see cref="Notifier"/> constructor; all three
/// must be set.
/// </summary>
public class NotifierConfiguration
{
    /// <summary>
    /// Places the toasts; the notifier disposes it with itself.
    /// </summary>
    public IPositionProvider PositionProvider { get; set; } = null!;

    /// <summary>
    /// How long a toast stays and how many are shown at once.
    /// </summary>
    public TimeAndCountBasedLifetimeSupervisor LifetimeSupervisor { get; set; } = null!;

    /// <summary>
    /// The UI thread the toast windows are created and closed on.
    /// </summary>
    public Dispatcher Dispatcher { get; set; } = null!;
}
