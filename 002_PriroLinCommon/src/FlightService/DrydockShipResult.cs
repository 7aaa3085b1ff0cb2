/*
 * Drydock request outcomes, with one Success value among the failure reasons.
 */
namespace PriroLin.Common.FlightService;

public enum DrydockShipResult: byte
{
    DrydockNotAvailable,
    OnlyWeaponsAtOpenBase,
    InsufficientStock,
    OnlyAvailableAtImp,
    Success,
    GeneralFailure
}
