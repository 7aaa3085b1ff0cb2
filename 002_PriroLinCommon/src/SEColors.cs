/*
 * Gathers named color values into one static class. Entries declared with => have no setter and
 * build a new SEColor on every read, while entries with { get; set; } hold one stored value that
 * any code may replace for all later readers. The first constructor argument is alpha, as the
 * Transparent entries with 0 and the opaque ones with 255 show, followed by red, green and blue.
 */
namespace PriroLin.Common;

public static class SEColors
{
    public static SEColor Black => new SEColor(255, 0, 0, 0);
    public static SEColor White => new SEColor(255, 255, 255, 255);
    public static SEColor AntiqueWhite => new SEColor(255, 250, 235, 215);
    public static SEColor Gray => new SEColor(255, 128, 128, 128);
    public static SEColor LightGray => new SEColor(255, 211, 211, 211);
    public static SEColor DarkGray => new SEColor(255, 64, 64, 64);
    public static SEColor Pink => new SEColor(255, 255, 192, 203);
    public static SEColor HotPink => new SEColor(255, 255, 105, 180);
    public static SEColor Red => new SEColor(255, 255, 0, 0);
    public static SEColor DarkRed => new SEColor(255, 139, 0, 0);
    /// <summary>
    /// Alpha 64 of 255 gives a quarter-opaque red that leaves whatever lies beneath visible.
    /// </summary>
    public static SEColor AlphaSelectionRed => new SEColor(64, 255, 0, 0);
    /// <summary>
    /// The initializer supplies only the starting value; CommandInputBackground below uses the same
    /// blue at alpha 170.
    /// </summary>
    public static SEColor UIBackground { get; set; } = new SEColor(255, 0, 0, 72);
    public static SEColor CommandInputBackground { get; set; } = new SEColor(170, 0, 0, 72);
    public static SEColor CommandBufferActive { get; set; } = new SEColor(255, 224, 0, 0);
    public static SEColor PlanetOrbitCircle { get; set; } = new SEColor(128, 128, 128, 128);
    public static SEColor Green => new SEColor(255, 0, 128, 0);
    public static SEColor DarkGreen => new SEColor(255, 0, 100, 0);
    public static SEColor LawnGreen => new SEColor(255, 124, 252, 0);
    public static SEColor YellowGreen => new SEColor(255, 154, 205, 50);
    public static SEColor Turquoise => new SEColor(255, 64, 224, 208);
    /// <summary>
    /// These three differ only in alpha and channels: 0 is fully transparent, while the
    /// WithHitDetection variant uses alpha 1, nearly invisible but not zero.
    /// </summary>
    public static SEColor TransparentWhite { get; set; } = new SEColor(0, 255, 255, 255);
    public static SEColor TransparentBlack { get; set; } = new SEColor(0, 0, 0, 0);
    public static SEColor TransparentBlackWithHitDetection { get; set; } = new SEColor(1, 0, 0, 0);
    public static SEColor Blue => new SEColor(255, 0, 0, 255);
    public static SEColor LightBlue => new SEColor(255, 173, 216, 230);
    public static SEColor Purple => new SEColor(255, 128, 0, 128);
    public static SEColor Yellow => new SEColor(255, 255, 255, 0);
    public static SEColor DarkYellow => new SEColor(255, 204, 204, 0);
    public static SEColor Orange => new SEColor(255, 255, 165, 0);
    public static SEColor Tan => new SEColor(255, 210, 180, 140);
    public static SEColor Brown => new SEColor(255, 165, 42, 42);
    public static SEColor BaseTagSelf { get; set; } = new SEColor(255, 64, 128, 255);
    public static SEColor BaseTagImp { get; set; } = new SEColor(255, 0, 0, 192);
    /// <summary>
    /// Range colors use alpha 32, about an eighth opaque, so the green, red and blue zones stay
    /// faint.
    /// </summary>
    public static SEColor SystemRangeColor { get; set; } = new SEColor(32, 0, 255, 0);
    public static SEColor TorpedoRangeColor { get; set; } = new SEColor(32, 255, 0, 0);
    public static SEColor ShieldRangeColor { get; set; } = new SEColor(32, 0, 0, 255);

    /// <summary>
    /// Each shield level has light, mid and dark shades of one hue, with the active channels at
    /// 192, 92 and 48.
    /// </summary>
    public static SEColor ShieldDisplayGreenLight { get; set; } = new SEColor(255, 0, 192, 0);
    public static SEColor ShieldDisplayGreenMid { get; set; } = new SEColor(255, 0, 92, 0);
    public static SEColor ShieldDisplayGreenDark { get; set; } = new SEColor(255, 0, 48, 0);
    public static SEColor ShieldDisplayYellowLight { get; set; } = new SEColor(255, 192, 192, 0);
    public static SEColor ShieldDisplayYellowMid { get; set; } = new SEColor(255, 92, 92, 0);
    public static SEColor ShieldDisplayYellowDark { get; set; } = new SEColor(255, 48, 48, 0);
    public static SEColor ShieldDisplayRedLight { get; set; } = new SEColor(255, 192, 0, 0);
    public static SEColor ShieldDisplayRedMid { get; set; } = new SEColor(255, 92, 0, 0);
    public static SEColor ShieldDisplayRedDark { get; set; } = new SEColor(255, 48, 0, 0);
    
    /// <summary>
    /// The laser yellow pair equals Yellow and DarkYellow, but as settable copies it can change
    /// without affecting those fixed entries.
    /// </summary>
    public static SEColor LaserDisplayGreenLight { get; set; } = new SEColor(255, 0, 128, 0);
    public static SEColor LaserDisplayGreenDark { get; set; } = new SEColor(255, 0, 92, 0);
    public static SEColor LaserDisplayYellowLight { get; set; } = new SEColor(255, 255, 255, 0);
    public static SEColor LaserDisplayYellowDark { get; set; } = new SEColor(255, 204, 204, 0);
    public static SEColor LaserDisplayRedLight { get; set; } = new SEColor(255, 128, 0, 0);
    public static SEColor LaserDisplayRedDark { get; set; } = new SEColor(255, 92, 0, 0);
    
    /// <summary>
    /// Hull colors repeat the fixed Green, Yellow, DarkYellow, Red and DarkRed values, with a
    /// single green shade rather than a pair.
    /// </summary>
    public static SEColor HullDisplayGreen { get; set; } = new SEColor(255, 0, 128, 0);
    public static SEColor HullDisplayYellowLight { get; set; } = new SEColor(255, 255, 255, 0);
    public static SEColor HullDisplayYellowDark { get; set; } = new SEColor(255, 204, 204, 0);
    public static SEColor HullDisplayRedLight { get; set; } = new SEColor(255, 255, 0, 0);
    public static SEColor HullDisplayRedDark { get; set; } = new SEColor(255, 139, 0, 0);
}
