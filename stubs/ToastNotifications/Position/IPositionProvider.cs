// Stands in for the ToastNotifications package (only what RalnoBex uses).
using System.Windows;
using ToastNotifications.Core;

namespace ToastNotifications.Position;

/// <summary>
/// Tells a <see cref="Notifier"/> where its toasts go.
/// </summary>
public interface IPositionProvider : IDisposable
{
    /// <summary>
    /// Owner of the toast windows, or null for none.
    /// </summary>
    Window? ParentWindow { get; }

    /// <summary>
    /// The way the toast column runs from the corner.
    /// </summary>
    EjectDirection EjectDirection { get; }

    /// <summary>
    /// Raised when the corner position has changed; the notifier re-stacks its toasts.
    /// </summary>
    event EventHandler? UpdatePositionRequested;

    /// <summary>
    /// Raised when <see cref="EjectDirection"/> has changed; the notifier re-stacks its toasts.
    /// </summary>
    event EventHandler? UpdateEjectDirectionRequested;

    /// <summary>
    /// Raised when <see cref="GetHeight"/> has changed; the notifier re-stacks its toasts.
    /// </summary>
    event EventHandler? UpdateHeightRequested;

    /// <summary>
    /// Top-left point of a toast of the given size placed at the corner.
    /// </summary>
    Point GetPosition(double width, double height);

    /// <summary>
    /// The most height the whole toast column may take.
    /// </summary>
    double GetHeight();
}
