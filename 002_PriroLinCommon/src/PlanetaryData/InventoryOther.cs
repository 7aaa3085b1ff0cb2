using System.Runtime.Serialization;

namespace PriroLin.Common.PlanetaryData;

/// <summary>
/// What a survey shows of another player's planet: troops and munitions.
/// </summary>
[DataContract]
public class InventoryOther : IInventoryOther
{
    [DataMember(Order = 0)]
    public string PlanetId { get; set; }

    [DataMember(Order = 1)]
    public string ColonyName { get; set; }

    [DataMember(Order = 2)]
    public long Troops { get; set; }

    [DataMember(Order = 3)]
    public double Torpedoes { get; set; }

    [DataMember(Order = 4)]
    public double Missiles { get; set; }

    [DataMember(Order = 5)]
    public double Probes { get; set; }
}
