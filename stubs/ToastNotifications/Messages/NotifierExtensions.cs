// Stands in for the ToastNotifications package (only what RalnoBex uses).
using System.Windows.Media;

namespace ToastNotifications.Messages;

/// <summary>
/// The four kinds of message; each reads its background from the application resource of its
/// kind and falls back to a fixed colour when that resource is missing.
/// </summary>
public static class NotifierExtensions
{
    public static void ShowInformation(this Notifier notifier, string message)
        => notifier.Show(message, "\u2139", "InformationColor", Brushes.SteelBlue);

    public static void ShowSuccess(this Notifier notifier, string message)
        => notifier.Show(message, "\u2714", "SuccessColor", Brushes.SeaGreen);

    public static void ShowWarning(this Notifier notifier, string message)
        => notifier.Show(message, "\u26A0", "WarningColor", Brushes.DarkOrange);

    public static void ShowError(this Notifier notifier, string message)
        => notifier.Show(message, "\u2716", "ErrorColor", Brushes.Firebrick);
}
