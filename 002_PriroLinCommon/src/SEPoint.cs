using System;
using System.Runtime.Serialization;

namespace PriroLin.Common;

/// <summary>
/// A point in space.  
/// </summary>
[DataContract]
public record class SEPoint
{
    private const string OutOfBoundsMessage = "SEPoint is limited to float precision, and the supplied input is out of bounds.";

    /// <summary>
    /// Creates a point from single-precision coordinates.
    /// </summary>
    public SEPoint(float x, float y)
    {
        X = x;
        Y = y;
    }

    /// <summary>
    /// Creates a point from double-precision coordinates, which must fit in a float.
    /// </summary>
    public SEPoint(double x, double y)
    {
        // NaN fails both comparisons and is accepted, while infinities are rejected. Only
        // magnitude is checked, so in-range values still round on the cast below.
        if (x > float.MaxValue || x < -float.MaxValue)
        {
            throw new ArgumentOutOfRangeException(nameof(x), OutOfBoundsMessage);
        }

        if (y > float.MaxValue || y < -float.MaxValue)
        {
            throw new ArgumentOutOfRangeException(nameof(y), OutOfBoundsMessage);
        }

        X = (float)x;
        Y = (float)y;
    }

    /// <summary>
    /// The X coordinate
    /// </summary>
    [DataMember]
    public float X { get; init; }

    /// <summary>
    /// The Y coordinate
    /// </summary>
    [DataMember]
    public float Y { get; init; }

    public override string ToString()
    {
        // Doubled braces print literal braces, giving for example {X=1, Y=2}.
        return $"{{X={X}, Y={Y}}}";
    }
}
