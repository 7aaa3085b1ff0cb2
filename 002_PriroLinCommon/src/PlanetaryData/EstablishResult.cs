/*
 * Establish results as bytes. Unknown is zero and comes before Success.
 */
namespace PriroLin.Common.PlanetaryData;

public enum EstablishResult : byte
{
    Unknown = 0,
    Success = 1,
    Uninhabitable = 2,
    PlanetHasOwner = 3,
    NoAvailableSlot = 4,
    NotAllowedInImperialSystem = 5,
}
