using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace PriroLin.Common;

/// <summary>
/// A colour with alpha, red, green and blue channels. A class rather than a struct, so an
/// optional colour (SEColor?) is a plain reference that may be null.
/// </summary>
[DataContract]
public sealed record class SEColor
{
    /// <summary>
    /// The arguments are alpha, red, green, blue, in the order they are serialized. Json builds
    /// colours through this constructor too.
    /// </summary>
    [JsonConstructor]
    public SEColor(byte alpha, byte red, byte green, byte blue)
    {
        Alpha = alpha;
        Red = red;
        Green = green;
        Blue = blue;
    }

    /// <summary>
    /// A fully opaque colour.
    /// </summary>
    public SEColor(byte red, byte green, byte blue)
        : this(255, red, green, blue)
    {
    }

    [DataMember(Order = 0)]
    public byte Alpha { get; init; }

    [DataMember(Order = 1)]
    public byte Red { get; init; }

    [DataMember(Order = 2)]
    public byte Green { get; init; }

    [DataMember(Order = 3)]
    public byte Blue { get; init; }

    /// <summary>
    /// The channels as eight hex digits, alpha first (for example ffff0000 for opaque red), so
    /// colours with the same channels share a name.
    /// </summary>
    [IgnoreDataMember]
    public string Name => $"{Alpha:x2}{Red:x2}{Green:x2}{Blue:x2}";
}
