/*
 * Extends a star location with an intensity and its list of planet stats.
 */
using System.Collections.Generic;
using PriroLin.Common.PlanetaryData;

namespace PriroLin.Common.StarData.Interfaces
{
    public interface ISystemLibrary : IStarLoc
    {
        float Intensity { get; set; }
        List<PlanetStat> Planets { get; set; }
    }
}
