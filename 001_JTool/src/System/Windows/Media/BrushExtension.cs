namespace System.Windows.Media;

/// <summary>
/// Creates brushes.
/// </summary>
public static class BrushExtension
{
    /// <summary>
    /// Creates a frozen checkerboard of light grey and white cells, the backdrop that shows the transparency of a colour.
    /// </summary>
    /// <param name="size">The side of a cell.</param>
    public static Brush CreateTransparentBrush(int size)
    {
        // One tile is 2 x 2 cells: white, with grey top-left and bottom-right cells.
        var grey = new GeometryGroup();
        grey.Children.Add(new RectangleGeometry(new Rect(0, 0, size, size)));
        grey.Children.Add(new RectangleGeometry(new Rect(size, size, size, size)));

        var tile = new DrawingGroup();
        tile.Children.Add(new GeometryDrawing(Brushes.White, null, new RectangleGeometry(new Rect(0, 0, size * 2, size * 2))));
        tile.Children.Add(new GeometryDrawing(Brushes.LightGray, null, grey));

        var brush = new DrawingBrush(tile)
        {
            TileMode = TileMode.Tile,
            Viewport = new Rect(0, 0, size * 2, size * 2),
            ViewportUnits = BrushMappingMode.Absolute
        };
        brush.Freeze();

        return brush;
    }
}
