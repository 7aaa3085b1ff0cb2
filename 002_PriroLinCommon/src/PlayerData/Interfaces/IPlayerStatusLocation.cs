/*
 * Minimal read-only ship snapshot: number, type, position, heading and speed, plus the InStar and
 * OnPlanet integers.
 */
namespace PriroLin.Common.PlayerData.Interfaces
{
    public interface IPlayerStatusLocation
    {
        int ShipNumber { get; }
        int ShipType { get; }
        float X { get; }
        float Y { get; }
        float Direction { get; }
        float Velocity { get; }
        int InStar { get; }
        int OnPlanet { get; }
    }
}
