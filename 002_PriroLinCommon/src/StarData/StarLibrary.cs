/*
 * Interfaces for stars: a located id, a star that adds intensity, and a system that pairs one Star
 * with its planet statistics.
 */
using System.Collections.ObjectModel;
using PriroLin.Common.PlanetaryData;

namespace PriroLin.Common.StarData
{
    public interface IStarLocation
    {
        int Id { get; set; }
        float X { get; set; }
        float Y { get; set; }
    }

    public interface IStar : IStarLocation
    {
        float Intensity { get; set; }
    }

    public interface ISystemLibrary
    {
        Star Star { get; set; }
        Collection<PlanetStat> Planets { get; set; }
    }
}
