using PriroLin.Common.PlanetaryData;

namespace PriroLin.Client.Classes;

/// <summary>
/// Turns the results of a planet settings update into lines for the player.
/// </summary>
internal static class ParseUpdate
{
    /// <summary>
    /// One line per result. leaveScreen is true when the settings were saved, or when the screen
    /// can no longer save them (the planet, its owner or the galaxy changed or closed); it stays
    /// false when the player can correct the values and send them again.
    /// </summary>
    public static IEnumerable<string> Parse(this IEnumerable<UpdateUserSettingResult> results, out bool leaveScreen)
    {
        var lines = new List<string>();
        leaveScreen = false;

        foreach (var result in results)
        {
            lines.Add(result switch
            {
                UpdateUserSettingResult.Success => "The planet settings were updated.",
                UpdateUserSettingResult.IncorrectTotalsLabor => "The labor assignments must total 100%.",
                UpdateUserSettingResult.IncorrectTotalsEng => "The engineer assignments must total 100%.",
                UpdateUserSettingResult.IncorrectTotalsSy => "The shipyard assignments must total 100%.",
                UpdateUserSettingResult.IncorrectTotalsRd => "The research assignments must total 100%.",
                UpdateUserSettingResult.BuildingInactiveShip => "A shipyard is assigned to a ship that can no longer be built.",
                UpdateUserSettingResult.InvalidBu => "The bureaucrat assignment is not valid.",
                UpdateUserSettingResult.OwnerDoesNotMatch => "You no longer own this planet.",
                UpdateUserSettingResult.GalaxyDoesntExist => "The galaxy no longer exists.",
                UpdateUserSettingResult.PlanetaryIdMismatch => "The settings do not belong to this planet.",
                UpdateUserSettingResult.GalaxyClosed => "The galaxy is closed.",
                _ => "An unknown error occurred while updating the planet."
            });

            leaveScreen |= result is UpdateUserSettingResult.Success or UpdateUserSettingResult.OwnerDoesNotMatch
                or UpdateUserSettingResult.GalaxyDoesntExist or UpdateUserSettingResult.PlanetaryIdMismatch
                or UpdateUserSettingResult.GalaxyClosed;
        }

        return lines;
    }
}
