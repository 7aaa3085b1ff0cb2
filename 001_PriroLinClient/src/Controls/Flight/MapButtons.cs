using PriroLin.Client.Classes;
using PriroLin.Common.Client;
using System.Windows;
using System.Windows.Controls;

namespace PriroLin.Client.Controls.Flight;

/// <summary>
/// The map buttons of the flight screen: galaxy map, province map and find star, the same windows
/// the G, P and F hotkeys open. Laid out in a row or, in the vertical layout, in a column.
/// </summary>
internal sealed class MapButtons : StackPanel
{
    public MapButtons(Orientation orientation)
    {
        SetOrientation(orientation);
        Children.Add(NewButton("GALAXY MAP", async (_, _) => await Client.ClientData.GalaxyData.UI.GalaxyMap.ShowGalaxyMap()));
        Children.Add(NewButton("PROVINCE MAP", async (_, _) => await Client.ClientData.GalaxyData.UI.ProvinceMap.ShowProvinceMap()));
        Children.Add(NewButton("FIND STAR", async (_, _) => await Client.ClientData.GalaxyData.UI.GalaxyMap.ShowFindStarDialog(0)));
    }

    private IPriroLinClient Client => this.GetParentClient();

    public void SetOrientation(Orientation orientation)
    {
        Orientation = orientation;
    }

    /// <summary>
    /// The buttons take no keyboard focus, so the hotkeys keep going to the flight screen.
    /// </summary>
    private static Button NewButton(string text, RoutedEventHandler click)
    {
        var button = new Button { Content = text, Focusable = false };
        button.Click += click;
        return button;
    }
}
