// Stands in for the ToastNotifications package (only what RalnoBex uses).
namespace ToastNotifications.Position;

/// <summary>
/// The screen corner (or bottom edge centre) toasts are shown at.
/// </summary>
public enum Corner
{
    TopRight,
    TopLeft,
    BottomRight,
    BottomLeft,
    BottomCenter,
}
