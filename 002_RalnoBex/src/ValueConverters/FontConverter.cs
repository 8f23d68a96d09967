/*
 * Combines a font family and a size into one label such as "Arial 12.5pt".
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace RalnoBex.ValueConverters
{
    internal class FontConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Expects at least two values. If either is not yet the right type, as before the
            // bindings resolve, the target is left alone.
            if (values[0] is not FontFamily f || values[1] is not double d)
                return Binding.DoNothing;
            // The 0.## format drops trailing zeros and rounds to two places, so 12 shows as 12pt
            // and 10.456 as 10.46pt.
            return $"{f} {d:0.##}pt";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
