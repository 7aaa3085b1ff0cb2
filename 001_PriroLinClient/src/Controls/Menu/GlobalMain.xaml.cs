/*
 * Backs the global menu a player sees before entering a galaxy. Each of seven actions can be
 * started by its button or by the matching digit key. Each action ends by asking the parent client
 * to change state, sometimes after a flight service call whose text result becomes the next view's
 * input. The constructor resets the client's data path to the global root. Logging off disconnects
 * first and then shuts the application down.
 */
namespace PriroLin.Client.Controls.Menu;

using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using PriroLin.Client.Classes;
using PriroLin.Common.Client;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.Resources.Text;

/// <summary>
/// Interaction logic for GlobalMain.xaml
/// </summary>
internal sealed partial class GlobalMain
{
    public GlobalMain()
    {
        this.InitializeComponent();
        // Sets the data path to the bare global Id, the same root that LoadingGalaxyData later
        // extends with a per-galaxy folder, so building this menu drops any galaxy subfolder.
        this.Client.CurrentDataPath = this.Client.ClientData.GlobalData.GlobalSelf.Id.ToString();
    }

    #region interface for xaml

    /// <summary>
    /// Resolved anew through GetParentClient on every access rather than cached.
    /// </summary>
    private IPriroLinClient Client => this.GetParentClient();

    #region logic
    private async Task SelectGalaxy() => await this.Client.ChangeState(this, ClientState.MenuSelectGalaxy, string.Empty);

    private async Task ShowUsers()
    {
        string res = await this.Client.ClientData.FlightServiceClient.GetGlobalOnlineUsers();
        // The online users text from the service passes unchanged as the input text of the
        // MenuGlobalOnline view.
        await this.Client.ChangeState(this, ClientState.MenuGlobalOnline, res);
    }

    private async Task EnterRadioRoom()
    {
        bool ok = await this.Client.ClientData.FlightServiceClient.EnterGlobalRadioRoom();
        // A refused entry leaves the menu as it is, with no message shown.
        if (!ok) return;

        // A nonzero GalaxyId means the input box was last tagged with a galaxy, so it is cleared
        // with "CLS" before the global radio room opens; a box already at zero is kept.
        if (this.Client.UI.InputBox.GalaxyId != 0) await this.Client.UI.InputBox.Clear("CLS");
        await this.Client.ChangeState(this, ClientState.GlobalRadioRoom, string.Empty);
    }

    private async Task ManageGlobalPlayerInfo() => await this.Client.ChangeState(this, ClientState.MenuChangeHandle, string.Empty);

    private async Task ManageGlobalCommunicationPreferences() => await this.Client.ChangeState(this, ClientState.MenuChangeCommunicationPreferences, string.Empty);

    private async Task ViewArchivedScores()
    {
        InputDialog dlg = new InputDialog(InputDialog.InputType.ArchivedGalaxyList, Strings.ViewArchivedScores,
            Strings.Label_SelectAGalaxy);
        dlg.ShowDialog();
        // When Validated is false, the else branch re-enters MenuGlobalMain without fetching any
        // scoreboard.
        if (dlg.Validated)
        {
            ArchivedGalaxy? selectedGalaxy = (ArchivedGalaxy)dlg.Input.SelectedItem;
            string res = await this.Client.ClientData.FlightServiceClient.GetArchivedGalaxyScoreboard(selectedGalaxy.Id);
            // The chosen galaxy travels as the data item, so InfoControl can build the export file
            // name from its FullWarFileName.
            await this.Client.ChangeState(this, ClientState.MenuGlobalArchivedGalaxy, res, selectedGalaxy);
        }
        else await this.Client.ChangeState(this, ClientState.MenuGlobalMain, string.Empty);
    }

    private async Task LogOff()
    {
        // The disconnect is awaited before Shutdown, so it finishes before the application is told
        // to exit.
        await this.Client.ClientData.FlightServiceClient.LocalDisconnect();
        Application.Current.Shutdown();
    }
    #endregion
    #endregion

    #region events
    private async void SelectGalaxyClick(object sender, RoutedEventArgs e) => await this.SelectGalaxy();

    private async void ShowUsersClick(object sender, RoutedEventArgs e) => await this.ShowUsers();

    private async void EnterRadioRoomClick(object sender, RoutedEventArgs e) => await this.EnterRadioRoom();

    private async void ManageGlobalPlayerInfoClick(object sender, RoutedEventArgs e) => await this.ManageGlobalPlayerInfo();

    private async void ManageGlobalCommunicationPreferencesClick(object sender, RoutedEventArgs e) => await this.ManageGlobalCommunicationPreferences();

    private async void ViewArchivedScoresClick(object sender, RoutedEventArgs e) => await this.ViewArchivedScores();

    private async void LogOffClick(object sender, RoutedEventArgs e) => await this.LogOff();

    /// <summary>
    /// Keys 1 to 7, on either the main row or the numeric keypad, mirror the seven buttons in
    /// order; any other key is ignored.
    /// </summary>
    private async void MenuGlobalMainKeyUp(object sender, KeyEventArgs e)
    {
        switch (e.Key)
        {
            case Key.D1:
            case Key.NumPad1:
                await this.SelectGalaxy();
                break;
            case Key.D2:
            case Key.NumPad2:
                await this.ShowUsers();
                break;
            case Key.D3:
            case Key.NumPad3:
                await this.EnterRadioRoom();
                break;
            case Key.D4:
            case Key.NumPad4:
                await this.ManageGlobalPlayerInfo();
                break;
            case Key.D5:
            case Key.NumPad5:
                await this.ManageGlobalCommunicationPreferences();
                break;
            case Key.D6:
            case Key.NumPad6:
                await this.ViewArchivedScores();
                break;
            case Key.D7:
            case Key.NumPad7:
                await this.LogOff();
                break;
        }
    }
    #endregion
}
