global using System.ComponentModel;
global using System.Reflection;
global using System.Runtime.Serialization;
global using System.ComponentModel.DataAnnotations;
using PriroLin.Common.Resources.Text;

namespace PriroLin.Common.GalaxyData;

/// <summary>代表一个以前进行的游戏战的信息。</summary>
[DataContract]
public class ArchivedGalaxy
{
    /// <summary>获取或设置游戏战的 ID。</summary>
    [DataMember(Order = 0)]
    public int Id { get; set; }

    /// <summary>获取或设置游戏战的名称。</summary>
    [DataMember(Order = 1)]
    public string Name { get; set; } = string.Empty;

    /// <summary>获取或设置游戏战的战争编号。</summary>
    [DataMember(Order = 2)]
    public int NamedWarNumber { get; set; }

    /// <summary>获取或设置游戏战的舰队开始时间。</summary>
    [DataMember(Order = 3)]
    public DateTimeOffset FlightStart { get; set; }

    /// <summary>获取或设置游戏战的舰队结束时间。</summary>
    [DataMember(Order = 4)]
    public DateTimeOffset FlightEnd { get; set; }

    /// <summary>获取游戏战的非空格 URL 友好名称。</summary>
    [IgnoreDataMember]
    public string UrlName => Name.Replace(' ', '-');

    /// <summary>获取游戏战的完整显示名称。</summary>
    [IgnoreDataMember]
    [Display(ResourceType = typeof(Strings), Name = nameof(Strings.Galaxy))]
    public string FullWarName => $"{Name} {Strings.War} {NamedWarNumber}";

    /// <summary>获取游戏战的完整文件名。</summary>
    [IgnoreDataMember]
    public string FullWarFileName => FullWarName.Replace(' ', '_');

    /// <inheritdoc/>
    public override string ToString() => $"{FullWarName} ({Dates.ToLocalShortDateString(FlightStart)} - {Dates.ToLocalShortDateString(FlightEnd)})";
}
