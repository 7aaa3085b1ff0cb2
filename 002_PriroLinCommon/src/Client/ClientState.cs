/*
 * Lists the screens and modes the client can be in, from update checks and login through the
 * global and galaxy menus to flight and its full-screen views. IFlightCollection.UpdateView,
 * IMenusWindow.ChangeState and IPriroLinClient.ChangeState all take it.
 */
namespace PriroLin.Common.Client;

public enum ClientState: byte
{
    /// <summary>
    /// Unknown is value 0, so it is what a default or unset ClientState holds.
    /// </summary>
    Unknown,
    CheckingForUpdates,
    UpdateInProgress,
    LogIn,
    MenuGlobalMain,
    MenuGlobalArchivedGalaxy,
    MenuChangeHandle,
    MenuChangeCommunicationPreferences,
    MenuSelectGalaxy,
    MenuLoadingGalaxyData,
    MenuGlobalOnline,
    MenuGalaxyMain,
    MenuGalaxyInfo,
    MenuSelectLocation,
    MenuSelectShip,
    MenuPlanetaryManagementMenu,
    MenuPlanetaryManagementSelectColony,
    MenuPlanetaryManagementOperations,
    MenuPlanetaryManagementLabor,
    MenuPlanetaryManagementStockpiles,
    MenuPlanetaryManagementShipyards,
    MenuPlanetaryManagementEconomicReport,
    MenuPlanetaryManagementEconomicReportAll,
    MenuGalaxyMessageCenter,
    MenuSendMessage,
    MenuTeamsAndScores,
    MenuTeamManagement,
    MenuScoresLeaderboard,
    MenuScoresPlayers,
    MenuScoresTeams,
    MenuScoresPlayer,
    MenuScoresTeam,
    MenuScoresFinal,
    GlobalRadioRoom,
    GalaxyRadioRoom,
    Flight,
    FullScreenChat,
    FullScreenInfo,
    /// <summary>
    /// Flight states in which the right panel shows no cards and sends their text to the info box
    /// instead.
    /// </summary>
    Paused,
    Idle
}
