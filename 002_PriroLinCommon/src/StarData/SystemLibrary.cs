using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using PriroLin.Common.PlanetaryData;

namespace PriroLin.Common.StarData;

/// <summary>
/// What is known of one star system: the star and its planets. Keyed by the star's Id, so there
/// is at most one per star.
/// </summary>
[DataContract]
public sealed class SystemLibrary : ISystemLibrary
{
    [DataMember(Order = 0)]
    [Key]
    [ForeignKey(nameof(Star))]
    public int StarId { get; set; }

    [DataMember(Order = 1)]
    public Star Star { get; set; }

    [DataMember(Order = 2)]
    public Collection<PlanetStat> Planets { get; set; } = new Collection<PlanetStat>();
}
