/*
 * Groups a planet's stats, values and user settings as three settable parts.
 */
namespace PriroLin.Common.PlanetaryData.Interfaces
{
    public interface IPlanet
    {
        PlanetStat Stats { get; set; }
        PlanetValues Values { get; set; }
        PlanetUserSettings UserSettings { get; set; }
    }
}
