/*
 * Binds an enum property to a group of radio buttons. Each button passes its own enum value as the
 * parameter, is checked while the property equals that value, and writes the value back when
 * checked. The parameter must be a real T value, for example from x:Static, because a plain string
 * never matches.
 */
using System.Windows;
using System.Windows.Data;

namespace RalnoBex.ValueConverters
{
    internal class EnumToRadioButtonConverter<T> : IValueConverter where T : Enum
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (value is T t && parameter is T p) && t.Equals(p);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unchecking returns Binding.DoNothing, so the button losing its check does not
            // overwrite the value that the newly checked button wrote.
            return (value is true && parameter is T p) ? p : Binding.DoNothing;
        }
    }

    /// <summary>
    /// Each subclass fixes T to one enum, which gives XAML a non-generic type to declare as a
    /// resource.
    /// </summary>
    internal class AppearanceTypeConverter : EnumToRadioButtonConverter<AppearanceType> { }

    internal class DisplayCornerConverter : EnumToRadioButtonConverter<ToastNotifications.Position.Corner> { }

    internal class DisplayScreenConverter : EnumToRadioButtonConverter<NotifierScreenMode> { }

    internal class LuminanceModeConverter : EnumToRadioButtonConverter<LuminanceMode> { }

    internal class LyricModeConverter : EnumToRadioButtonConverter<LyricMode> { }

    internal class RandomModeConverter : EnumToRadioButtonConverter<RandomMode> { }

    internal class LoopModeConverter : EnumToRadioButtonConverter<LoopMode> { }
}
