using System.Windows.Controls;

namespace JTool.Controls;

/// <summary>
/// A <see cref="Slider"/> of its own type, so that an application style can give it a rounded look.
/// </summary>
public class RoundedSlider : Slider
{
}
