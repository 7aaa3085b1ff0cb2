/*
 * Start location results as bytes. Failure is zero, the default.
 */
namespace PriroLin.Common.FlightService;

public enum SelectStartLocationResult : byte
{
    Failure = 0,
    LackOwnership = 1,
    SuccessNeedShip = 2,
    Success = 3,
}
