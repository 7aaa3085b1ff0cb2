/*
 * Settable star id with its X and Y position.
 */
namespace PriroLin.Common.StarData.Interfaces
{
    public interface IStarLoc
    {
        int Star { get; set; }
        float X { get; set; }
        float Y { get; set; }
    }
}
