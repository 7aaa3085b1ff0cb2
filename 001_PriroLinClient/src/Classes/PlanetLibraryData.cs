/*
 * Builds one planet row for a library view by pairing a planet's fixed stats with the newest
 * survey record for that planet. When no survey record exists, it builds a fresh one from the
 * selected galaxy and the planet's habitability rating. The static constructor loads the shared
 * icon collection once, and each row then picks its brush by matching the planet type's name to an
 * icon property. Owner, team, distance and bearing are recomputed on every read from the client's
 * galaxy data, so they follow the player's current position and the score cache. An extension
 * reads any row property by name and converts it to the requested type.
 */
using System.Windows.Media;
using PriroLin.Common;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.StarData;

namespace PriroLin.Client.Classes;

internal sealed class PlanetLibraryData
{
    internal static readonly ResourcesPlanets.PlanetIconCollection Icons;
    static PlanetLibraryData()
    {
        Icons = new ResourcesPlanets.PlanetIconCollection();
        // Every property of the icon collection is read by reflection and cast to a brush, and
        // null brushes are skipped. Uniform stretch scales each icon to fit while keeping its
        // aspect ratio.
        foreach (var u in from pi in Icons.GetType().GetProperties()
                          select (ImageBrush)pi.GetValue(Icons, null) into u
                          where u is not null
                          select u)
        {
            u.Stretch = Stretch.Uniform;
        }
    }

    public PlanetLibraryData(PriroLinClient client, PlanetStat planetStat, int starPlanetCount, int province, ColorItem colorItem, int starHabitablePlanetCount)
    {
        Client = client;
        PlanetStat = planetStat;
        // When several surveys share this planet id, the one with the latest LastUpdate wins.
        SurveyLibrary? sl = (from sll in Client.ClientData.GalaxyData.SurveyLibraryList.SurveyLibraries
                             where sll.PlanetId == planetStat.PlanetId
                             orderby sll.LastUpdate descending
                             select sll).FirstOrDefault();
        // With no survey on record, owner, population and last update come from this new record
        // instead of from server data.
        SurveyInfo = sl ?? new SurveyLibrary(Client.ClientData.GalaxyData.SelectedGalaxy, planetStat.HabitabilityRating);
        Color = colorItem?.Color;
        Province = province;
        StarPlanetCount = starPlanetCount;
        StarHabitablePlanetCount = starHabitablePlanetCount;
        SetImage();
    }

    public PlanetStat PlanetStat { get; set; }
    public SurveyLibrary SurveyInfo { get; set; }
    public SEColor? Color { get; set; }
    public int Province { get; set; }
    public int StarPlanetCount { get; set; }
    public int StarHabitablePlanetCount { get; set; }

    public string PlanetId => PlanetStat.PlanetId;
    public PlanetType Type => PlanetStat.Type;
    /// <summary>
    /// Ratings are held as fractions and shown as percentages, so a stored 0.42 reads as 42.
    /// </summary>
    public float HabitabilityRating => PlanetStat.HabitabilityRating * 100f;
    public float MetalRating => PlanetStat.MetalRating * 100f;
    public int StarId => PlanetStat.StarId;
    public int OwnerId => SurveyInfo.OwnerId;
    public long Population => SurveyInfo.Population;
    public DateTimeOffset LastUpdate => SurveyInfo.LastUpdate;
    public float Orbit => PlanetStat.Orbit;
    public string PlanetLetter => PlanetStat.PlanetLetter;
    public ImageBrush Icon { get; set; } = null!;
    public string ColorName => Color?.Name ?? string.Empty;

    /// <summary>
    /// An owner id of zero or below, or an owner missing from the score cache, yields an empty
    /// handle, team 0 and an empty team handle.
    /// </summary>
    public string OwnerHandle => OwnerId > 0 && Client.ClientData.GalaxyData.ScoreLinesCache.TryGetValue(OwnerId, out ScoreLine s) ? s.Handle : string.Empty;
    public int TeamId => OwnerId > 0 && Client.ClientData.GalaxyData.ScoreLinesCache.TryGetValue(OwnerId, out ScoreLine s) ? s.TeamId : 0;
    public string TeamHandle => OwnerId > 0 && Client.ClientData.GalaxyData.ScoreLinesCache.TryGetValue(OwnerId, out ScoreLine s) ? s.TeamHandle : string.Empty;

    public float Distance
    {
        get
        {
            // In star space the distance runs from the player's current star to this planet's
            // star. In hyperspace it runs from the player's own position. In any other state it is
            // 0.
            return Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace
                ? SEMath.CalcDistance(Client.ClientData.GalaxyData.GalaxyStars.Stars[Client.ClientData.GalaxyData.PlayerStatusSelf.InStar], Client.ClientData.GalaxyData.GalaxyStars.Stars[StarId])
                : Client.ClientData.GalaxyData.PlayerStatusSelf.InHyperspace
                    ? SEMath.CalcDistance(Client.ClientData.GalaxyData.PlayerStatusSelf, Client.ClientData.GalaxyData.GalaxyStars.Stars[StarId])
                    : 0;
        }
    }

    public float? DistanceDirection
    {
        get
        {
            Star star = Client.ClientData.GalaxyData.GalaxyStars.Stars[StarId];
            // The bearing from PointToGradian is divided by 400 and multiplied by 360 to turn
            // gradians into degrees, so 100 gradians becomes 90 degrees. It is null when the
            // player is in neither star space nor hyperspace.
            return Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace
                ? SEMath.PointToGradian(star.X - Client.ClientData.GalaxyData.GalaxyStars.Stars[Client.ClientData.GalaxyData.PlayerStatusSelf.InStar].X, star.Y - Client.ClientData.GalaxyData.GalaxyStars.Stars[Client.ClientData.GalaxyData.PlayerStatusSelf.InStar].Y) / 400f * 360f
                : Client.ClientData.GalaxyData.PlayerStatusSelf.InHyperspace ? SEMath.PointToGradian(star.X - Client.ClientData.GalaxyData.PlayerStatusSelf.X, star.Y - Client.ClientData.GalaxyData.PlayerStatusSelf.Y) / 400f * 360f : null;
        }
    }

    private PriroLinClient Client { get; }
    private void SetImage()
    {
        // The icon property is looked up by the exact name of the planet type's enum value. If no
        // property matches, Icon keeps its null-forgiven default.
        var property = Icons.GetType().GetProperty(PlanetStat.Type.ToString());
        if (property is not null)
        {
            Icon = property.GetValue(Icons, null) as ImageBrush;
        }
    }
}

/// <summary>
/// Reads a planet library row's property by name, as the library's filters and column sorts name
/// them. A value of another type is converted, so a planet type reads as its number and a
/// one-letter string as a char.
/// </summary>
internal static class PropertyValueExtensions
{
    internal static T GetValue<T>(this object item, string propertyName)
    {
        var value = item.GetType().GetProperty(propertyName)?.GetValue(item);
        return value is T typed ? typed : (T)Convert.ChangeType(value, typeof(T));
    }
}
