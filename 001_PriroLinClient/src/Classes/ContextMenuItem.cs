/*
 * A menu entry that stands for one map object: a star, a planet or a ship. The constructor stores
 * the object, takes the header from ToString and applies the shared MenuItem style. A click is
 * passed to the same click handler that the object's own view uses. That handler is reached
 * through the client, which is looked up from this item on each access.
 */
using PriroLin.Common.Resources.Text;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using PriroLin.Common.Client;
using PriroLin.Client.Controls.Flight;

namespace PriroLin.Client.Classes;

internal class ContextMenuItem : MenuItem
{
    /// <summary>
    /// Only HyperspaceStar, StarspaceStar, Planet and Ship are recognised; anything else gets the
    /// unknown-object header, and clicking it does nothing.
    /// </summary>
    private readonly object _item;

    internal ContextMenuItem(object contextMenuItem)
    {
        _item = contextMenuItem;

        Click += ContextMenuItemClick;
        // ToString is sealed, so this call in the constructor cannot reach an override in a
        // subclass.
        Header = ToString();
        Style = (Style)FindResource(typeof(MenuItem));
    }

    private IPriroLinClient Client => FrameworkElementExtensions.GetParentClient(this);

    public sealed override string ToString()
    {
        // For a ship, Single throws unless exactly one galaxy configuration has the ship's
        // configuration id; with short name "PRO", id 12 and handle 3 the header reads the ship
        // text followed by "+12 (+3)".
        return _item switch
        {
            HyperspaceStar hs => $"{Strings.Star} {hs.Info.Id}",
            StarspaceStar ss => $"{Strings.Star} {ss.Info.Star.Id}",
            Planet planet => Strings.Planet + " " + planet.Info.PlanetId,
            Ship ship => Client.ClientData.GalaxyData.GalaxyShips.Single(scc => scc.Id == ship.Info.ShipConfigurationId).ShortName switch  // in the switch for future expandability
            {
                "PRO" => $"{Strings.Ship} +{ship.Info.Id} (+{ship.Info.Handle})",
                "MIS" => $"{Strings.Ship} -{ship.Info.Id} (-{ship.Info.Handle})",
                _ => $"{Strings.Ship} {ship.Info.Id} ({ship.Info.Handle})"
            },
            _ => Strings.UnknownObject
        };
    }

    private void ContextMenuItemClick(object sender, RoutedEventArgs e)
    {
        switch (_item)
        {
            // The handlers get the object as sender and null event arguments, because no real
            // mouse event exists here.
            case Planet _:
                ((FlightView)Client.UI.FlightCollection.FlightView).PlanetClick(_item, null);
                break;
            case Ship ship:
                ship.ShipMouseLeftButtonDown(ship, null);
                break;
            // This guarded case must stay above the general StarspaceStar case, or stars on the
            // province canvas would be sent to the flight view.
            case StarspaceStar star when star.Parent is Canvas && ((Canvas)star.Parent).Name == "ProvCanvas":
                Client.ClientData.GalaxyData.UI.ProvinceMap.StarClick(star, null);
                break;
            case StarspaceStar _:
            case HyperspaceStar _:
                ((FlightView)Client.UI.FlightCollection.FlightView).StarClick(_item, null);
                break;
        }
    }
}
