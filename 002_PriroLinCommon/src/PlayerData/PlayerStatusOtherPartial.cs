using System.Runtime.Serialization;

namespace PriroLin.Common.PlayerData;

/// <summary>
/// A ship in sight whose location changed while the rest of its status did not
/// (PlayerStatusUpdateType.Partial); the client keeps the other fields of the full status it has
/// under the same UniqueId.
/// </summary>
[DataContract]
public class PlayerStatusOtherPartial : PlayerStatusLocation
{
}
