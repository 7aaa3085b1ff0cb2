/*
 * Result codes stored as bytes. Both enums start at Success = 1, so the default 0 matches no
 * member. In the second enum the values count on to PlanetaryIdMismatch = 10, while UnknownError
 * is pinned to 255.
 */
namespace PriroLin.Common.PlanetaryData
{
    public enum EstablishResults : byte
    {
        Success = 1,
        Uninhabitable,
        PlanetHasOwner,
        NoAvailableSlot,
        NotAllowedInImperialSystem
    }

    public enum UpdateUserSettingsResults : byte
    {
        Success = 1,
        IncorrectTotalsLabor,
        IncorrectTotalsEng,
        IncorrectTotalsSy,
        IncorrectTotalsRd,
        BuildingInactiveShip,
        InvalidBu,
        OwnerDoesNotMatch,
        GalaxyDoesntExist,
        PlanetaryIdMismatch,
        UnknownError = byte.MaxValue
    }
}
