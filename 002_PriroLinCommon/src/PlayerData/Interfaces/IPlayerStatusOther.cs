/*
 * Extends the location snapshot with handle, team fields and the two active shield levels.
 */
namespace PriroLin.Common.PlayerData.Interfaces
{
    public interface IPlayerStatusOther : IPlayerStatusLocation
    {
        string Handle { get; }
        int TeamId { get; }
        string TeamHandle { get; }
        byte TeamControlLevel { get; }
        float ShieldForeActive { get; }
        float ShieldAftActive { get; }
    }

}
