using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PriroLin.Common.PlayerData;

/// <summary>
/// Full status of the player's own ship. It also meets IPlayerStatusOther, so the own ship can be
/// drawn and handled like any other.
/// </summary>
[DataContract]
public class PlayerStatusSelf : PlayerStatusSelfPartial, IPlayerStatusSelf, IPlayerStatusOther
{
    /// <summary>
    /// The radio channel tuned on each radio; the client indexes it by radio number.
    /// </summary>
    [DataMember(Order = 11)]
    public Collection<int> Radio { get; set; } = new Collection<int>();

    [DataMember(Order = 12)]
    public float HullDamage { get; set; }

    [DataMember(Order = 13)]
    public float MaxSafeWarp { get; set; }

    /// <summary>
    /// Each shield keeps three levels: active, available and desired. Only the active values match
    /// PlayerStatusOther.
    /// </summary>
    [DataMember(Order = 14)]
    public float ShieldForeActive { get; set; }

    [DataMember(Order = 15)]
    public float ShieldForeAvailable { get; set; }

    [DataMember(Order = 16)]
    public float ShieldForeDesired { get; set; }

    [DataMember(Order = 17)]
    public float ShieldAftActive { get; set; }

    [DataMember(Order = 18)]
    public float ShieldAftAvailable { get; set; }

    [DataMember(Order = 19)]
    public float ShieldAftDesired { get; set; }

    [DataMember(Order = 20)]
    public int LaserFore { get; set; }

    [DataMember(Order = 21)]
    public int LaserAft { get; set; }

    /// <summary>
    /// Starts empty so a newly built status can be enumerated without a null check.
    /// </summary>
    [DataMember(Order = 22)]
    public Collection<int> TorpedoBaysLoaded { get; set; } = new Collection<int>();

    [DataMember(Order = 23)]
    public int StockTorpedo { get; set; }

    [DataMember(Order = 24)]
    public int StockMissile { get; set; }

    [DataMember(Order = 25)]
    public int StockProbe { get; set; }

    [DataMember(Order = 26)]
    public int StockTroops { get; set; }

    [DataMember(Order = 27)]
    public int StockFighter { get; set; }

    [DataMember(Order = 28)]
    public int StockGun { get; set; }

    [DataMember(Order = 29)]
    public int AutoDump { get; set; }

    /// <summary>
    /// Handle, TeamId, TeamHandle, TeamControlLevel and the active shields have the same names and
    /// types as in PlayerStatusOther. A rename here that is not repeated there makes the own ship
    /// differ from the view of any other ship.
    /// </summary>
    [DataMember(Order = 30)]
    public string Handle { get; set; }

    [DataMember(Order = 31)]
    public string Title { get; set; }

    [DataMember(Order = 32)]
    public int TeamId { get; set; }

    [DataMember(Order = 33)]
    public string TeamHandle { get; set; }

    [DataMember(Order = 34)]
    public TeamControlFlags TeamControlLevel { get; set; }

    [DataMember(Order = 35)]
    public bool ScoopActive { get; set; }

    [DataMember(Order = 36)]
    public bool ProbeRacksActive { get; set; }

    [DataMember(Order = 37)]
    public bool RadioActive { get; set; }

    [DataMember(Order = 38)]
    public string AlternateCommunicationEmail { get; set; }

    [DataMember(Order = 39)]
    public CommunicationPreferences CommunicationPreferences { get; set; }
}
