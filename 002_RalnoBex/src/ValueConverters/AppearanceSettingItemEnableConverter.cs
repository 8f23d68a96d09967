/*
 * Decides whether an appearance setting item is enabled. It uses the current AppearanceType and
 * the item name passed as the parameter. The reverse direction is not supported.
 */
using System.Windows.Data;

namespace RalnoBex.ValueConverters
{
    internal class AppearanceSettingItemEnableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is not AppearanceType t || parameter is not string s)
                return false;

            // Theme enables only the theme item, and any other type enables the colour and
            // luminance items. Monochrome also disables SecondaryColor. An unknown name, a wrong
            // value type or a non-string parameter gives false.
            return s switch
            {
                nameof(AppearanceType.Theme)          => t == AppearanceType.Theme,
                "PrimaryColor"                        => t != AppearanceType.Theme,
                "SecondaryColor"                      => t != AppearanceType.Theme && t != AppearanceType.Monochrome,
                "LuminanceMode"                       => t != AppearanceType.Theme,
                _ => false
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
