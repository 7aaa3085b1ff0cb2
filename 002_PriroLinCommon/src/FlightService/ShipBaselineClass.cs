/*
 * Baseline classes as bytes: ship, missile or probe.
 */
namespace PriroLin.Common.FlightService;

public enum ShipBaselineClass : byte
{
    Ship = 0,
    Missile = 1,
    Probe = 2,
}
