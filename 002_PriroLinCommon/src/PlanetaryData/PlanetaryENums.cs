/*
 * Byte-backed enums for planet kinds, the causes of riots and the result codes of a user-settings
 * update.
 */
namespace PriroLin.Common.PlanetaryData
{
    public enum PlanetType : byte
    {
        TempDry,
        Desert,
        TempWet,
        Arctic,
        Jungle,
        Water,
        RedGasGiant,
        BlueGasGiant,
        Barren,
        Hostile,
        Hostile2
    }

    public enum RiotType : byte
    {
        /// <summary>
        /// The combined cause is 3, which is the sum of the two single starvation values 1 and 2,
        /// but the enum is not marked Flags.
        /// </summary>
        CivilianStarvation = 1,
        TroopStarvation = 2,
        CivilianAndTroopStarvation = 3,
        Unemployment = 4,
        CivilUnrest = 5
    }

    public enum UpdateUserSettingResult : byte
    {
        /// <summary>
        /// Success starts at 1, so the default 0 has no name, and the following results count up
        /// from 2.
        /// </summary>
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
        GalaxyClosed,
        /// <summary>
        /// UnknownError is 255, the top of the byte range, so it stays clear of results added after
        /// GalaxyClosed.
        /// </summary>
        UnknownError = byte.MaxValue
    }
}
