using System.Collections.ObjectModel;
using PriroLin.Common.GalaxyData;
using Xunit;

namespace PriroLin.Tests;

public class ScoreboardTextTests
{
    [Fact]
    public void PresidentIsTheTopPlanetaryScoreNotTheTopFullScore()
    {
        Collection<ScoreLine> scores =
        [
            new ScoreLine { UserId = 1001, Handle = "Alice", Title = "Admiral", PlanetaryScore = 100, CombatScore = 5000 },
            new ScoreLine { UserId = 1002, Handle = "Bob", Title = "Governor", PlanetaryScore = 500 },
        ];

        // Alice has the higher total through her combat score, while Bob has the higher planetary
        // score, 500 to 100. Bob must be president.
        var text = GenerateScoreboardText.GenerateScoreboardFinal(new GalaxyInfo(), scores);

        Assert.Contains("President of the Imperial Senate: 1002 Bob Governor", text);
    }
}
