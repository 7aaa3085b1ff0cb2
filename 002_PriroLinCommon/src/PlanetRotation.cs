using PriroLin.Common.PlanetaryData;

namespace PriroLin.Common;

/// <summary>
/// Where a planet stands on its orbit at the current server time.
/// </summary>
public static class PlanetRotation
{
    /// <summary>
    /// The planet starts the flight at its StartLocation heading (in gradians) and moves one full
    /// turn (400 gradians) every YearLength days of server time since flightStart, at Orbit
    /// distance from the star at the centre of starspace. serverTimeOffset is subtracted from the
    /// local time to get the server time.
    /// </summary>
    public static SEPoint GetPlanetPosition(DateTimeOffset flightStart, TimeSpan serverTimeOffset, PlanetStat planet,
        float starspaceCenter)
    {
        var elapsedDays = (DateTimeOffset.UtcNow - serverTimeOffset - flightStart).TotalDays;
        var gradian = (float)((planet.StartLocation + elapsedDays / planet.YearLength * 400) % 400);
        var offset = gradian.GradianToPoint(planet.Orbit);
        return new SEPoint(starspaceCenter + offset.X, starspaceCenter + offset.Y);
    }
}
