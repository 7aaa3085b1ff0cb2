using System.Runtime.Serialization;

namespace PriroLin.Common.PlanetaryData;

/// <summary>
/// The ships of each class waiting at an imperial base.
/// </summary>
[DataContract]
public class InventoryImp : IInventoryImp
{
    [DataMember(Order = 0)]
    public string PlanetId { get; set; }

    [DataMember(Order = 1)]
    public string ColonyName { get; set; }

    /// <summary>
    /// The orders fix the member sequence: Ship1 to Ship15 take orders 2 to 16, one per ship class.
    /// The counts are ints here but doubles in InventorySelf.
    /// </summary>
    [DataMember(Order = 2)]
    public int Ship1 { get; set; }

    [DataMember(Order = 3)]
    public int Ship2 { get; set; }

    [DataMember(Order = 4)]
    public int Ship3 { get; set; }

    [DataMember(Order = 5)]
    public int Ship4 { get; set; }

    [DataMember(Order = 6)]
    public int Ship5 { get; set; }

    [DataMember(Order = 7)]
    public int Ship6 { get; set; }

    [DataMember(Order = 8)]
    public int Ship7 { get; set; }

    [DataMember(Order = 9)]
    public int Ship8 { get; set; }

    [DataMember(Order = 10)]
    public int Ship9 { get; set; }

    [DataMember(Order = 11)]
    public int Ship10 { get; set; }

    [DataMember(Order = 12)]
    public int Ship11 { get; set; }

    [DataMember(Order = 13)]
    public int Ship12 { get; set; }

    [DataMember(Order = 14)]
    public int Ship13 { get; set; }

    [DataMember(Order = 15)]
    public int Ship14 { get; set; }

    [DataMember(Order = 16)]
    public int Ship15 { get; set; }
}
