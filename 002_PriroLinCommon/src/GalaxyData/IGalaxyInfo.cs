/*
 * Read-only view of one galaxy's configuration. It holds identity and text, the soft and flight
 * windows as two DateTimeOffset pairs, map size, limits on teams, planets and accounts, rule
 * switches, and combat, timing and economy factors. It declares only getters, so holding an
 * IGalaxyInfo gives no way to change a galaxy. IGalaxySetting extends it with more values.
 */
namespace PriroLin.Common.GalaxyData;

public interface IGalaxyInfo
{
    int Id { get; }
    int NamedWarNumber { get; }
    string Name { get; }
    string Description { get; }
    string GreetingMessage { get; }
    /// <summary>
    /// The soft and flight windows are separate start and end pairs. As an interface, it leaves
    /// their order to the implementer.
    /// </summary>
    DateTimeOffset SoftStart { get; }
    DateTimeOffset SoftEnd { get; }
    DateTimeOffset FlightStart { get; }
    DateTimeOffset FlightEnd { get; }


    bool ByInviteOnly { get; }
    bool ManagedTeams { get; }

    bool IsTrainingGalaxy { get; }

    string ImpListString { get; }
    int NumberOfStars { get; }
    int MaxPlanetsPerSystem { get; }
    int GalaxyWidthHeight { get; }
    int ProvinceBase { get; }

    int WormholePairs { get; }


    int MaxTeamSize { get; }
    int MaxPlanetsPerPlayer { get; }
    int PlanetsToScore { get; }

    int MaxTraShipsForFactor { get; }
    float MaxTraEffectiveFactor { get; } //from 0 to 1.0, the most that TRA can reduce attrition

    int NumberOfRadioChannels { get; }
    int MaxRadioChannelNumber { get; }

    /// <summary>
    /// Each Allow flag is its own boolean. Nothing here ties, for example, AllowImpCombat or
    /// AllowTeamCombat to AllowCombat.
    /// </summary>
    bool AllowPlanetAttacks { get; }

    bool AllowCombat { get; }

    bool AllowImpAttacks { get; }
    bool AllowImpCombat { get; }
    bool AllowImpBases { get; }

    bool AllowTeamCombat { get; }

    bool AllowTeamCombatScoring { get; }

    bool AllowTeamBaseAttacks { get; }

    bool AllowFreeResources { get; }

    bool AllowTradeTroops { get; }

    bool AllowAllianceDrops { get; }

    bool AllPlanetsGrow { get; }

    int TroopsPerFighterATT { get; } //probably will be one, being kept variable for future adjustments
    int TroopsPerFighterOCC { get; } //probably will be one, being kept variable for future adjustments
    /// <summary>
    /// The troops-per-fighter values and TroopsPerGun are ints, while the kill and return values
    /// next to them are floats.
    /// </summary>
    int TroopsPerGun { get; }

    float GunsKilledPerFighter { get; }
    float GunToFighterRatioForReturns { get; }

    float TroopStrafeDefaultReturn { get; }
    float TroopStrafeMaxTraReturnChange { get; }
    float TroopStrafeTroopsKilledPerFighter { get; }
    float TroopStrafeRandomness { get; } //percentage random for the ST; gets explained again in the server version

    float ScoringGunKill { get; }
    float ScoringTroopAttackKill { get; }
    float ScoringTroopOccupyKill { get; }

    float RatioMultiplier { get; }

    float FlightUpdateRate { get; }
    float CommandProcessRate { get; }

    float LaserFalloffDistance { get; }
    float TorpedoFalloffDistance { get; }
    float LaserRechargeTime { get; }
    float DrydockRepairTime { get; }

    /// <summary>
    /// CombatTimer is an int, while the planetary attack and occupy times are floats.
    /// </summary>
    int CombatTimer { get; }
    float PlanetaryAttackTime { get; }
    float PlanetaryOccupyTime { get; }

    float StarEntranceDistance { get; }

    float StarExitUnsafeDistance { get; }
    float StarExitSafeDistance { get; }

    float StarspaceCenter { get; }
    float StarspaceSlingDistance { get; }

    //core theme variables
    string FullWarName { get; }
    string FullWarFileName { get; } //file system buffered file name


    float HoUsedPerCivilian { get; }
    float HoUsedPerTroop { get; }


    /// <summary>
    /// The SOLFactor suffixes Hy, Ag, Sv, Mi, Eng, Rd, Ar and Sy match the suffixes of the job cost
    /// names in IGalaxySetting.
    /// </summary>
    float SOLTroopToCivilianRate { get; }

    float SOLFactorHy { get; }
    float SOLFactorAg { get; }
    float SOLFactorSv { get; }
    float SOLFactorMi { get; }


    float SOLFactorEng { get; }
    float SOLFactorRd { get; }
    float SOLFactorAr { get; }
    float SOLFactorSy { get; }


    float SOLFactorHo { get; }


    float SOLFactorBu { get; }


    float SOLFactorUe { get; }

    /// <summary>
    /// The account count is a separate int and is not gated by AllowMultipleAccounts here.
    /// </summary>
    bool AllowMultipleAccounts { get; }
    int MaxTotalAccounts { get; }

    int MaxBufferCount { get; }
}
