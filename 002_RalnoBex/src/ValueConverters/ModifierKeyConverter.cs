/*
 * Applies the generic enum-to-radio-button converter to ModifierKeys without adding any members.
 */
using System.Windows.Input;

namespace RalnoBex.ValueConverters
{
    class ModifierKeyConverter : EnumToRadioButtonConverter<ModifierKeys>
    {
    }
}
