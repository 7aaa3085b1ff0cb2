using System.Windows.Media;
using PriroLin.Common;

namespace PriroLin.Client.Classes.Converters;

/// <summary>
/// Turns the game's colours into WPF colours and brushes and back. Each call makes a new brush,
/// which is left unfrozen so its owner may still change it (for example its opacity).
/// </summary>
internal static class ColorExtensions
{
    public static Color ToMediaColor(this SEColor color)
    {
        return Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue);
    }

    public static SolidColorBrush ToBrushColor(this SEColor color)
    {
        return new SolidColorBrush(color.ToMediaColor());
    }

    public static SEColor ToSEColor(this SolidColorBrush brush)
    {
        return new SEColor(brush.Color.A, brush.Color.R, brush.Color.G, brush.Color.B);
    }
}
