// Stands in for the ToastNotifications package (only what RalnoBex uses).
namespace ToastNotifications.Core;

/// <summary>
/// The way toasts move as older ones close: the oldest sits at the corner and the newer ones
/// follow it away from the corner, sliding towards this side when one before them closes.
/// </summary>
public enum EjectDirection
{
    /// <summary>The column hangs down from the corner position; toasts move up.</summary>
    ToTop,

    /// <summary>The column rises from the corner position; toasts move down.</summary>
    ToBottom,
}
