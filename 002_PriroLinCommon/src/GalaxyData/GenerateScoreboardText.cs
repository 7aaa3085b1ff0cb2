/*
 * Builds plain-text scoreboards for one galaxy from ScoreLine records, with each report assembled
 * in its own StringBuilder and returned as a string. Each public method throws when the galaxy
 * info is null, returns an empty string when its score data is null, and opens with the shared
 * header built from the galaxy's war name and flight dates. The team reports group lines by
 * TeamId, use the line whose UserId equals its TeamId as the team's key, and sum GetTeamScore over
 * the members. Leaderboard sections show the top five lines by one score, break ties on
 * GetFullScore, and print a placeholder row when nobody has a positive value. Columns are aligned
 * with fixed-width composite format items, and sections are separated by 80-dash rules.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using PriroLin.Common.PlayerData;
using PriroLin.Common.Resources.Text;

namespace PriroLin.Common.GalaxyData;

/// <summary>
/// Holds no state, so the public report methods can be called in any order and each result depends
/// only on its arguments and, through the header, the current time.
/// </summary>
public static class GenerateScoreboardText
{
    /// <summary>
    /// Produces the four title races in turn (emperor, president, warlord and ravager), with rule
    /// lines between them.
    /// </summary>
    public static string GenerateLeaderboard(IGalaxyInfo galaxyInfo, Collection<ScoreLine> scores)
    {
        // The header dereferences the galaxy info, so a null one is an argument error, while
        // missing scores just produce an empty report.
        if (galaxyInfo is null)
        {
            throw new ArgumentNullException(nameof(galaxyInfo));
        }

        if (scores is null)
        {
            return string.Empty;
        }

        var stringBuilder = new StringBuilder();

        stringBuilder.AppendLine(GenerateScoreboardHeader(galaxyInfo));

        // Only lines with a positive TeamId count toward teams. Single throws if a team has no
        // line whose UserId equals TeamId, or more than one. For example, team 7 with lines for
        // users 7 (team score 100) and 12 (team score 50) becomes key = user 7's line, value =
        // 150.
        var teamList = scores.Where(scoreLine => scoreLine.TeamId > 0)
            .GroupBy(scoreLine => scoreLine.TeamId)
            .ToDictionary(team => team.Single(matchTeam => matchTeam.TeamId == matchTeam.UserId), team => team.Sum(scoreLine => scoreLine.GetTeamScore));

        // Rebuilds the dictionary from the descending sequence so that enumerating it yields the
        // highest team total first. The emperor section reads that order as the ranking.
        teamList = teamList.OrderByDescending(teamScore => teamScore.Value)
            .ToDictionary(teamScoreLine => teamScoreLine.Key, teamScoreLine => teamScoreLine.Value);
        GenerateEmperorLeaderboardSection(stringBuilder, teamList);

        // Each section ends with a rule followed by two blank lines.
        stringBuilder.AppendLine(string.Empty.PadLeft(80, '-')).AppendLine().AppendLine();
        GeneratePresidentLeaderboardSection(scores, stringBuilder);
        stringBuilder.AppendLine(string.Empty.PadLeft(80, '-')).AppendLine().AppendLine();
        GenerateWarlordLeaderboardSection(scores, stringBuilder);
        stringBuilder.AppendLine(string.Empty.PadLeft(80, '-')).AppendLine().AppendLine();
        GenerateRavagerLeaderboardSection(scores, stringBuilder);

        stringBuilder.AppendLine(string.Empty.PadLeft(80, '-'));

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Prints three individual records, then a numbered row for every score line in the order the
    /// collection holds them. The method does no sorting, so rank numbers follow the caller's
    /// ordering.
    /// </summary>
    public static string GenerateScoreboardPlayers(IGalaxyInfo galaxyInfo, Collection<ScoreLine> scores)
    {
        if (galaxyInfo is null)
        {
            throw new ArgumentNullException(nameof(galaxyInfo));
        }

        if (scores is null)
        {
            return string.Empty;
        }

        var stringBuilder = new StringBuilder();

        // Each pick is null when no line has a positive value for its score, and is then printed
        // as the to-be-determined text.
        var mostVictories = GetMostVictories(scores);
        var highestAdjustedCombatScore = GetHighestAdjustedCombatScore(scores);
        var highestPoliticalScore = GetHighestPoliticalScore(scores);

        // Takes the longest of the three resource labels so they right-align to a common edge. For
        // example, labels of 14, 26 and 21 characters give a width of 26.
        var labelWidth = Math.Max(Math.Max(Strings.Label_MostVictories.Length, Strings.Label_HighAdjustedCombatScore.Length),
            Strings.Label_HighPoliticalScore.Length);

        stringBuilder.Append(GenerateScoreboardHeader(galaxyInfo));

        // The doubled braces in the interpolated string escape to literal braces, producing a
        // format item such as "{0,26}" whose width comes from the label text at run time.
        stringBuilder.AppendFormat($"{{0,{labelWidth}}}", Strings.Label_MostVictories).Append(' ')
            .AppendLine(mostVictories == null ? Strings.ToBeDetermined : $"{mostVictories.Wins:#,##0} {Strings.By.ToLower()} {mostVictories.UserId}");

        stringBuilder.AppendFormat($"{{0,{labelWidth}}}", Strings.Label_HighAdjustedCombatScore).Append(' ')
            .AppendLine(highestAdjustedCombatScore == null ? Strings.ToBeDetermined : $"{highestAdjustedCombatScore.GetAdjustedCombatScore:#,##0.00} {Strings.By.ToLower()} {highestAdjustedCombatScore.UserId}");

        // The seven leading spaces of the heading line match the "NNNN.  " rank prefix that each
        // data row starts with.
        stringBuilder.AppendFormat($"{{0,{labelWidth}}}", Strings.Label_HighPoliticalScore).Append(' ')
            .AppendLine(highestPoliticalScore == null ? Strings.ToBeDetermined : $"{highestPoliticalScore.PoliticalScore:#,##0.00} {Strings.By.ToLower()} {highestPoliticalScore.UserId}")
            .AppendLine().Append("       ").AppendFormat("{0,6}", Strings.Ship).Append("  ").AppendFormat("{0,-16}", Strings.Handle)
            .Append(' ').AppendFormat("{0,-32}", Strings.Title).Append(' ').AppendFormat("{0,13}", Strings.Score).AppendLine()
            .AppendLine(string.Empty.PadLeft(80, '-'));

        // The rank starts at 1, and the post-increment means the first row prints 1 before the
        // counter moves on.
        var count = 1;
        foreach (var scoreLine in scores)
        {
            // Rank is right-aligned in 4 columns, so rank 12 prints as "  12.  ". Handle and Title
            // are padded to 16 and 32 but not cut, so longer values push the later columns right.
            stringBuilder.AppendFormat("{0,4}", count++).Append(".  ").AppendFormat("{0,6}", scoreLine.UserId).Append("  ")
                .AppendFormat("{0,-16}", scoreLine.Handle).Append(' ').AppendFormat("{0,-32}", scoreLine.Title).Append(' ')
                .AppendFormat("{0,13:#,##0}", scoreLine.GetFullScore).AppendLine();
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Prints a ranked table of teams and then a roster for each team, listing its members and a
    /// recomputed total.
    /// </summary>
    public static string GenerateScoreboardTeams(IGalaxyInfo galaxyInfo, Collection<ScoreLine> scores)
    {
        if (galaxyInfo is null)
        {
            throw new ArgumentNullException(nameof(galaxyInfo));
        }

        if (scores is null)
        {
            return string.Empty;
        }

        var stringBuilder = new StringBuilder();

        stringBuilder.Append(GenerateScoreboardHeader(galaxyInfo));

        // Works on a new list so RemoveAll leaves the caller's collection untouched. Only TeamId 0
        // is dropped here, so negative team ids are kept, unlike the positive-only filter in the
        // other team reports.
        var teamScoreLines = scores.ToList();
        teamScoreLines.RemoveAll(scoreLine => scoreLine.TeamId == 0);

        // Sorting by TeamId first makes groups appear in ascending id order. The stable descending
        // sort below then keeps that order for teams with equal totals.
        teamScoreLines = teamScoreLines.OrderBy(scoreLine => scoreLine.TeamId).ToList();

        stringBuilder.AppendLine(Strings.Label_Teams).Append("       ").AppendFormat("{0,6}", Strings.Leader)
            .Append("  ").AppendFormat("{0,-16}", Strings.Handle).Append(' ').AppendFormat("{0,-32}", Strings.Name)
            .Append(' ').AppendFormat("{0,13}", Strings.Score).AppendLine().AppendLine(string.Empty.PadLeft(80, '-'));

        // The same leader rule applies: Single throws unless each team has exactly one line with
        // UserId equal to TeamId.
        var teams = teamScoreLines.GroupBy(scoreLine => scoreLine.TeamId)
            .ToDictionary(team => team.Single(t => t.TeamId == t.UserId), team => team.Sum(sl => sl.GetTeamScore));
        teams = teams.OrderByDescending(teamScore => teamScore.Value).ToDictionary(teamScoreLine => teamScoreLine.Key, teamScoreLine => teamScoreLine.Value);

        var count = 1;
        // OrderByDescending is stable, so teams with equal totals stay in the ascending-TeamId
        // order built above.
        foreach (var team in teams.OrderByDescending(teamScoreLine => teamScoreLine.Value))
        {
            stringBuilder.AppendFormat("{0,4}", count++).Append(".  ").AppendFormat("{0,6}", team.Key.TeamId).Append("  ")
                .AppendFormat("{0,-16}", team.Key.TeamHandle).Append(' ').AppendFormat("{0,-32}", team.Key.TeamName)
                .Append(' ').AppendFormat("{0,13:#,##0}", team.Value).AppendLine();
        }

        // The roster section and its blank-line separator are written only when at least one team
        // exists.
        if (teams.Count > 0)
        {
            stringBuilder.AppendLine().AppendLine();

            // Rosters follow the key order of the dictionary rebuilt in descending total order.
            foreach (var team in teams.Keys)
            {
                // Copies the id into a local that the member filter and the total lambdas below
                // capture.
                var teamId = team.TeamId;
                stringBuilder.AppendFormat("{0,6}", teamId).Append(' ').AppendFormat("{0,-16}", team.TeamHandle)
                    .Append(' ').AppendFormat("{0,-32}", team.TeamName).AppendLine()
                    .AppendLine(string.Empty.PadLeft(80, '-'));

                // Members are listed by TeamControlLevel, highest first. The leader's own line is
                // included because its TeamId equals the team id.
                foreach (var scoreLine in teamScoreLines.Where(scoreLine => scoreLine.TeamId == teamId)
                             .OrderByDescending(scoreLine => scoreLine.TeamControlLevel))
                {
                    stringBuilder.AppendFormat("{0,6}", scoreLine.UserId).Append(' ').AppendFormat("{0,-16}", scoreLine.Handle)
                        .Append(' ').AppendFormat("{0,-32}", scoreLine.Title).Append(' ').AppendFormat("{0,13:#,##0}", scoreLine.GetTeamScore).AppendLine();
                }

                // The total is summed again from the same filtered lines, so it matches the team's
                // value in the ranked table. It is right-aligned in 48 columns after the label.
                stringBuilder.AppendLine(string.Empty.PadLeft(80, '-')).Append($"{Strings.Label_TotalTeamScore} ")
                    .AppendFormat("{0,48:#,##0}", teamScoreLines.Where(scoreLine => scoreLine.TeamId == teamId)
                        .Sum(scoreLine => scoreLine.GetTeamScore)).AppendLine().AppendLine();
            }
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Prints one ship's identity, team and score fields as label-and-value lines. Labels are
    /// right-aligned to 22 columns, the length of "Adjusted Combat Score:", so every colon lines
    /// up.
    /// </summary>
    public static string GenerateScoreboardPlayer(IGalaxyInfo galaxyInfo, ScoreLine score)
    {
        if (galaxyInfo is null)
        {
            throw new ArgumentNullException(nameof(galaxyInfo));
        }

        if (score is null)
        {
            return string.Empty;
        }

        var stringBuilder = new StringBuilder();

        stringBuilder.Append(GenerateScoreboardHeader(galaxyInfo)).AppendFormat("{0,22}", "Ship ID:").Append(' ')
            .Append(score.UserId).AppendLine().AppendFormat("{0,22}", "Ship Handle:").Append(' ').AppendLine(score.Handle)
            .AppendFormat("{0,22}", "Ship Name:").Append(' ').AppendLine(score.Title).AppendFormat("{0,22}", "Team ID:")
            .Append(' ').Append(score.TeamId).AppendLine().AppendFormat("{0,22}", Strings.Label_TeamHandle).Append(' ')
            .AppendLine(score.TeamHandle).AppendFormat("{0,22}", Strings.Label_TeamName).Append(' ')
            .AppendLine(score.TeamName).AppendFormat("{0,22}", "Full Score:").Append(' ').AppendFormat("{0:#,##0}", score.GetFullScore)
            .AppendLine().AppendFormat("{0,22}", "Wins:").Append(' ').AppendFormat("{0:#,##0}", score.Wins).AppendLine()
            .AppendFormat("{0,22}", "Losses:").Append(' ').AppendFormat("{0:#,##0}", score.Losses).AppendLine()
            .AppendFormat("{0,22}", "Combat Score:").Append(' ').AppendFormat("{0:#,##0}", score.CombatScore).AppendLine()
            .AppendFormat("{0,22}", "Adjusted Combat Score:").Append(' ').AppendFormat("{0:#,##0}", score.GetAdjustedCombatScore).AppendLine()
            .AppendFormat("{0,22}", "Political Score:").Append(' ').AppendFormat("{0:#,##0}", score.PoliticalScore).AppendLine();
        

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Expects the lines of a single team. Single throws unless exactly one line in the whole
    /// collection has UserId equal to TeamId, and that line supplies the team id, handle, name and
    /// leader shown.
    /// </summary>
    public static string GenerateScoreboardTeam(IGalaxyInfo galaxyInfo, Collection<ScoreLine> scores)
    {
        if (galaxyInfo is null)
        {
            throw new ArgumentNullException(nameof(galaxyInfo));
        }

        if (scores is null)
        {
            return string.Empty;
        }

        var stringBuilder = new StringBuilder();

        var leader = scores.Single(scoreLine => scoreLine.TeamId == scoreLine.UserId);

        // Sizes the label column to the longest of the four team labels.
        var labelWidth = Math.Max(Math.Max(Math.Max(Strings.Label_TeamId.Length, Strings.Label_TeamHandle.Length), Strings.Label_TeamName.Length), Strings.Label_TeamLeader.Length);

        stringBuilder.Append(GenerateScoreboardHeader(galaxyInfo));
        
        // The team id printed is the leader's UserId, which equals the team id by the condition
        // used to choose the leader.
        stringBuilder.AppendFormat($"{{0, {labelWidth}}}", Strings.Label_TeamId).Append(' ').Append(leader.UserId)
            .AppendLine().AppendFormat($"{{0, {labelWidth}}}", Strings.Label_TeamHandle).Append(' ')
            .AppendLine(leader.TeamHandle).AppendFormat($"{{0, {labelWidth}}}", Strings.Label_TeamName).Append(' ')
            .AppendLine(leader.TeamName).AppendFormat($"{{0, {labelWidth}}}", Strings.Label_TeamLeader).Append(' ').Append(leader.Handle)
            .Append(' ').AppendLine(leader.Title).AppendLine().AppendFormat("{0,6}", Strings.Ship).Append(' ')
            .AppendFormat("{0,-16}", Strings.Handle).Append(' ').AppendFormat("{0,-32}", Strings.Title).Append(' ')
            .AppendFormat("{0,13}", Strings.Score).AppendLine().AppendLine(string.Empty.PadLeft(80, '-'));

        // Only lines whose TeamId matches the leader are listed, with the highest TeamControlLevel
        // first.
        foreach (var scoreLine in scores.Where(scoreLine => scoreLine.TeamId == leader.UserId)
                     .OrderByDescending(scoreLine => scoreLine.TeamControlLevel))
        {
            stringBuilder.AppendFormat("{0,6}", scoreLine.UserId).Append(' ').AppendFormat("{0,-16}", scoreLine.Handle)
                .Append(' ').AppendFormat("{0,-32}", scoreLine.Title).Append(' ').AppendFormat("{0,13:#,##0}", scoreLine.GetTeamScore).AppendLine();
        }

        // The total sums GetTeamScore over every line passed in, not just the listed members. It
        // matches the rows above only when all lines belong to the leader's team.
        stringBuilder.AppendLine(string.Empty.PadLeft(80, '-')).Append($"{Strings.Label_TotalTeamScore} ")
            .AppendFormat("{0,48:#,##0}", scores.Sum(scoreLine => scoreLine.GetTeamScore)).AppendLine();

        return stringBuilder.ToString();
    }
    
    
    /// <summary>
    /// Prints the four title holders, a table of every alliance, a table of every individual by
    /// full score, and then a roster for each alliance.
    /// </summary>
    public static string GenerateScoreboardFinal(IGalaxyInfo galaxyInfo, Collection<ScoreLine> scores)
    {
        if (galaxyInfo is null)
        {
            throw new ArgumentNullException(nameof(galaxyInfo));
        }

        if (scores is null)
        {
            return string.Empty;
        }

        var stringBuilder = new StringBuilder();

        stringBuilder.Append(GenerateScoreboardHeader(galaxyInfo));
        
        // Team grouping and ordering work as in GenerateLeaderboard, including the Single rule
        // that throws when a team's leader line is missing or duplicated.
        var teamList = scores.Where(scoreLine => scoreLine.TeamId > 0)
            .GroupBy(scoreLine => scoreLine.TeamId)
            .ToDictionary(team => team.Single(t => t.TeamId == t.UserId), team => team.Sum(sl => sl.GetTeamScore));

        teamList = teamList.OrderByDescending(teamScore => teamScore.Value)
            .ToDictionary(teamScoreLine => teamScoreLine.Key, teamScoreLine => teamScoreLine.Value);

        // FirstOrDefault on key–value pairs returns a default pair whose Key is null when no team
        // total is positive, and that null prints as "Vacant".
        var emperor = teamList.FirstOrDefault(teamScoreLine => teamScoreLine.Value > 0).Key;
        // Each title goes to the highest positive value of its score, with GetFullScore breaking
        // ties. The pick is null, shown as "Vacant", when no line has a positive value.
        var president = scores.OrderByDescending(scoreLine => scoreLine.PlanetaryScore).ThenByDescending(scoreLine => scoreLine.GetFullScore)
            .FirstOrDefault(scoreLine => scoreLine.PlanetaryScore > 0);
        var warlord = scores.OrderByDescending(scoreLine => scoreLine.GetAdjustedCombatScore).ThenByDescending(scoreLine => scoreLine.GetFullScore).FirstOrDefault(scoreLine => scoreLine.GetAdjustedCombatScore > 0);
        var ravager = scores.OrderByDescending(scoreLine => scoreLine.PoliticalScore).ThenByDescending(scoreLine => scoreLine.GetFullScore).FirstOrDefault(scoreLine => scoreLine.PoliticalScore > 0);

        // The leading spaces right-align the four titles to the length of "President of the
        // Imperial Senate: ".
        stringBuilder.Append("           Emperor of the Galaxy: ")
            .AppendLine(emperor == null ? "Vacant" : $"{emperor.UserId} {emperor.Handle} {emperor.Title}")
            .Append("President of the Imperial Senate: ")
            .AppendLine(president == null ? "Vacant" : $"{president.UserId} {president.Handle} {president.Title}")
            .Append("           Warlord of the Galaxy: ")
            .AppendLine(warlord == null ? "Vacant" : $"{warlord.UserId} {warlord.Handle} {warlord.Title}")
            .Append("           Ravager of the Empire: ")
            .AppendLine(ravager == null ? "Vacant" : $"{ravager.UserId} {ravager.Handle} {ravager.Title}")
            .AppendLine().AppendLine("Top Alliances:").Append("       ").AppendFormat("{0,6}", "Leader").Append("  ")
            .AppendFormat("{0,-16}", "Handle").Append(' ').AppendFormat("{0,-32}", "Name").Append(' ').AppendFormat("{0,13}", "Score")
            .AppendLine().AppendLine(string.Empty.PadLeft(80, '-'));

        var count = 1;
        // Unlike the emperor pick, this table lists every team, including those with a zero or
        // negative total.
        foreach (var team in teamList)
        {
            stringBuilder.AppendFormat("{0,4}", count++).Append(".  ").AppendFormat("{0,6}", team.Key.UserId).Append("  ")
                .AppendFormat("{0,-16}", team.Key.TeamHandle).Append(' ').AppendFormat("{0,-32}", team.Key.TeamName)
                .Append(' ').AppendFormat("{0,13:#,##0}", team.Value).AppendLine();
        }

        stringBuilder.AppendLine().AppendLine(string.Empty.PadLeft(80, '-')).AppendLine().AppendLine("Top Individual Scores:").AppendLine(string.Empty.PadLeft(80, '-'))
            .Append("       ").AppendFormat("{0,6}", "Ship").Append("  ").AppendFormat("{0,-16}", "Handle")
            .Append(' ').AppendFormat("{0,-32}", "Title").Append(' ').AppendFormat("{0,13}", "Score").AppendLine();

        count = 1;
        // Includes every line, whether or not it belongs to a team, ranked by full score.
        foreach (var scoreLine in scores.OrderByDescending(scoreLine => scoreLine.GetFullScore))
        {
            stringBuilder.AppendFormat("{0,4}", count++).Append(".  ").AppendFormat("{0,6}", scoreLine.UserId).Append("  ")
                .AppendFormat("{0,-16}", scoreLine.Handle).Append(' ').AppendFormat("{0,-32}", scoreLine.Title).Append(' ')
                .AppendFormat("{0,13:#,##0}", scoreLine.GetFullScore).AppendLine();
        }

        stringBuilder.AppendLine().AppendLine(string.Empty.PadLeft(80, '-')).AppendLine();

        // Alliance blocks follow the same descending total order as the table above.
        foreach (var team in teamList)
        {
            stringBuilder.AppendLine(string.Empty.PadLeft(80, '-')).Append("Alliance ").Append(team.Key.UserId)
                .Append(' ').Append(team.Key.TeamHandle).Append(' ').AppendLine(team.Key.TeamName).Append("Leader: ")
                .Append(team.Key.Handle).Append(' ').AppendLine(team.Key.Title).AppendFormat("{0,13}", "Ship")
                .Append("  ").AppendFormat("{0,-16}", "Handle").Append(' ').AppendFormat("{0,-32}", "Title").Append(' ')
                .AppendFormat("{0,13}", "Score").AppendLine();

            var teamId = team.Key.TeamId;

            foreach (var scoreLine in scores.Where(scoreLine => scoreLine.TeamId == teamId)
                         .OrderByDescending(scoreLine => scoreLine.TeamControlLevel))
            {
                // The ship id is right-aligned in 13 columns to sit under the "Ship" heading,
                // which is padded to the same width.
                stringBuilder.AppendFormat("{0,13}", scoreLine.UserId).Append("  ").AppendFormat("{0,-16}", scoreLine.Handle)
                    .Append(' ').AppendFormat("{0,-32}", scoreLine.Title).Append(' ').AppendFormat("{0,13:#,##0}", scoreLine.GetTeamScore).AppendLine();
            }

            // Reuses the total already computed for the table. The 22-character label plus a
            // 56-column field ends the number at column 78.
            stringBuilder.Append("Total Alliance Score: ").AppendFormat("{0,56:#,##0}", team.Value)
                .AppendLine().AppendLine(string.Empty.PadLeft(80, '-')).AppendLine();
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Writes two lines and a blank line. While FlightEnd is still in the future, it reports
    /// "Scores current" as of now; afterwards, it reports "Final scores" as of FlightEnd.
    /// </summary>
    private static string GenerateScoreboardHeader(IGalaxyInfo galaxyInfo)
    {
        var stringBuilder = new StringBuilder();

        stringBuilder.Append("PriroLin ").Append(galaxyInfo.FullWarName).Append(" (")
            .Append(Dates.ToLocalShortDateString(galaxyInfo.FlightStart)).Append(" through ").Append(Dates.ToLocalShortDateString(galaxyInfo.FlightEnd)).AppendLine(")")
            .Append(galaxyInfo.FlightEnd > DateTimeOffset.UtcNow ? "Scores current" : "Final scores").Append(" as of ")
            .AppendLine(galaxyInfo.FlightEnd > DateTimeOffset.UtcNow ? Dates.ToLocalShortDateTimeString(DateTimeOffset.UtcNow) : Dates.ToLocalShortDateTimeString(galaxyInfo.FlightEnd))
            .AppendLine();

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Lists up to five teams with positive totals, in the dictionary's enumeration order, which
    /// the caller built from highest total down. The Ship column shows the leader line's UserId.
    /// Unlike most tables here, these columns are left-aligned; for example, 12345.6 prints as
    /// "12,346" padded to 9 columns.
    /// </summary>
    private static void GenerateEmperorLeaderboardSection(StringBuilder stringBuilder, Dictionary<ScoreLine, double> teamList)
    {
        stringBuilder.AppendLine("Emperorship Leaders:").AppendLine(string.Empty.PadLeft(80, '-'))
            .AppendLine("       Ship    Handle            Score      Team Handle       Team Name").AppendLine(string.Empty.PadLeft(80, '-'));
        // The single placeholder row stands in when no team has a positive total.
        if (teamList.Any(teamScoreLine => teamScoreLine.Value > 0))
        {
            var count = 1;
            foreach (var teamScoreLine in teamList.Where(teamScoreLine => teamScoreLine.Value > 0).Take(5))
            {
                stringBuilder.AppendFormat("{0,4}", count++).Append(".  ").AppendFormat("{0,-6}", teamScoreLine.Key.UserId).Append("  ")
                    .AppendFormat("{0,-16}", teamScoreLine.Key.Handle).Append("  ").AppendFormat("{0,-9:#,##0}", teamScoreLine.Value)
                    .Append("  ").AppendFormat("{0,-16}", teamScoreLine.Key.TeamHandle).Append("  ").AppendLine(teamScoreLine.Key.TeamName);
            }
        }
        else
        {
            stringBuilder.AppendLine("   1.  To Be Determined");
        }
    }

    /// <summary>
    /// Lists up to five lines with a positive PlanetaryScore, highest first, with GetFullScore
    /// breaking ties.
    /// </summary>
    private static void GeneratePresidentLeaderboardSection(Collection<ScoreLine> scores, StringBuilder stringBuilder)
    {
        stringBuilder.AppendLine("Presidential Leaders:").AppendLine(string.Empty.PadLeft(80, '-'))
            .AppendLine("       Ship    Handle            Planetary Score").AppendLine(string.Empty.PadLeft(80, '-'));
        if (scores.Any(scoreLine => scoreLine.PlanetaryScore > 0))
        {
            var count = 1;
            foreach (var scoreLine in scores.Where(scoreLine => scoreLine.PlanetaryScore > 0).OrderByDescending(scoreLine => scoreLine.PlanetaryScore).ThenByDescending(scoreLine => scoreLine.GetFullScore).Take(5))
            {
                stringBuilder.AppendFormat("{0,4}", count++).Append(".  ").AppendFormat("{0,-6}", scoreLine.UserId).Append("  ")
                    .AppendFormat("{0,-16}", scoreLine.Handle).Append("  ").AppendFormat("{0:#,##0}", scoreLine.PlanetaryScore)
                    .AppendLine();
            }
        }
        else
        {
            stringBuilder.AppendLine("   1.  To Be Determined");
        }
    }

    /// <summary>
    /// Ranks by adjusted combat score in the same way. The "#,##0.##" format drops trailing zeros,
    /// so 1234.5 prints as "1,234.5" and 1234 as "1,234".
    /// </summary>
    private static void GenerateWarlordLeaderboardSection(Collection<ScoreLine> scores, StringBuilder stringBuilder)
    {
        stringBuilder.AppendLine("Warlord Leaders:").AppendLine(string.Empty.PadLeft(80, '-'))
            .AppendLine("       Ship    Handle            Combat Score      Adjusted         Wins  Losses")
            .AppendLine(string.Empty.PadLeft(80, '-'));
        if (scores.Any(scoreLine => scoreLine.GetAdjustedCombatScore > 0))
        {
            var count = 1;
            foreach (var scoreLine in scores.Where(scoreLine => scoreLine.GetAdjustedCombatScore > 0).OrderByDescending(scoreLine => scoreLine.GetAdjustedCombatScore).ThenByDescending(scoreLine => scoreLine.GetFullScore).Take(5))
            {
                stringBuilder.AppendFormat("{0,4}", count++).Append(".  ").AppendFormat("{0,-6}", scoreLine.UserId).Append("  ")
                    .AppendFormat("{0,-16}", scoreLine.Handle).Append("  ").AppendFormat("{0,-16:#,##0.##}", scoreLine.CombatScore)
                    .Append("  ").AppendFormat("{0,-15:#,##0.##}", scoreLine.GetAdjustedCombatScore).Append("  ")
                    .AppendFormat("{0,-4:#,##0}", scoreLine.Wins).Append("  ").AppendFormat("{0:#,##0}", scoreLine.Losses).AppendLine();
            }
        }
        else
        {
            stringBuilder.AppendLine("   1.  To Be Determined");
        }
    }

    /// <summary>
    /// Ranks up to five lines with a positive PoliticalScore, highest first, with GetFullScore
    /// breaking ties.
    /// </summary>
    private static void GenerateRavagerLeaderboardSection(Collection<ScoreLine> scores, StringBuilder stringBuilder)
    {
        stringBuilder.AppendLine("Ravager Leaders:").AppendLine(string.Empty.PadLeft(80, '-'))
            .AppendLine("       Ship    Handle            Political Score").AppendLine(string.Empty.PadLeft(80, '-'));
        if (scores.Any(scoreLine => scoreLine.PoliticalScore > 0))
        {
            var count = 1;
            foreach (var scoreLine in scores.Where(scoreLine => scoreLine.PoliticalScore > 0).OrderByDescending(scoreLine => scoreLine.PoliticalScore).ThenByDescending(scoreLine => scoreLine.GetFullScore).Take(5))
            {
                stringBuilder.AppendFormat("{0,4}", count++).Append(".  ").AppendFormat("{0,-6}", scoreLine.UserId).Append("  ")
                    .AppendFormat("{0,-16}", scoreLine.Handle).Append("  ").AppendFormat("{0:#,##0.##}", scoreLine.PoliticalScore).AppendLine();
            }
        }
        else
        {
            stringBuilder.AppendLine("   1.  To Be Determined");
        }
    }
    
    /// <summary>
    /// Orders by wins, then adjusted combat score, then full score, and returns the first line with
    /// at least one win. It returns null when nobody has won.
    /// </summary>
    private static ScoreLine GetMostVictories(IEnumerable<ScoreLine> scores)
    {
        return scores.OrderByDescending(scoreLine => scoreLine.Wins)
            .ThenByDescending(scoreLine => scoreLine.GetAdjustedCombatScore)
            .ThenByDescending(scoreLine => scoreLine.GetFullScore)
            .FirstOrDefault(scoreLine => scoreLine.Wins > 0);
    }

    /// <summary>
    /// Returns the line with the highest positive adjusted combat score, with full score as the
    /// tie-breaker, or null when none is positive.
    /// </summary>
    private static ScoreLine GetHighestAdjustedCombatScore(IEnumerable<ScoreLine> scores)
    {
        return scores.OrderByDescending(scoreLine => scoreLine.GetAdjustedCombatScore)
            .ThenByDescending(scoreLine => scoreLine.GetFullScore).FirstOrDefault(scoreLine => scoreLine.GetAdjustedCombatScore > 0);
    }

    /// <summary>
    /// Returns the line with the highest positive political score, with full score as the
    /// tie-breaker, or null when none is positive.
    /// </summary>
    private static ScoreLine GetHighestPoliticalScore(IEnumerable<ScoreLine> scores)
    {
        return scores.OrderByDescending(scoreLine => scoreLine.PoliticalScore)
            .ThenByDescending(scoreLine => scoreLine.GetFullScore).FirstOrDefault(scoreLine => scoreLine.PoliticalScore > 0);
    }
}
