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
    private readonly object? _dataItem;
    private readonly ClientState _clientState;

    public InfoControl(ClientState clientState, string? input, object? dataItem)
    {
        this.InitializeComponent();
        this.Info.Text = input;
        this._dataItem = dataItem;
        this._clientState = clientState;
        // The two three-part views need a ThreePartId data item; without one the control switches
        // straight to the scoreboard choice screen.
        if (clientState is ClientState.ThreePartManagerShow or ClientState.ThreePartScoreShow)
        {
            if (this._dataItem == null) this.Client.ChangeState(this, ClientState.ScoreboardShowChoice, string.Empty);
        }
        // Refresh is offered only for states that can be fetched again. The two range checks
        // depend on the declared order of ClientState values, so reordering the enum changes which
        // views show the button.
        if (clientState == ClientState.GlobalOnlineUsers
            || clientState is >= ClientState.EconomicReport and <= ClientState.EconomicReports
            || clientState is >= ClientState.ScoreboardShowLeaderboard and <= ClientState.ThreePartScoreShow)
        {
            this.CustomButton.Content = Strings.Refresh;
            this.CustomButton.Visibility = Visibility.Visible;
        }
    }

    #region interface for xaml

    private IPriroLinClient Client => this.GetParentClient();

    #region logic
    /// <summary>
    /// The default file name depends on the view. Most names carry a timestamp so repeated exports
    /// do not collide. Archived, galaxy info and final scoreboard names use only the galaxy file
    /// name.
    /// </summary>
    private async Task SaveDialog()
    {
        SaveFileDialog saveFile = new SaveFileDialog
        {
            InitialDirectory = this.GetParentClient().BaseDataPath,
            RestoreDirectory = true,
            DefaultExt = ".txt",
            Filter = "Text documents (.txt)|*.txt"
        };
        switch (this._clientState)
        {
            case ClientState.GlobalOnlineUsers:
                saveFile.FileName = string.Format("GlobalOnlineUsers_{0}", Dates.FileTimestamp);
                break;
            case ClientState.ArchivedScoreboard:
                // If the data item is not an ArchivedGalaxy, the file name is left empty and the
                // user must type one.
                if (this._dataItem is ArchivedGalaxy selectedArchivedGalaxy) saveFile.FileName = string.Format("FinalGalaxyScoreboard_{0}", selectedArchivedGalaxy.FullWarFileName);
                break;
            case ClientState.GalaxyInfo:
                saveFile.FileName = "GalaxyInfo_" + this.Client.ClientData.GalaxyData.SelectedGalaxy.FullWarFileName;
                break;
            case ClientState.EconomicReport:
                // With no selected planetary base there is no planet id to use, so the name is
                // left empty.
                if (this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase != null)
                {
                    saveFile.FileName = $"EconomicReport_{this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.PlanetId}_{this.Client.ClientData.GalaxyData.SelectedGalaxy.FullWarFileName}_{Dates.FileTimestamp}";
                }
                break;
            case ClientState.EconomicReports:
                saveFile.FileName = "EconomicReports_all_" + this.Client.ClientData.GalaxyData.SelectedGalaxy.FullWarFileName + "_" + Dates.FileTimestamp;
                break;
            case ClientState.ScoreboardShowLeaderboard:
                saveFile.FileName = "Scoreboard_" + this.Client.ClientData.GalaxyData.SelectedGalaxy.FullWarFileName + "_Leaderboard_" + Dates.FileTimestamp;
                break;
            case ClientState.ScoreboardShowPlayers:
                saveFile.FileName = "Scoreboard_" + this.Client.ClientData.GalaxyData.SelectedGalaxy.FullWarFileName + "_Players_" + Dates.FileTimestamp;
                break;
            case ClientState.ScoreboardShowTeams:
                saveFile.FileName= "Scoreboard_" + this.Client.ClientData.GalaxyData.SelectedGalaxy.FullWarFileName + "_Teams_" + Dates.FileTimestamp;
                break;
            case ClientState.ThreePartManagerShow:
                if (this._dataItem is ThreePartId selectedPlayer) saveFile.FileName= $"Scoreboard_{this.Client.ClientData.GalaxyData.SelectedGalaxy.FullWarFileName}_{selectedPlayer.Number}_{Dates.FileTimestamp}";
                break;
            case ClientState.ThreePartScoreShow:
                if (this._dataItem is ThreePartId selectedTeam) saveFile.FileName = $"Scoreboard_{this.Client.ClientData.GalaxyData.SelectedGalaxy.FullWarFileName}_Team_{selectedTeam.Number}_{Dates.FileTimestamp}";
                break;
            case ClientState.ScoreboardShowFinal:
                saveFile.FileName = "Final_Scoreboard_" + this.Client.ClientData.GalaxyData.SelectedGalaxy.FullWarFileName;
                break;
        }

        // A cancelled save dialog writes nothing. The StreamWriter overwrites an existing file of
        // the same name.
        if (saveFile.ShowDialog() != true) return;
        using StreamWriter saveWriter = new StreamWriter(saveFile.FileName);
        await saveWriter.WriteAsync(this.Info.Text);
    }

    /// <summary>
    /// Close goes back to the screen each view was opened from. Any state not listed, such as
    /// GalaxyInfo, returns to the in-galaxy menu.
    /// </summary>
    private async Task Close()
    {
        switch (this._clientState)
        {
            case ClientState.ArchivedScoreboard:
            case ClientState.GlobalOnlineUsers:
                await this.Client.ChangeState(this, ClientState.GlobalMainMenu, string.Empty);
                break;
            case ClientState.EconomicReport:
            case ClientState.EconomicReports:
                await this.Client.ChangeState(this, ClientState.PlanetaryManagement, string.Empty);
                break;
            case ClientState.ScoreboardShowLeaderboard:
            case ClientState.ScoreboardShowPlayers:
            case ClientState.ScoreboardShowTeams:
            case ClientState.ThreePartManagerShow:
            case ClientState.ThreePartScoreShow:
            case ClientState.ScoreboardShowFinal:
                await this.Client.ChangeState(this, ClientState.ScoreboardShowChoice, string.Empty);
                break;
            default:
                await this.Client.ChangeState(this, ClientState.InGalaxyMenu, string.Empty);
                break;
        }
    }
    #endregion
    #endregion

    #region events
    private async void CloseClick(object sender, RoutedEventArgs e) => await this.Close();

    private async void ExportClick(object sender, RoutedEventArgs e) => await this.SaveDialog();

    /// <summary>
    /// The button is disabled and the text cleared while the request runs. Each case then calls
    /// ChangeState with the fresh text, which rebuilds the view rather than reusing this control. A
    /// case that does nothing, such as a missing data item, leaves the button disabled and the text
    /// empty.
    /// </summary>
    private async void CustomButtonClick(object sender, RoutedEventArgs e)
    {
        this.CustomButton.IsEnabled = false;
        this.Info.Clear();

        switch (this._clientState)
        {
            case ClientState.GlobalOnlineUsers:
                string response = await this.Client.ClientData.FlightServiceClient.GetGlobalOnlineUsers();
                await this.Client.ChangeState(this, ClientState.GlobalOnlineUsers, response);
                break;
            case ClientState.ScoreboardShowLeaderboard:
                await this.Client.ChangeState(this, ClientState.ScoreboardShowLeaderboard,
                    GenerateScoreboardText.GenerateLeaderboard(this.Client.ClientData.GalaxyData.SelectedGalaxy, await this.Client.ClientData.FlightServiceClient.GetScoreboardPlayers()));
                break;
            case ClientState.ScoreboardShowPlayers:
                await this.Client.ChangeState(this, ClientState.ScoreboardShowPlayers,
                    GenerateScoreboardText.GenerateScoreboardPlayers(this.Client.ClientData.GalaxyData.SelectedGalaxy, await this.Client.ClientData.FlightServiceClient.GetScoreboardPlayers()));
                break;
            case ClientState.ScoreboardShowTeams:
                await this.Client.ChangeState(this, ClientState.ScoreboardShowTeams,
                    GenerateScoreboardText.GenerateScoreboardTeams(this.Client.ClientData.GalaxyData.SelectedGalaxy, await this.Client.ClientData.FlightServiceClient.GetScoreboardTeams()));
                break;
            case ClientState.ThreePartManagerShow:
                if (this._dataItem is ThreePartId selectedPlayer)
                    await this.Client.ChangeState(this, ClientState.ThreePartManagerShow,
                        GenerateScoreboardText.GenerateScoreboardPlayer(this.Client.ClientData.GalaxyData.SelectedGalaxy, await this.Client.ClientData.FlightServiceClient.GetScoreboardPlayer(selectedPlayer.Number)), selectedPlayer);
                break;
            case ClientState.ThreePartScoreShow:
                if (this._dataItem is ThreePartId selectedTeam)
                    await this.Client.ChangeState(this, ClientState.ThreePartScoreShow,
                        GenerateScoreboardText.GenerateScoreboardTeam(this.Client.ClientData.GalaxyData.SelectedGalaxy, await this.Client.ClientData.FlightServiceClient.GetScoreboardTeam(selectedTeam.Number)), selectedTeam);
                break;
            case ClientState.EconomicReport:
                if (this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase != null)
                {
                    await this.Client.ChangeState(this, ClientState.EconomicReport, await this.Client.ClientData.FlightServiceClient.GetEconomicReport(this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.PlanetId));
                }
                break;
            case ClientState.EconomicReports:
                await this.Client.ChangeState(this, ClientState.EconomicReports, await this.Client.ClientData.FlightServiceClient.GetAllEconomicReports());
                break;
        }
    }
    private async void InfoControlKeyUp(object sender, KeyEventArgs e)
    {
        if (e.Key != Key.Escape) return;
        await this.Close();
    }
    #endregion
}
