/*
 * Builds a title from a name, a flag and a suffix passed as the parameter.
 */
using System.Windows;
using System.Windows.Data;

namespace RalnoBex.ValueConverters
{
    internal class TitleGenerator : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns null unless there are exactly two values, a string and a bool, and the
            // parameter is a string.
            if (values.Length != 2 || values[0] is not string s || values[1] is not bool b || parameter is not string p)
                return null;
            // An empty name gives the suffix alone. Name "Song", flag true and suffix "App" give
            // "⚡Song § App", and with the flag false the result is "Song § App".
            return string.IsNullOrEmpty(s) ? p : (b ? "⚡" : string.Empty) + s + " § " + p;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
