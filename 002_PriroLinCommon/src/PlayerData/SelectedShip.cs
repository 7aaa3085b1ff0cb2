using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using PriroLin.Common.FlightService;
using PriroLin.Common.GalaxyData;

namespace PriroLin.Common.PlayerData;

/// <summary>
/// A ship, missile or probe picked as a target. Ids are only unique within a baseline class, so
/// the class is kept with the id.
/// </summary>
[DataContract]
public class SelectedShip
{
    /// <summary>
    /// Default constructor, needed for client-server communication
    /// </summary>
    public SelectedShip()
    {
    }

    /// <summary>
    /// The ship's configuration must be in shipConfigurations, or Single throws.
    /// </summary>
    public SelectedShip(IPlayerStatusOther ship, Collection<ShipConfiguration> shipConfigurations)
    {
        var shipConfiguration = shipConfigurations.Single(sc => sc.Id == ship.ShipConfigurationId);
        Id = ship.Id;
        ShipConfigurationId = ship.ShipConfigurationId;
        Class = shipConfiguration.Class;
        Handle = ship.Handle;
        LongName = shipConfiguration.LongName;
    }

    [DataMember(Order = 0)]
    public int Id { get; set; }

    [DataMember(Order = 1)]
    public int ShipConfigurationId { get; set; }

    [DataMember(Order = 2)]
    public ShipBaselineClass Class { get; set; }

    [DataMember(Order = 3)]
    public string Handle { get; set; }

    /// <summary>
    /// The long name of the ship's configuration.
    /// </summary>
    [DataMember(Order = 4)]
    public string LongName { get; set; }

    public bool IsMatch(IPlayerStatusOther ship, Collection<ShipConfiguration> shipConfigurations)
    {
        return IsMatch(ship.Id, ship.ShipConfigurationId, shipConfigurations);
    }

    public bool IsMatch(SelectedShip ship, Collection<ShipConfiguration> shipConfigurations)
    {
        return IsMatch(ship.Id, ship.ShipConfigurationId, shipConfigurations);
    }

    /// <summary>
    /// The target as commands name it: a probe's id prefixed with '+', a missile's with '-', a
    /// ship's id alone.
    /// </summary>
    public string ToStringShort()
    {
        return Class switch
        {
            ShipBaselineClass.Probe => $"+{Id}",
            ShipBaselineClass.Missile => $"-{Id}",
            _ => $"{Id}",
        };
    }

    public string ToStringLong()
    {
        return $"{Id} - {Handle} - {LongName}";
    }

    /// <summary>
    /// Same id and same baseline class; a ship whose configuration is unknown matches nothing.
    /// </summary>
    private bool IsMatch(int id, int shipConfigurationId, Collection<ShipConfiguration> shipConfigurations)
    {
        return id == Id && shipConfigurations.Any(sc => sc.Id == shipConfigurationId && sc.Class == Class);
    }
}
