/*
 * Handle change outcomes; zero is GeneralFailure, not Success.
 */
namespace PriroLin.Common.FlightService;

public enum HandleChangeResult: byte
{
    GeneralFailure,
    IncorrectHandleLength,
    InvalidCharacters,
    HandleAlreadyInUse,
    PlayerCurrentlyActive,
    Success
}
