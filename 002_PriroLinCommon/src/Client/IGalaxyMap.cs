/*
 * Shows the galaxy map and its star finder, highlights the planets of a ship or team, and
 * refreshes stars and the location circle.
 */
using System.Threading.Tasks;

namespace PriroLin.Common.Client;

public interface IGalaxyMap
{
    bool IsVisible { get; }
    bool Topmost { get; }

    void Dispose();
    Task DrawNeededStars();
    Task ShowFindStarDialog(int starId = 0);
    Task ShowGalaxyMap();
    Task ShowShipsPlanets(int shipId = -1);
    Task ShowTeamsPlanets(int teamId);
    Task UpdateLocationCircle();
}
