using System.Runtime.Serialization;

namespace PriroLin.Common.PlayerData;

/// <summary>
/// A ship still in sight whose status did not change (PlayerStatusUpdateType.None); only its
/// UniqueId is sent, so the client keeps the status it has.
/// </summary>
[DataContract]
public class PlayerStatusOtherUnchanged
{
    [DataMember(Order = 0)]
    public string UniqueId { get; set; }
}
