using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using PriroLin.Common.StarData;

namespace PriroLin.Common.PlanetaryData;

/// <summary>
/// One of the player's planets with its star, figures, values and the owner's settings.
/// </summary>
[DataContract]
public class Planet : IPlanet
{
    [DataMember(Order = 0)]
    public string Id { get; set; }

    [DataMember(Order = 1)]
    public int StarId { get; set; }

    /// <summary>
    /// MaxLength(1) is enforced only when DataAnnotations validation runs; serialization alone
    /// accepts a longer string.
    /// </summary>
    [DataMember(Order = 2)]
    [MaxLength(1)]
    public string PlanetLetter { get; set; }

    [DataMember(Order = 3)]
    public int? OwnerUserId { get; set; }

    [DataMember(Order = 4)]
    public bool IsAbandoned { get; set; }

    [DataMember(Order = 5)]
    public bool IsEstablished { get; set; }

    [DataMember(Order = 6)]
    public bool IsImperialBase { get; set; }

    [DataMember(Order = 7)]
    public bool IsImperialOwned { get; set; }

    [DataMember(Order = 8)]
    public Star Star { get; set; }

    [DataMember(Order = 9)]
    public PlanetStat Stat { get; set; }

    [DataMember(Order = 10)]
    public PlanetValue Value { get; set; }

    [DataMember(Order = 11)]
    public PlanetUserSetting UserSetting { get; set; }
}
