using System.Globalization;
using System.Windows;
using System.Windows.Data;
using PriroLin.Common;

namespace PriroLin.Client.Classes.Converters;

/// <summary>
/// Shows an enum value by its display description and reads it back from that text (or from the
/// member's own name). Text that names no member gives DependencyProperty.UnsetValue.
/// </summary>
internal sealed class EnumConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value is Enum enumValue ? enumValue.GetDisplayDescription() : value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var text = value as string;

        foreach (Enum member in Enum.GetValues(targetType))
        {
            if (member.GetDisplayDescription() == text || member.ToString() == text)
            {
                return member;
            }
        }

        return DependencyProperty.UnsetValue;
    }
}
