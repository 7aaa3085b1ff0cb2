using System.Globalization;
using System.Windows.Data;

namespace PriroLin.Client.Classes.Converters;

/// <summary>
/// Lets a number shown with group separators (the binding's StringFormat, such as 1,234,567.89)
/// be typed back with them. The value goes out unchanged, so the StringFormat alone shapes it.
/// </summary>
internal sealed class FormattedLongConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value;
    }

    /// <summary>
    /// Text that does not parse is handed back unchanged, so the binding reports it as invalid.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is string text && decimal.TryParse(text, NumberStyles.Number, culture, out var number))
        {
            return System.Convert.ChangeType(number, Nullable.GetUnderlyingType(targetType) ?? targetType, culture);
        }

        return value;
    }
}
