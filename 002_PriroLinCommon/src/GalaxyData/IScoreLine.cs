/*
 * One scoreboard row: user and team identity, team control level, and separate combat, political
 * and planetary scores next to win and loss counts. Scores are doubles and counts are ints.
 */
using PriroLin.Common.PlayerData;

namespace PriroLin.Common.GalaxyData;

public interface IScoreLine
{
    int GalaxyId { get; }
    int UserId { get; }
    string Handle { get; }
    string Title { get; }
    int TeamId { get; }
    string TeamHandle { get; }
    string TeamName { get; }
    double TeamScoreOffset { get; }
    TeamControlFlags TeamControlLevel { get; }
    double CombatScore { get; }
    int Wins { get; }
    int Losses { get; }
    double PoliticalScore { get; }
    double PlanetaryScore { get; }

}
