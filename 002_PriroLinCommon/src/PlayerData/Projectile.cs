using System.Runtime.Serialization;

namespace PriroLin.Common.PlayerData;

/// <summary>
/// The player's probe in flight.
/// </summary>
[DataContract]
public class Projectile
{
    [DataMember(Order = 0)]
    public float X { get; set; }

    [DataMember(Order = 1)]
    public float Y { get; set; }

    [DataMember(Order = 2)]
    public float Velocity { get; set; }

    [DataMember(Order = 3)]
    public float Energy { get; set; }

    /// <summary>
    /// The star whose starspace the projectile is in, or 0 in hyperspace.
    /// </summary>
    [DataMember(Order = 4)]
    public int InStar { get; set; }

    /// <summary>
    /// The star it is sent to, or 0 for none.
    /// </summary>
    [DataMember(Order = 5)]
    public int Target { get; set; }

    [IgnoreDataMember]
    public bool InStarspace => InStar > 0;
}
