/*
 * Describes the player's own ship status at two sizes. IPlayerStatusSelfShort adds only
 * temperature and fuel to the shared location fields, while IPlayerStatusSelf adds identity, team,
 * radio, hull, shields, lasers, torpedo bays, stock counts and system toggles. IPlayerStatusSelf
 * repeats Handle, TeamId, TeamHandle, TeamControlLevel and ShieldForeActive from
 * IPlayerStatusOther without inheriting it, so the two stay separate types that share only
 * IPlayerStatusLocation.
 */
using System.Collections.Generic;

namespace PriroLin.Common.PlayerData.Interfaces
{
    public interface IPlayerStatusSelf : IPlayerStatusSelfShort
    {
        string Handle { get; }
        List<int> Radio { get; }
        int TeamId { get; }
        string TeamHandle { get; }
        byte TeamControlLevel { get; }
        float HullDamage { get; }
        float MaxSafeWarp { get; }
        float ShieldForeAvailable { get; }
        float ShieldForeActive { get; }
        float ShieldForeDesired { get; }
        float ShieldAftAvailable { get; }
        float ShieldAftActive { get; }
        float ShieldAftDesired { get; }
        int LaserFore { get; }
        int LaserAft { get; }
        List<int> TorpBaysLoaded { get; }
        int StockTorpedo { get; }
        int StockMissile { get; }
        int StockProbe { get; }
        int StockTroops { get; }
        int StockFighter { get; }
        int StockGun { get; }
        bool ScoopActive { get; }
        bool ProbeRacksActive { get; }
        bool RadioActive { get; }
    }

    /// <summary>
    /// Internal and standalone: lists ShipType plus the radio, hull, warp, shield, laser,
    /// torpedo-bay and stock members of IPlayerStatusSelf. It leaves out location, identity, team,
    /// temperature, fuel and the three toggles.
    /// </summary>
    internal interface IPlayerStatusSelfDiff
    {
        List<int> Radio { get; }
        int ShipType { get; }
        float HullDamage { get; }
        float MaxSafeWarp { get; }
        float ShieldForeActive { get; }
        float ShieldForeAvailable { get; }
        float ShieldForeDesired { get; }
        float ShieldAftActive { get; }
        float ShieldAftAvailable { get; }
        float ShieldAftDesired { get; }
        int LaserFore { get; }
        int LaserAft { get; }
        List<int> TorpBaysLoaded { get; }
        int StockTorpedo { get; }
        int StockMissile { get; }
        int StockProbe { get; }
        int StockTroops { get; }
        int StockFighter { get; }
        int StockGun { get; }

    }

    public interface IPlayerStatusSelfShort : IPlayerStatusLocation
    {
        float Temperature { get; }
        float FuelLevel { get; }
    }
}
