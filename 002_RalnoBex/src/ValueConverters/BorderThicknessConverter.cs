/*
 * Maps a colour value to a uniform border thickness for a binding.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace RalnoBex.ValueConverters
{
    /// <summary>
    /// 依據多種顏色的輸入，輸出不透明時為 1、否則為 0 的邊框粗細
    /// </summary>
    internal class BorderThicknessConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value, such as an unset brush, gives no border.
            if (value is null)
                return new Thickness(0);

            Color? c = null;

            // Any other type, for example a gradient brush, returns Binding.DoNothing, so the
            // target keeps its previous thickness.
            if (value is Color color)
                c = color;
            else if (value is SolidColorBrush b)
                c = b.Color;
            else
                return Binding.DoNothing;

            // The test is exact ARGB equality with Colors.Transparent, so Red gives Thickness(1).
            return new Thickness((c.HasValue && c != Colors.Transparent) ? 1 : 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
