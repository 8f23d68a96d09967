using System.Windows;
using System.Windows.Controls.Primitives;

namespace JTool.Markups;

/// <summary>
/// Holds the attached property that sets the side on which an element's context menu opens.
/// </summary>
public static class ContextMenuIndicator
{
    public static readonly DependencyProperty PlacementProperty = DependencyProperty.RegisterAttached(
        "Placement", typeof(IndicatorPlacement), typeof(ContextMenuIndicator),
        new PropertyMetadata(IndicatorPlacement.Down, OnPlacementChanged));

    public static IndicatorPlacement GetPlacement(DependencyObject element)
        => (IndicatorPlacement)element.GetValue(PlacementProperty);

    public static void SetPlacement(DependencyObject element, IndicatorPlacement value)
        => element.SetValue(PlacementProperty, value);

    /// <summary>
    /// Only a change reaches the menu: the element's context menu must be set by then.
    /// </summary>
    private static void OnPlacementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not FrameworkElement element || element.ContextMenu is null)
            return;

        element.ContextMenu.PlacementTarget = element;
        element.ContextMenu.Placement = (IndicatorPlacement)e.NewValue == IndicatorPlacement.Up
            ? PlacementMode.Top
            : PlacementMode.Bottom;
    }
}
