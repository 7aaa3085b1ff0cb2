/*
 * Shows a block of text for several client states and lets the user export, refresh or close it.
 * The constructor stores the state and an optional data item, and these two values steer every
 * other method. They decide whether the Refresh button appears, which file name the save dialog
 * suggests, which state Close returns to and which service call a refresh makes. A refresh never
 * edits the text in place: it refetches the data, formats it with GenerateScoreboardText where
 * needed, and re-enters the same state with the new text and the same data item.
 */
namespace PriroLin.Client.Controls.Menu;

using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using Microsoft.Win32;

using PriroLin.Client.Classes;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.Resources.Text;

/// <summary>
/// Interaction logic for InfoControl.xaml
/// </summary>
internal sealed partial class InfoControl
{
    /// <summary>
    /// Holds an ArchivedGalaxy for archived scoreboards or a ThreePartId for single player and team
    /// scores; other states may pass null.
    /// </summary>
    private readonly object? _dataItem;
    private readonly ClientState _clientState;

    public InfoControl(ClientState clientState, string? input, object? dataItem)
    {
        this.InitializeComponent();
        this.Info.Text = input;
        this._dataItem = dataItem;
        this._clientState = clientState;
        // Single player and team views need a ThreePartId, whose Number is used by both export and
        // refresh, so without a data item the user is sent back to MenuTeamsAndScores.
        if (clientState is ClientState.MenuScoresPlayer or ClientState.MenuScoresTeam)
        {
            if (this._dataItem == null) this.Client.ChangeState(this, ClientState.MenuTeamsAndScores, string.Empty);
        }
        // The range tests rely on the declared order of ClientState. Every state from
        // MenuPlanetaryManagementEconomicReport through MenuPlanetaryManagementEconomicReportAll,
        // and from MenuScoresLeaderboard through MenuScoresTeam, inclusive, gets a Refresh button,
        // so a new state inserted inside either range gets one too.
        if (clientState == ClientState.MenuGlobalOnline
            || clientState is >= ClientState.MenuPlanetaryManagementEconomicReport and <= ClientState.MenuPlanetaryManagementEconomicReportAll
            || clientState is >= ClientState.MenuScoresLeaderboard and <= ClientState.MenuScoresTeam)
        {
            this.CustomButton.Content = Strings.Refresh;
            // Other states leave the button with the visibility and content that the XAML gives
            // it.
            this.CustomButton.Visibility = Visibility.Visible;
        }
    }

    #region interface for xaml

    private IPriroLinClient Client => this.GetParentClient();

    #region logic
    private async Task SaveDialog()
    {
        // The dialog opens in the client's BaseDataPath and offers only .txt files;
        // RestoreDirectory puts the working directory back after the dialog closes.
        SaveFileDialog saveFile = new SaveFileDialog
        {
            InitialDirectory = this.GetParentClient().BaseDataPath,
            RestoreDirectory = true,
            DefaultExt = ".txt",
            Filter = "Text documents (.txt)|*.txt"
        };
        // Each state suggests its own file name. For example, MenuScoresTeam with a ThreePartId
        // whose Number is 7 gives Scoreboard_, then the war file name, then _Team_7_ and a
        // timestamp. An unlisted state, a data item of another type or no selected planetary base
        // leaves FileName unset, so no name is suggested.
        switch (this._clientState)
        {
            case ClientState.MenuGlobalOnline:
                saveFile.FileName = string.Format("GlobalOnlineUsers_{0}", Dates.FileTimestamp);
                break;
            case ClientState.MenuGlobalArchivedGalaxy:
                if (this._dataItem is ArchivedGalaxy selectedArchivedGalaxy) saveFile.FileName = string.Format("FinalGalaxyScoreboard_{0}", selectedArchivedGalaxy.FullWarFileName);
                break;
            case ClientState.MenuGalaxyInfo:
                saveFile.FileName = "GalaxyInfo_" + this.Client.ClientData.GalaxyData.SelectedGalaxy.FullWarFileName;
                break;
            case ClientState.MenuPlanetaryManagementEconomicReport:
                if (this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase != null)
                {
                    saveFile.FileName = $"EconomicReport_{this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.PlanetId}_{this.Client.ClientData.GalaxyData.SelectedGalaxy.FullWarFileName}_{Dates.FileTimestamp}";
                }
                break;
            case ClientState.MenuPlanetaryManagementEconomicReportAll:
                saveFile.FileName = "EconomicReports_all_" + this.Client.ClientData.GalaxyData.SelectedGalaxy.FullWarFileName + "_" + Dates.FileTimestamp;
                break;
            case ClientState.MenuScoresLeaderboard:
                saveFile.FileName = "Scoreboard_" + this.Client.ClientData.GalaxyData.SelectedGalaxy.FullWarFileName + "_Leaderboard_" + Dates.FileTimestamp;
                break;
            case ClientState.MenuScoresPlayers:
                saveFile.FileName = "Scoreboard_" + this.Client.ClientData.GalaxyData.SelectedGalaxy.FullWarFileName + "_Players_" + Dates.FileTimestamp;
                break;
            case ClientState.MenuScoresTeams:
                saveFile.FileName= "Scoreboard_" + this.Client.ClientData.GalaxyData.SelectedGalaxy.FullWarFileName + "_Teams_" + Dates.FileTimestamp;
                break;
            case ClientState.MenuScoresPlayer:
                if (this._dataItem is ThreePartId selectedPlayer) saveFile.FileName= $"Scoreboard_{this.Client.ClientData.GalaxyData.SelectedGalaxy.FullWarFileName}_{selectedPlayer.Number}_{Dates.FileTimestamp}";
                break;
            case ClientState.MenuScoresTeam:
                if (this._dataItem is ThreePartId selectedTeam) saveFile.FileName = $"Scoreboard_{this.Client.ClientData.GalaxyData.SelectedGalaxy.FullWarFileName}_Team_{selectedTeam.Number}_{Dates.FileTimestamp}";
                break;
            case ClientState.MenuScoresFinal:
                saveFile.FileName = "Final_Scoreboard_" + this.Client.ClientData.GalaxyData.SelectedGalaxy.FullWarFileName;
                break;
        }

        // Cancelling returns without writing. Otherwise the StreamWriter creates or overwrites the
        // chosen file, and the using declaration disposes it once the text is written.
        if (saveFile.ShowDialog() != true) return;
        using StreamWriter saveWriter = new StreamWriter(saveFile.FileName);
        await saveWriter.WriteAsync(this.Info.Text);
    }

    /// <summary>
    /// Maps each view back to its parent menu: global views go to MenuGlobalMain, economic reports
    /// to MenuPlanetaryManagementMenu, every scoreboard view to MenuTeamsAndScores, and anything
    /// else, such as MenuGalaxyInfo, to MenuGalaxyMain.
    /// </summary>
    private async Task Close()
    {
        switch (this._clientState)
        {
            case ClientState.MenuGlobalArchivedGalaxy:
            case ClientState.MenuGlobalOnline:
                await this.Client.ChangeState(this, ClientState.MenuGlobalMain, string.Empty);
                break;
            case ClientState.MenuPlanetaryManagementEconomicReport:
            case ClientState.MenuPlanetaryManagementEconomicReportAll:
                await this.Client.ChangeState(this, ClientState.MenuPlanetaryManagementMenu, string.Empty);
                break;
            case ClientState.MenuScoresLeaderboard:
            case ClientState.MenuScoresPlayers:
            case ClientState.MenuScoresTeams:
            case ClientState.MenuScoresPlayer:
            case ClientState.MenuScoresTeam:
            case ClientState.MenuScoresFinal:
                await this.Client.ChangeState(this, ClientState.MenuTeamsAndScores, string.Empty);
                break;
            default:
                await this.Client.ChangeState(this, ClientState.MenuGalaxyMain, string.Empty);
                break;
        }
    }
    #endregion
    #endregion

    #region events
    private async void CloseClick(object sender, RoutedEventArgs e) => await this.Close();

    private async void ExportClick(object sender, RoutedEventArgs e) => await this.SaveDialog();

    private async void CustomButtonClick(object sender, RoutedEventArgs e)
    {
        // The button is disabled and the text cleared before the first await, so a second click
        // cannot start another request while the service call runs; nothing in this method enables
        // the button again.
        this.CustomButton.IsEnabled = false;
        this.Info.Clear();

        switch (this._clientState)
        {
            case ClientState.MenuGlobalOnline:
                string response = await this.Client.ClientData.FlightServiceClient.GetGlobalOnlineUsers();
                await this.Client.ChangeState(this, ClientState.MenuGlobalOnline, response);
                break;
            case ClientState.MenuScoresLeaderboard:
                // The leaderboard and the player list format the same GetScoreboardPlayers result,
                // each with its own generator and the selected galaxy.
                await this.Client.ChangeState(this, ClientState.MenuScoresLeaderboard,
                    GenerateScoreboardText.GenerateLeaderboard(this.Client.ClientData.GalaxyData.SelectedGalaxy, await this.Client.ClientData.FlightServiceClient.GetScoreboardPlayers()));
                break;
            case ClientState.MenuScoresPlayers:
                await this.Client.ChangeState(this, ClientState.MenuScoresPlayers,
                    GenerateScoreboardText.GenerateScoreboardPlayers(this.Client.ClientData.GalaxyData.SelectedGalaxy, await this.Client.ClientData.FlightServiceClient.GetScoreboardPlayers()));
                break;
            case ClientState.MenuScoresTeams:
                await this.Client.ChangeState(this, ClientState.MenuScoresTeams,
                    GenerateScoreboardText.GenerateScoreboardTeams(this.Client.ClientData.GalaxyData.SelectedGalaxy, await this.Client.ClientData.FlightServiceClient.GetScoreboardTeams()));
                break;
            case ClientState.MenuScoresPlayer:
                // The ThreePartId is passed on again so the refreshed view keeps its player; a
                // data item of any other type leaves the text cleared and the button disabled.
                if (this._dataItem is ThreePartId selectedPlayer)
                    await this.Client.ChangeState(this, ClientState.MenuScoresPlayer,
                        GenerateScoreboardText.GenerateScoreboardPlayer(this.Client.ClientData.GalaxyData.SelectedGalaxy, await this.Client.ClientData.FlightServiceClient.GetScoreboardPlayer(selectedPlayer.Number)), selectedPlayer);
                break;
            case ClientState.MenuScoresTeam:
                if (this._dataItem is ThreePartId selectedTeam)
                    await this.Client.ChangeState(this, ClientState.MenuScoresTeam,
                        GenerateScoreboardText.GenerateScoreboardTeam(this.Client.ClientData.GalaxyData.SelectedGalaxy, await this.Client.ClientData.FlightServiceClient.GetScoreboardTeam(selectedTeam.Number)), selectedTeam);
                break;
            case ClientState.MenuPlanetaryManagementEconomicReport:
                // Without a selected planetary base no report is fetched, and the view stays
                // cleared with the button disabled.
                if (this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase != null)
                {
                    await this.Client.ChangeState(this, ClientState.MenuPlanetaryManagementEconomicReport, await this.Client.ClientData.FlightServiceClient.GetEconomicReport(this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.PlanetId));
                }
                break;
            case ClientState.MenuPlanetaryManagementEconomicReportAll:
                await this.Client.ChangeState(this, ClientState.MenuPlanetaryManagementEconomicReportAll, await this.Client.ClientData.FlightServiceClient.GetAllEconomicReports());
                break;
        }
    }
    private async void InfoControlKeyUp(object sender, KeyEventArgs e)
    {
        // Only Escape is handled, and it takes the same path as the Close button.
        if (e.Key != Key.Escape) return;
        await this.Close();
    }
    #endregion
}
