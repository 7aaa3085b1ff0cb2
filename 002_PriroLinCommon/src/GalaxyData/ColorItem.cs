/*
 * Holds one or two integer object ids and a ColorType with red, green and blue bytes, serialized
 * as a data contract. Color rebuilds an opaque SEColor from the stored bytes. IsBaseMatch tells
 * whether two items describe the same id pair and type, whatever their Id or channel values.
 */
using System;
using System.Runtime.Serialization;

namespace PriroLin.Common.GalaxyData;

[DataContract]
public sealed class ColorItem
{
    [DataMember]
    public int Id { get; set; }

    [DataMember]
    public int ColorItemObjectId { get; set; }

    [DataMember]
    public int ColorItemObjectId2 { get; set; }

    [DataMember]
    public ColorType Type { get; set; }

    [DataMember]
    public byte Red { get; set; }

    [DataMember]
    public byte Green { get; set; }

    [DataMember]
    public byte Blue { get; set; }

    /// <summary>
    /// Excluded from serialization and rebuilt on each read with alpha fixed at 255, so any alpha
    /// on an SEColor passed to a constructor is lost.
    /// </summary>
    [IgnoreDataMember]
    public SEColor Color => new SEColor(255, Red, Green, Blue);

    public ColorItem()
    {
    }

    public ColorItem(int colorItemObjectId, ColorType type, byte red, byte green, byte blue)
    {
        ColorItemObjectId = colorItemObjectId;

        // Every one-id constructor sets the second id to 0, so such items base-match only items
        // whose second id is also 0.
        ColorItemObjectId2 = 0;

        Type = type;

        Red = red;

        Green = green;

        Blue = blue;
    }

    public ColorItem(int colorItemObjectId, int colorItemObjectId2, ColorType type, byte red, byte green, byte blue)
    {
        ColorItemObjectId = colorItemObjectId;

        ColorItemObjectId2 = colorItemObjectId2;

        Type = type;

        Red = red;

        Green = green;

        Blue = blue;
    }

    public ColorItem(int colorItemObjectId, ColorType type, SEColor color)
    {
        if (color == null)
        {
            throw new ArgumentNullException(nameof(color));
        }

        ColorItemObjectId = colorItemObjectId;

        ColorItemObjectId2 = 0;

        Type = type;

        Red = color.Red;

        Green = color.Green;

        Blue = color.Blue;
    }

    /// <summary>
    /// Ignores Id and the color bytes; a null argument throws NullReferenceException on the first
    /// member access.
    /// </summary>
    public bool IsBaseMatch(ColorItem colorItem)
    {
        return ColorItemObjectId == colorItem.ColorItemObjectId && ColorItemObjectId2 == colorItem.ColorItemObjectId2 && Type == colorItem.Type;
    }
}
