/*
 * Both enums are byte-backed and start with a neutral value. ClientState lists the screens and
 * modes the client switches between, with Unknown as CData's startup value. SelectedItem records
 * what kind of object is selected, starting at None.
 */
namespace PriroLin.Client
{
    internal enum ClientState : byte
    {
        Unknown,
        Login,
        MenuGlobalMain,
        MenuSelectGalaxy,
        MenuGlobalOnline,
        MenuGalaxyMain,
        MenuGalaxyInfo,
        MenuSelectLocation,
        MenuSelectShip,
        MenuPMMain,
        MenuPMSelectColony,
        MenuPMModifyPlanetaryOperations,
        MenuPMModifyLaborAssignmens,
        MenuPMModifyCommoditiesStockpiles,
        MenuPMModifyShipBuildingLabor,
        MenuPMEconomicReport,
        MenuPMEconomicReportAll,
        MenuGalaxyMessageCenter,
        MenuTeamsAndScores,
        MenuScoresPlayers,
        MenuScoresTeams,
        MenuScoresPlayer,
        MenuScoresTeam,
        MenuScoresFinal,
        GlobalRadioRoom,
        GalaxyRadioRoom,
        Flight,
        FullScreenChat,
        FullScreenInfo
    }

    internal enum SelectedItem : byte
    {
        None,
        Star,
        Planet,
        Ship
    }
}
