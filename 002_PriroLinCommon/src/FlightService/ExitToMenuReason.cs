/*
 * Reasons a player leaves flight for the menu.
 */
namespace PriroLin.Common.FlightService;

public enum ExitToMenuReason: byte
{
    ClientEnded,
    ShipDestroyed,
    ShipOverheated,
    ShipRanOutOfEnergy,
    WarFlightEnded
}
