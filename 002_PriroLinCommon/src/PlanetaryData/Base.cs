using System.Runtime.Serialization;

namespace PriroLin.Common.PlanetaryData;

/// <summary>
/// One of the player's own planets as the base list shows it.
/// </summary>
[DataContract]
public class Base
{
    [DataMember(Order = 0)]
    public string PlanetId { get; set; }

    [DataMember(Order = 1)]
    public int StarId { get; set; }

    /// <summary>
    /// Settable, so the client can show a renamed colony before the next base list arrives.
    /// </summary>
    [DataMember(Order = 2)]
    public string ColonyName { get; set; }

    [DataMember(Order = 3)]
    public long Population { get; set; }

    /// <summary>
    /// Habitability and metal ratings as fractions, shown as percentages.
    /// </summary>
    [DataMember(Order = 4)]
    public float Hab { get; set; }

    [DataMember(Order = 5)]
    public float Met { get; set; }
}
