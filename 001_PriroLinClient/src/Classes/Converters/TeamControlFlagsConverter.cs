using System.Globalization;
using System.Windows;
using System.Windows.Data;
using PriroLin.Common;
using PriroLin.Common.PlayerData;

namespace PriroLin.Client.Classes.Converters;

/// <summary>
/// Shows a team permission level by its display name ("Team Leader", ...) and reads the chosen
/// name back as the level. A name that matches no level gives DependencyProperty.UnsetValue.
/// </summary>
internal sealed class TeamControlFlagsConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value is TeamControlFlags flags ? flags.GetDisplayName() : value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        foreach (var flags in Enum.GetValues<TeamControlFlags>())
        {
            if (flags.GetDisplayName() == value as string)
            {
                return flags;
            }
        }

        return DependencyProperty.UnsetValue;
    }
}
