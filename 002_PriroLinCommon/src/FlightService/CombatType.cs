/*
 * Combat event kinds, including non-weapon losses such as failed jumps.
 */
namespace PriroLin.Common.FlightService;

public enum CombatType: byte
{
    Missile,
    Laser,
    Torpedo,
    FailedJump,
    Overheated,
    RanOutOfFuel,
    SelfDestruction,
    TimedOutInCombat
}
