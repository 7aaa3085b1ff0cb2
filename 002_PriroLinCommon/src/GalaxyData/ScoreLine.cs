/*
 * ScoreLine holds one player's standing in a galaxy: identity, team, and combat, political and
 * planetary scores. It is a serializable data contract. The copy constructor clones any IScoreLine
 * field by field. Three computed totals are derived from the stored scores and are kept out of
 * serialization.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using PriroLin.Common.PlayerData;

namespace PriroLin.Common.GalaxyData
{
    [DataContract]
    public class ScoreLine : IScoreLine
    {
        public ScoreLine()
        {
        }

        /// <summary>
        /// Every IScoreLine value is copied across; a field added to the interface must also be
        /// added here, or it silently stays at its default.
        /// </summary>
        public ScoreLine(IScoreLine scoreLine)
        {
            if (scoreLine == null)
            {
                throw new ArgumentNullException(nameof(scoreLine));
            }

            GalaxyId = scoreLine.GalaxyId;
            UserId = scoreLine.UserId;
            Handle = scoreLine.Handle;
            Title = scoreLine.Title;
            TeamId = scoreLine.TeamId;
            TeamHandle = scoreLine.TeamHandle;
            TeamName = scoreLine.TeamName;
            TeamScoreOffset = scoreLine.TeamScoreOffset;
            TeamControlLevel = scoreLine.TeamControlLevel;
            CombatScore = scoreLine.CombatScore;
            Wins = scoreLine.Wins;
            Losses = scoreLine.Losses;
            PoliticalScore = scoreLine.PoliticalScore;
            PlanetaryScore = scoreLine.PlanetaryScore;
        }

        [DataMember(Order = 0)]
        [DisplayName("Galaxy Id")]
        public int GalaxyId { get; set; }


        /// <summary>
        /// The display label differs from the property name; grids that read DisplayName show this
        /// as the ship number.
        /// </summary>
        [DataMember(Order = 1)]
        [DisplayName("Ship Number")]
        public int UserId { get; set; }

        [DataMember(Order = 2)]
        public string Handle { get; set; } = string.Empty;

        [DataMember(Order = 3)]
        public string Title { get; set; } = string.Empty;

        [DataMember(Order = 4)]
        public int TeamId { get; set; }

        [DataMember(Order = 5)]
        public string TeamHandle { get; set; } = string.Empty;

        [DataMember(Order = 6)]
        public string TeamName { get; set; } = string.Empty;

        /// <summary>
        /// TeamScoreOffset is subtracted only in GetTeamScore, not in the full score.
        /// </summary>
        [DataMember(Order = 7)]
        public double TeamScoreOffset { get; set; }

        [DataMember(Order = 8)]
        public TeamControlFlags TeamControlLevel { get; set; }

        [DataMember(Order = 9)]
        public double CombatScore { get; set; }

        [DataMember(Order = 10)]
        public int Wins { get; set; }

        [DataMember(Order = 11)]
        public int Losses { get; set; }

        [DataMember(Order = 12)]
        public double PoliticalScore { get; set; }

        [DataMember(Order = 13)]
        public double PlanetaryScore { get; set; }

        /// <summary>
        /// Planetary score is scaled down by 1000 before summing, then the offset is removed. For
        /// example, planetary 5000, political 10, combat 20 and offset 3 give 5 + 10 + 20 - 3 = 32.
        /// </summary>
        [IgnoreDataMember]
        public double GetTeamScore => (PlanetaryScore / 1000.0) + PoliticalScore + CombatScore - TeamScoreOffset;

        /// <summary>
        /// Unlike the team score, nothing is scaled or offset here. The same numbers give 5000 + 10
        /// + 20 = 5030.
        /// </summary>
        [IgnoreDataMember]
        public double GetFullScore => PlanetaryScore + PoliticalScore + CombatScore;

        /// <summary>
        /// Combat score is weighted by the win ratio. For example, combat 40 with 3 wins and 1 loss
        /// gives 40 / 4 * 3 = 30. Zero wins returns 0 before any division is done.
        /// </summary>
        [IgnoreDataMember]
        public double GetAdjustedCombatScore => Wins == 0 ? 0 : (CombatScore / (Wins + Losses)) * Wins;
    }
}
