/*
 * Which end of a combat line shows damage, if either.
 */
namespace PriroLin.Common.FlightService;

public enum DamageLineLocation: byte
{
    None,
    Start,
    End
}
