/*
 * Byte-sized projectile movement modes; the default value 0 is None.
 */
namespace PriroLin.Common.PlayerData
{
    public enum ProjectileMoveType : byte
    {
        None,
        ProNav,
        ProRecall,
        Missile
    }
}
