using System.Collections.ObjectModel;

namespace PriroLin.Common.PlayerData
{
    public interface IPlayerWhoPartial
    {
        int Id { get; }
        string Handle { get; }
        /// <summary>
        /// Nullable, so a player may have no title.
        /// </summary>
        string? Title { get; }
    }

    public interface IPlayerWho : IPlayerWhoPartial
    {
        int TeamId { get; }
        string TeamName { get; }
        string TeamHandle { get; }
        int Wins { get; }
        int Losses { get; }
        /// <summary>
        /// A read-only property, but the collection it returns can still be changed in place.
        /// </summary>
        Collection<int> WinBoard { get; }
        int ShipConfigurationId { get; }
    }
}
