/*
 * Take-flight results as bytes. Success is 3, not 1 as in LogInResult.
 */
namespace PriroLin.Common.FlightService;

public enum TakeFlightResult : byte
{
	GeneralFailure = 0,
	GalaxyNotOpenForFlight = 1,
	FurtherInformationNeeded = 2,
	Success = 3,
	AlreadyInFlight = 4,
}
