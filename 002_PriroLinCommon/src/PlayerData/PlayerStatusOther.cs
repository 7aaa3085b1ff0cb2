using System.Runtime.Serialization;

namespace PriroLin.Common.PlayerData;

/// <summary>
/// Full status of another ship in sight.
/// </summary>
[DataContract]
public class PlayerStatusOther : PlayerStatusLocation, IPlayerStatusOther
{
    [DataMember(Order = 9)]
    public string Handle { get; set; }

    [DataMember(Order = 10)]
    public int TeamId { get; set; }

    [DataMember(Order = 11)]
    public string TeamHandle { get; set; }

    [DataMember(Order = 12)]
    public TeamControlFlags TeamControlLevel { get; set; }

    /// <summary>
    /// Another ship shows only its active fore and aft shields; available and desired levels exist
    /// only in PlayerStatusSelf.
    /// </summary>
    [DataMember(Order = 13)]
    public float ShieldForeActive { get; set; }

    [DataMember(Order = 14)]
    public float ShieldAftActive { get; set; }
}
