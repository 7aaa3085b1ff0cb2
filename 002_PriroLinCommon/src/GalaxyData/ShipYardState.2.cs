/*
 * Byte-sized shipyard condition; the default value 0 is Untouched.
 */
namespace PriroLin.Common.GalaxyData
{
    public enum ShipYardState : byte
    {
        Untouched,
        Damaged,
        Destroyed
    }


}
