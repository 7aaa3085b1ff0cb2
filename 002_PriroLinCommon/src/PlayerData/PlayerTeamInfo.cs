using System.Runtime.Serialization;

namespace PriroLin.Common.PlayerData;

/// <summary>
/// One member of the player's team as the team management list shows it.
/// </summary>
[DataContract]
public class PlayerTeamInfo
{
    [DataMember(Order = 0)]
    public int Id { get; set; }

    [DataMember(Order = 1)]
    public string Handle { get; set; }

    /// <summary>
    /// The member's permissions within the team.
    /// </summary>
    [DataMember(Order = 2)]
    public TeamControlFlags Flags { get; set; }

    /// <summary>
    /// The member's name, shown and sorted in the team management list.
    /// </summary>
    [DataMember(Order = 3)]
    public string Name { get; set; }
}
