/*
 * Defines the flags for team permissions, enums for the update kind, navigation and projectile
 * movement, and a layered set of read-only status interfaces. A shared location core underlies a
 * view of other players and the partial, diff and full views of the player's own ship. The partial
 * and diff interfaces each extend the location core, and the full self view joins them.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace PriroLin.Common.PlayerData
{
    /// <summary>
    /// The permission bits combine. For example, 0x01|0x02 = 0x03 grants sending invites and
    /// approving or declining them. No member here has the value 0x20.
    /// </summary>
    [Flags]
    public enum TeamControlFlags : byte
    {
        /// <summary>
        /// None has an empty Display name, so an empty permission set shows as a blank label.
        /// </summary>
        [Display(Name = "")] 
        None = 0x00,
        [Display(Name = "Team Ambassador Level 1")] 
        SendInvites = 0x01,
        [Display(Name = "Team Ambassador Level 2")] 
        ApproveOrDeclineRequestsAndInvites = 0x02,
        [Display(Name = "Team Ambassador Level 3")] 
        KickPlayers = 0x04,
        [Display(Name = "Team Ambassador Level 4")] 
        UpdateTeamInfo = 0x08,
        [Display(Name = "Team Cabinet Member")] 
        PromoteTeamMembersToCabinet = 0x10,
        [Display(Name = "Second In Command")] 
        DisbandTeam = 0x40,
        [Display(Name = "Team Leader")] 
        Leader = 0x80
    }

    public enum PlayerStatusUpdateType : byte
    {
        Full,
        Partial,
        None
    }

    public enum NavType : byte
    {
        None,
        Star,
        Planet,
        Impulse,
        Warp,
        Sundive
    }

    public enum ProjectileMovementType : byte
    {
        None,
        ProbeNavigation,
        ProbeRecall,
        Missile
    }

    /// <summary>
    /// Probe starts at 1 and Missile is 2, so the default 0 has no name. This differs from
    /// ProjectileMovementType, where 0 is None.
    /// </summary>
    public enum ProjectileType : byte
    {
        Probe = 1,
        Missile
    }

    public interface IPlayerStatusLocation
    {
        string? UniqueId { get; }
        int Id { get; }
        int ShipConfigurationId { get; }
        float X { get; }
        float Y { get; }
        float Direction { get; }
        float Velocity { get; }
        int InStar { get; }
        int OnPlanet { get; }
        /// <summary>
        /// The three location flags carry IgnoreDataMember. An attribute on an interface member is
        /// not inherited by the implementing property, so this marking alone does not control how
        /// an implementing class is serialized.
        /// </summary>
        [IgnoreDataMember]
        bool InHyperspace { get; }
        [IgnoreDataMember]
        bool InStarspace { get; }
        [IgnoreDataMember]
        bool InOrbit { get; }
    }

    public interface IPlayerStatusOther : IPlayerStatusLocation
    {
        string Handle { get; }
        int TeamId { get; }
        string TeamHandle { get; }
        TeamControlFlags TeamControlLevel { get; }
        float ShieldForeActive { get; }
        float ShieldAftActive { get; }
    }

    /// <summary>
    /// Adds only temperature and fuel to the location core.
    /// </summary>
    public interface IPlayerStatusSelfPartial : IPlayerStatusLocation
    {
        float Temperature { get; }
        float FuelLevel { get; }
    }

    /// <summary>
    /// The own-ship data that changes: radio, hull damage, shield levels, lasers, torpedo bays and
    /// stock counts.
    /// </summary>
    public interface IPlayerStatusSelfDiff : IPlayerStatusLocation
    {
        Collection<int> Radio { get; }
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
        public Collection<int> TorpedoBaysLoaded { get; }
        int StockTorpedo { get; }
        int StockMissile { get; }
        int StockProbe { get; }
        int StockTroops { get; }
        int StockFighter { get; }
        int StockGun { get; }
        int AutoDump { get; }
    }

    /// <summary>
    /// IPlayerStatusLocation already arrives through both parent interfaces, so listing it again
    /// changes nothing. The self view does not extend IPlayerStatusOther, so it declares its own
    /// handle and team members.
    /// </summary>
    public interface IPlayerStatusSelf: IPlayerStatusSelfPartial, IPlayerStatusLocation, IPlayerStatusSelfDiff
    {
        string Handle { get; }
        string Title { get; }
        int TeamId { get; }
        string TeamHandle { get; }
        TeamControlFlags TeamControlLevel { get; }
        bool ScoopActive { get; }
        bool ProbeRacksActive { get; }
        bool RadioActive { get; }
        /// <summary>
        /// The alternate address is used by the alternate-email bits of CommunicationPreferences.
        /// </summary>
        string AlternateCommunicationEmail { get; }
        CommunicationPreferences CommunicationPreferences { get; }
    }
}
