namespace JTool.Markups;

/// <summary>
/// The side on which a context menu opens, and to which its indicator points.
/// </summary>
public enum IndicatorPlacement
{
    /// <summary>
    /// The menu opens above its element.
    /// </summary>
    Up,

    /// <summary>
    /// The menu opens below its element.
    /// </summary>
    Down
}
