using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PriroLin.Common.PlayerData;

/// <summary>
/// The player's own account outside any galaxy: global handle, title, radio and communication
/// settings.
/// </summary>
[DataContract]
public class GlobalSelf
{
    [DataMember(Order = 0)]
    public int Id { get; set; }

    [DataMember(Order = 1)]
    public string GlobalHandle { get; set; }

    [DataMember(Order = 2)]
    public string GlobalTitle { get; set; }

    /// <summary>
    /// The channel tuned on each global radio; the client indexes it by radio number.
    /// </summary>
    [DataMember(Order = 3)]
    public Collection<int> GlobalRadioChannels { get; set; } = new Collection<int>();

    [DataMember(Order = 4)]
    public string AlternateCommunicationEmail { get; set; }

    [DataMember(Order = 5)]
    public CommunicationPreferences CommunicationPreferences { get; set; }
}
