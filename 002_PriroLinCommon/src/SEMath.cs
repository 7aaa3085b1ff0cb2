using PriroLin.Common.GalaxyData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.StarData;

namespace PriroLin.Common;

/// <summary>
/// Angles are in gradians: 400 to a full turn, 0 pointing along +Y and growing clockwise, so 100
/// points along +X.
/// </summary>
public static class SEMath
{
    private const float GradiansPerTurn = 400f;

    /// <summary>
    /// Floats that differ by less than this count as equal, so sums of shares that should make
    /// 1.0 still compare equal after rounding errors.
    /// </summary>
    private const float Tolerance = 0.0001f;

    public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);

    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);

    public static double Clamp(double value, double min, double max) => Math.Clamp(value, min, max);

    public static bool Equals(float a, float b) => Math.Abs(a - b) < Tolerance;

    /// <summary>
    /// True for NaN and for either infinity, which cannot be drawn or sent as a position.
    /// </summary>
    public static bool IsInvalidNumber(double value) => double.IsNaN(value) || double.IsInfinity(value);

    public static float CalcDistance(float x1, float y1, float x2, float y2)
    {
        var dx = x2 - x1;
        var dy = y2 - y1;
        return (float)Math.Sqrt(dx * dx + dy * dy);
    }

    public static float CalcDistance(IPlayerStatusLocation a, IPlayerStatusLocation b) => CalcDistance(a.X, a.Y, b.X, b.Y);

    public static float CalcDistance(IPlayerStatusLocation a, IStarLocation b) => CalcDistance(a.X, a.Y, b.X, b.Y);

    public static float CalcDistance(IPlayerStatusLocation a, SEPoint b) => CalcDistance(a.X, a.Y, b.X, b.Y);

    public static float CalcDistance(IStarLocation a, IStarLocation b) => CalcDistance(a.X, a.Y, b.X, b.Y);

    public static float CalcDistance(SEPoint a, SEPoint b) => CalcDistance(a.X, a.Y, b.X, b.Y);

    /// <summary>
    /// The heading of the offset (dx, dy), from 0 up to but not including 400.
    /// </summary>
    public static float PointToGradian(double dx, double dy)
    {
        var gradian = (float)(Math.Atan2(dx, dy) / (2 * Math.PI) * GradiansPerTurn);
        return gradian < 0 ? gradian + GradiansPerTurn : gradian;
    }

    /// <summary>
    /// The point at the given distance from the origin along the given heading.
    /// </summary>
    public static SEPoint GradianToPoint(this float gradian, float radius)
    {
        var radians = gradian / GradiansPerTurn * 2 * Math.PI;
        return new SEPoint(radius * Math.Sin(radians), radius * Math.Cos(radians));
    }

    /// <summary>
    /// Provinces split the galaxy into ProvinceBase by ProvinceBase squares, numbered from 1 in
    /// the bottom left corner, along each row and then upwards, as the province map does.
    /// </summary>
    public static int CalculateProvinceNumber(IStarLocation star, IGalaxyInfo galaxyInfo)
    {
        var column = Math.Min((int)(star.X * galaxyInfo.ProvinceBase / galaxyInfo.GalaxyWidthHeight), galaxyInfo.ProvinceBase - 1);
        var row = Math.Min((int)(star.Y * galaxyInfo.ProvinceBase / galaxyInfo.GalaxyWidthHeight), galaxyInfo.ProvinceBase - 1);
        return row * galaxyInfo.ProvinceBase + column + 1;
    }
}
