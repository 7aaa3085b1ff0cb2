using System.Runtime.Serialization;

namespace PriroLin.Common.PlayerData;

/// <summary>
/// Where a ship is and where it is going; the base of every ship status sent to the client. The
/// Order values continue in the derived classes, so they must stay unique along each chain.
/// </summary>
[DataContract]
public class PlayerStatusLocation : IPlayerStatusLocation
{
    /// <summary>
    /// Tells ships apart across players, configurations and projectiles; the client keys the other
    /// ships by it.
    /// </summary>
    [DataMember(Order = 0)]
    public string UniqueId { get; set; }

    [DataMember(Order = 1)]
    public int Id { get; set; }

    [DataMember(Order = 2)]
    public int ShipConfigurationId { get; set; }

    [DataMember(Order = 3)]
    public float X { get; set; }

    [DataMember(Order = 4)]
    public float Y { get; set; }

    [DataMember(Order = 5)]
    public float Direction { get; set; }

    [DataMember(Order = 6)]
    public float Velocity { get; set; }

    /// <summary>
    /// The star whose starspace the ship is in, or 0 in hyperspace.
    /// </summary>
    [DataMember(Order = 7)]
    public int InStar { get; set; }

    /// <summary>
    /// The character code of the planet letter the ship orbits, or 0 when not in orbit.
    /// </summary>
    [DataMember(Order = 8)]
    public int OnPlanet { get; set; }

    [IgnoreDataMember]
    public bool InHyperspace => !InStarspace;

    [IgnoreDataMember]
    public bool InStarspace => InStar > 0;

    [IgnoreDataMember]
    public bool InOrbit => InStarspace && OnPlanet > 0;
}
