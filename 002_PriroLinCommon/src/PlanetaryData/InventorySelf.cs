using System.Runtime.Serialization;

namespace PriroLin.Common.PlanetaryData;

/// <summary>
/// The full stock of one of the player's own planets; Ship1 to Ship15 count the ships of
/// each class waiting there.
/// </summary>
[DataContract]
public class InventorySelf : InventoryOther, IInventorySelf
{
    [DataMember(Order = 6)]
    public double Guns { get; set; }

    [DataMember(Order = 7)]
    public double Fighters { get; set; }

    /// <summary>
    /// Ship counts are doubles here but ints in InventoryImp. Casting one to int truncates toward
    /// zero, so 2.9 becomes 2.
    /// </summary>
    [DataMember(Order = 8)]
    public double Ship1 { get; set; }

    [DataMember(Order = 9)]
    public double Ship2 { get; set; }

    [DataMember(Order = 10)]
    public double Ship3 { get; set; }

    [DataMember(Order = 11)]
    public double Ship4 { get; set; }

    [DataMember(Order = 12)]
    public double Ship5 { get; set; }

    [DataMember(Order = 13)]
    public double Ship6 { get; set; }

    [DataMember(Order = 14)]
    public double Ship7 { get; set; }

    [DataMember(Order = 15)]
    public double Ship8 { get; set; }

    [DataMember(Order = 16)]
    public double Ship9 { get; set; }

    [DataMember(Order = 17)]
    public double Ship10 { get; set; }

    [DataMember(Order = 18)]
    public double Ship11 { get; set; }

    [DataMember(Order = 19)]
    public double Ship12 { get; set; }

    [DataMember(Order = 20)]
    public double Ship13 { get; set; }

    [DataMember(Order = 21)]
    public double Ship14 { get; set; }

    [DataMember(Order = 22)]
    public double Ship15 { get; set; }
}
