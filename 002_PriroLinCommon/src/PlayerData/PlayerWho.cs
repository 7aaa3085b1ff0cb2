/*
 * Describes what the WHO command reports about a player. A partial interface holds id, handle and
 * title. A full interface adds team, win and loss record, and ship configuration. A DataContract
 * class implements the full interface on top of a PlayerWhoPartial base.
 */
using System.Runtime.Serialization;
using System.Collections.ObjectModel;

namespace PriroLin.Common.PlayerData
{
    public interface IPlayerWhoPartial
    {
        int Id { get; }
        string Handle { get; }
        string? Title { get; }
    }

    public interface IPlayerWho : IPlayerWhoPartial
    {
        int TeamId { get; }
        string TeamName { get; }
        string TeamHandle { get; }
        int Wins { get; }
        int Losses { get; }
        Collection<int> WinBoard { get; }
        int ShipConfigurationId { get; }
    }
}

namespace PriroLin.Common.PlayerData
{
    /// <summary>
    /// Everything the WHO command tells about a player.
    /// </summary>
    [DataContract]
    public class PlayerWho : PlayerWhoPartial, IPlayerWho
    {
        /// <summary>
        /// The member order here starts at 4. DataContract serialization writes the members of the
        /// base class before those of the derived class.
        /// </summary>
        [DataMember(Order = 4)]
        public int TeamId { get; set; }

        /// <summary>
        /// TeamName and TeamHandle have no initializer, so they stay null until they are set, even
        /// though their type is not nullable.
        /// </summary>
        [DataMember(Order = 5)]
        public string TeamName { get; set; }

        [DataMember(Order = 6)]
        public string TeamHandle { get; set; }

        [DataMember(Order = 7)]
        public int Wins { get; set; }

        [DataMember(Order = 8)]
        public int Losses { get; set; }

        /// <summary>
        /// WinBoard starts as an empty collection, so it is never null unless it is set to null.
        /// </summary>
        [DataMember(Order = 9)]
        public Collection<int> WinBoard { get; set; } = new Collection<int>();

        [DataMember(Order = 10)]
        public int ShipConfigurationId { get; set; }
    }
}
