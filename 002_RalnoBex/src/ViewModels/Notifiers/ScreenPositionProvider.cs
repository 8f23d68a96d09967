/*
 * Adapts notification placement to the ToastNotifications position provider: subclasses supply
 * only the target screen rectangle, and this base turns a corner plus offsets into a toast's
 * top-left point. Corner and offsets are fixed at construction, where the stacking direction is
 * also derived, so an unsupported corner fails when the provider is created.
 */
using System;
using System.Windows;
using ToastNotifications.Core;
using ToastNotifications.Position;

namespace RalnoBex.ViewModels.Notifiers;

/// <summary>
/// 位置取得プロバイダの抽象クラス
/// </summary>
internal abstract class ScreenPositionProvider : IPositionProvider
{
    public Corner Corner { get; private set; }
    public double XOffset { get; private set; }
    public double YOffset { get; private set; }
    public abstract Rect Screen { get; }
    public event EventHandler? UpdatePositionRequested;
    public event EventHandler? UpdateEjectDirectionRequested;
    public event EventHandler? UpdateHeightRequested;
    public Window? ParentWindow => null;
    public EjectDirection EjectDirection { get; private set; }

    public virtual void Dispose()
    {
    }

    /// <summary>
    /// Screen is read once so every coordinate comes from one rectangle; e.g. TopRight with Right
    /// 1920, XOffset 10 and width 300 gives X 1610.
    /// </summary>
    public Point GetPosition(double width, double height)
    {
        Rect screen = this.Screen;
        // BottomCenter centres after subtracting XOffset: screen width 1920, XOffset 20, toast 300
        // gives (1920-20-300)/2 = 800, plus screen.X.
        return this.Corner switch
        {
            Corner.TopRight => new Point(screen.Right - this.XOffset - width, screen.Y + this.YOffset),
            Corner.TopLeft => new Point(screen.X + this.XOffset, screen.Y + this.YOffset),
            Corner.BottomRight => new Point(screen.Right - this.XOffset - width, screen.Bottom - this.YOffset - height),
            Corner.BottomLeft => new Point(screen.X + this.XOffset, screen.Bottom - this.YOffset - height),
            Corner.BottomCenter => new Point((screen.Width - this.XOffset - width) / 2 + screen.X, screen.Bottom - this.YOffset - height),
            _ => throw new InvalidOperationException("Unsupported Corner."),
        };
    }

    /// <summary>
    /// Re-reads Screen, so the height follows the current target display.
    /// </summary>
    public double GetHeight() => this.Screen.Height;

    /// <summary>
    /// コンストラクタ(プライマリ)
    /// </summary>
    public ScreenPositionProvider(Corner corner, double xOffset, double yOffset)
    {
        this.Corner = corner;
        this.XOffset = xOffset;
        this.YOffset = yOffset;

        // Runs after the fields are set; top corners stack toward the top, bottom ones toward the
        // bottom.
        this.SetEjectDirection(corner);
    }

    private void SetEjectDirection(Corner corner) => this.EjectDirection = corner switch
    {
        Corner.TopRight or Corner.TopLeft => EjectDirection.ToTop,
        Corner.BottomLeft or Corner.BottomRight or Corner.BottomCenter => EjectDirection.ToBottom,
        _ => throw new ArgumentOutOfRangeException(nameof(corner), corner, null),
    };
}
