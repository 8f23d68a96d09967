/*
 * Converts between a number of seconds and a TimeSpan in both directions.
 */
using System.Windows;
using System.Windows.Data;

namespace RalnoBex.ValueConverters
{
    internal class TimeSpanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is not double d)
                return Binding.DoNothing;
            // For example, 90.5 becomes 00:01:30.5000000, and any other value type leaves the
            // target as it is.
            return TimeSpan.FromSeconds(d);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is not TimeSpan d)
                return Binding.DoNothing;
            // TotalSeconds keeps the fraction, so the 90.5-second example converts back to 90.5.
            return d.TotalSeconds;
        }
    }
}
