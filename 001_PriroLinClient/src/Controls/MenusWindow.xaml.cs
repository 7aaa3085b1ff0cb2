/*
 * Hosts the out-of-game menu screens in one reusable window that swaps a single content control
 * per menu state. ShowMenu maps a top-level menu to a state, and ChangeState disposes the current
 * content, builds the matching control and sets the title. The window starts hidden, and a user
 * close only hides it, so it can be shown again. A real close happens only through Dispose, which
 * sets a flag that the Closing handler checks first.
 */
using PriroLin.Client.Classes;
using PriroLin.Client.Controls.Menu;
using PriroLin.Client.Controls.Menu.PlanetaryManagement;
using PriroLin.Common.Client;
using System.ComponentModel;
using System.Windows;

namespace PriroLin.Client.Controls;

internal partial class MenusWindow : Window, IMenusWindow
{
    internal MenusWindow()
    {
        InitializeComponent();

        // Stays hidden until ShowMenu or ChangeState calls Show.
        Visibility = Visibility.Hidden;
    }

    /// <summary>
    /// Static, so one value is shared by every instance; ChangeState overwrites it on each switch.
    /// </summary>
    internal static ClientState State { get; set; }

    /// <summary>
    /// Set only by Dispose; tells the Closing handler to let the window really close instead of
    /// hiding it.
    /// </summary>
    private bool _dispose;

    private PriroLinClient Client => this.GetParentClient();

    public void Dispose()
    {
        // The flag must be set before Close, or the Closing handler would cancel the close.
        _dispose = true;
        Close();
    }

    public async Task ShowMenu(MainMenu menu)
    {
        switch (menu)
        {
            case MainMenu.MessageCenter:
                await ChangeState(ClientState.MenuGalaxyMessageCenter, string.Empty, null);
                break;

            case MainMenu.PlanetaryManagement:
                await ChangeState(ClientState.MenuPlanetaryManagementMenu, string.Empty, null);
                break;

            case MainMenu.TeamsAndScores:
                await ChangeState(ClientState.MenuTeamsAndScores, string.Empty, null);
                break;

            // Any menu value not listed above opens the galaxy main menu.
            default:
                await ChangeState(ClientState.MenuGalaxyMain, string.Empty, null);
                break;
        }

        Show();
        Focus();
    }

    /// <summary>
    /// Runs synchronously and returns a completed task. info and dataItem are used only by the
    /// send-message and info states.
    /// </summary>
    public Task ChangeState(ClientState newState, string info, object? dataItem)
    {
        State = newState;

        // Clearing the panel does not dispose its children, so disposable controls are released
        // here first.
        foreach (IDisposable d in MainContent.Children.OfType<IDisposable>())
        {
            d?.Dispose();
        }

        MainContent.Children.Clear();

        switch (newState)
        {
            case ClientState.MenuChangeHandle:
                // No title is set here, so the previous title, suffix included, stays.
                MainContent.Children.Add(new ChangeHandle());
                break;

            case ClientState.MenuChangeCommunicationPreferences:
                MainContent.Children.Add(new ChangeCommunicationPreferences());
                Title = "Galaxy Communication Preferences";
                break;

            case ClientState.MenuGalaxyMain:
                MainContent.Children.Add(new GalaxyMain());
                Title = "Galaxy Main Menu";
                break;

            case ClientState.MenuPlanetaryManagementMenu:
                MainContent.Children.Add(new PlanetaryManagementMenu());
                Title = AppendPlanetToTitle("Planetary Management");
                break;

            case ClientState.MenuPlanetaryManagementSelectColony:
                MainContent.Children.Add(new SelectColony());
                Title = "Select a colony";
                break;

            case ClientState.MenuPlanetaryManagementOperations:
                MainContent.Children.Add(new Operations());
                Title = AppendPlanetToTitle("Planetary Management - Operations");
                break;

            case ClientState.MenuPlanetaryManagementLabor:
                MainContent.Children.Add(new Labor());
                Title = AppendPlanetToTitle("Planetary Management - Labor");
                break;

            case ClientState.MenuPlanetaryManagementStockpiles:
                MainContent.Children.Add(new Stockpiles());
                Title = AppendPlanetToTitle("Planetary Management - Stockpiles");
                break;

            case ClientState.MenuPlanetaryManagementShipyards:
                MainContent.Children.Add(new Shipyards());
                Title = AppendPlanetToTitle("Planetary Management - Shipyards");
                break;

            case ClientState.MenuGalaxyMessageCenter:
                MainContent.Children.Add(new GalaxyMessageCenter());
                Title = "Message Center";
                break;

            case ClientState.MenuSendMessage:
                // When dataItem is not a SendMessageBase, the panel stays empty and the previous
                // title is kept.
                if (dataItem is SendMessageBase sendMessageBase)
                {
                    MainContent.Children.Add(new SendMessage(sendMessageBase));
                    Title = "Send a message";
                }
                break;

            case ClientState.MenuTeamsAndScores:
                MainContent.Children.Add(new TeamsAndScores());
                Title = "Teams and Scores";
                break;

            case ClientState.MenuTeamManagement:
                MainContent.Children.Add(new TeamManagement());
                Title = "Team Management";
                break;

            // These states share one InfoControl, which decides its content from the state, info
            // and dataItem; the title is left unchanged.
            case ClientState.MenuGalaxyInfo:
            case ClientState.MenuPlanetaryManagementEconomicReport:
            case ClientState.MenuPlanetaryManagementEconomicReportAll:
            case ClientState.MenuScoresLeaderboard:
            case ClientState.MenuScoresPlayers:
            case ClientState.MenuScoresTeams:
            case ClientState.MenuScoresPlayer:
            case ClientState.MenuScoresTeam:
            case ClientState.MenuScoresFinal:
                MainContent.Children.Add(new InfoControl(newState, info, dataItem));
                break;
        }

        // The "[You" check keeps a kept-over title from getting the suffix twice. For example,
        // "Message Center" becomes "Message Center [You are still in Flight!]" when the client
        // state is not GalaxyRadioRoom.
        if (!Title.Contains("[You"))
        {
            Title += $" [You are still in {(this.Client.ClientData.State == ClientState.GalaxyRadioRoom ? "Radio Room" : "Flight")}!]";
        }

        Show();
        // Restores a minimized window so that the new screen can be seen.
        if (WindowState == WindowState.Minimized)
        {
            WindowState = WindowState.Normal;
        }
        Focus();
        return Task.CompletedTask;
    }

    public async Task UpdateMessageButton()
    {
        // Searches each top-level child's name scope for an element named GalaxyBottomButtons.
        // Children without one give null, which OfType drops.
        var bottomButtons = MainContent.Children.OfType<FrameworkElement>().Select(fe => fe.FindName("GalaxyBottomButtons")).OfType<GalaxyBottomButtons>();

        foreach (GalaxyBottomButtons buttons in bottomButtons)
        {
            await buttons.UpdateMessageButton();
        }
    }

    /// <summary>
    /// Adds the selected planet's id in parentheses, such as "Planetary Management (id)"; without a
    /// selection the title is returned unchanged.
    /// </summary>
    private string AppendPlanetToTitle(string currentTitle)
    {
        if (Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase != null)
        {
            currentTitle += $" ({Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.PlanetId})";
        }

        return currentTitle;
    }

    private void HandleScreenSize()
    {
        // Keeps the size when the window fits the work-area height; otherwise it is maximized.
        if (SystemParameters.WorkArea.Height >= Height)
        {
            return;
        }
        WindowState = WindowState.Maximized;
    }

    private void MenusWindowLoaded(object sender, RoutedEventArgs e)
    {
        HandleScreenSize();

        // A window shorter than the client takes both the client's height and width.
        if (Height < Client.Height)
        {
            Height = Client.Height;
            Width = Client.Width;
        }
    }

    private void MenusWindowClosing(object? sender, CancelEventArgs e)
    {
        // During Dispose, the close goes ahead without cleanup.
        if (_dispose)
        {
            return;
        }
        foreach (IDisposable d in MainContent.Children.OfType<IDisposable>())
        {
            d?.Dispose();
        }

        MainContent.Children.Clear();

        Visibility = Visibility.Hidden;

        // Cancelling turns the user's close into a hide, so the same window can be reused later;
        // its content has already been disposed and cleared.
        e.Cancel = true;
    }
}
