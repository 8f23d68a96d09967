using System.Windows;

namespace JTool.Dialogs;

/// <summary>
/// Shows messages through <see cref="MessageBox"/>.
/// </summary>
public static class MessageDialog
{
    /// <summary>
    /// Shows a message box, owned by <paramref name="owner"/> when it is given.
    /// </summary>
    /// <param name="caption">The title of the box; null takes the owner's title, or none without an owner.</param>
    public static MessageBoxResult Show(string message, string? caption, Window? owner, MessageBoxImage icon,
        MessageBoxButton button = MessageBoxButton.OK, MessageBoxResult defaultResult = MessageBoxResult.None)
    {
        caption ??= owner?.Title ?? string.Empty;

        return owner is null
            ? MessageBox.Show(message, caption, button, icon, defaultResult)
            : MessageBox.Show(owner, message, caption, button, icon, defaultResult);
    }
}
