using System.Windows;
using System.Windows.Controls;
using PriroLin.Client.Classes;
using PriroLin.Common.Client;

namespace PriroLin.Client.Controls.Menu;

/// <summary>
/// The bar under the galaxy menus that moves between them. It asks the client for each screen, so
/// it works the same in the main window and in the MenusWindow.
/// </summary>
internal sealed partial class GalaxyBottomButtons : UserControl
{
    public GalaxyBottomButtons()
    {
        InitializeComponent();
    }

    private IPriroLinClient Client => this.GetParentClient();

    /// <summary>
    /// The message button shows how many of the galaxy's messages are unread, in bold while there
    /// are any.
    /// </summary>
    public Task UpdateMessageButton()
    {
        int unread = Client.ClientData.GalaxyData.Messages.Count(m => !m.MarkedAsRead);
        MessageCenterButton.Content = unread > 0 ? $"Message Center ({unread} new)" : "Message Center";
        MessageCenterButton.FontWeight = unread > 0 ? FontWeights.Bold : FontWeights.Normal;
        return Task.CompletedTask;
    }

    private async void GalaxyBottomButtonsLoaded(object sender, RoutedEventArgs e) => await UpdateMessageButton();

    private async void GalaxyMainClick(object sender, RoutedEventArgs e) => await Client.ChangeState(this, ClientState.MenuGalaxyMain);

    private async void PlanetaryManagementClick(object sender, RoutedEventArgs e) => await Client.ChangeState(this, ClientState.MenuPlanetaryManagementMenu);

    private async void MessageCenterClick(object sender, RoutedEventArgs e) => await Client.ChangeState(this, ClientState.MenuGalaxyMessageCenter);

    private async void TeamsAndScoresClick(object sender, RoutedEventArgs e) => await Client.ChangeState(this, ClientState.MenuTeamsAndScores);
}
