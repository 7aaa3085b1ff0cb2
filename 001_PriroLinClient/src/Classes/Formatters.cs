/*
 * WPF value converter for percentages: shown values pass through unchanged, and edited text is
 * parsed and divided by 100.
 */
using System;
using System.Globalization;
using System.Windows.Data;
namespace PriroLin.Client.Classes
{
    internal class Formatters
    {
        [ValueConversion(typeof(double), typeof(string))]
        public class PercentConverter : IValueConverter
        {
            public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value;
            }

            public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
            {
                double d;
                // Text that fails to parse, or null, leaves d at 0; "25" returns 0.25.
                double.TryParse (value as string, out d);
                return d/100.0;
            }
        }
    }
}
