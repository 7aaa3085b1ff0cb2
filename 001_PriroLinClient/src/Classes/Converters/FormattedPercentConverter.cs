using System.Globalization;
using System.Windows.Data;

namespace PriroLin.Client.Classes.Converters;

/// <summary>
/// Pairs with a percent StringFormat: the fraction goes out unchanged (0.255 shows as 25.5%), and
/// typed percent text, with or without the percent sign, comes back as the fraction.
/// </summary>
internal sealed class FormattedPercentConverter : IValueConverter
{
    private readonly Formatters.PercentConverter _percentConverter = new();

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return _percentConverter.Convert(value, targetType, parameter, culture);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var text = (value as string ?? string.Empty).Replace(culture.NumberFormat.PercentSymbol, string.Empty).Trim();

        var fraction = _percentConverter.ConvertBack(text, targetType, parameter, culture);

        return System.Convert.ChangeType(fraction, Nullable.GetUnderlyingType(targetType) ?? targetType, culture);
    }
}
