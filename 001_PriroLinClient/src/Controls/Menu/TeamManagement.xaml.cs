/*
 * A WPF control for managing the player's own team. On load it fetches the member list from the
 * flight service client, binds it to the Players list view and fills the team handle and name
 * fields. Selecting a member enables the kick and permission buttons according to the local
 * player's control level compared with that member's flags. Each action calls the service, writes
 * a localized result to Status, then refetches the list. Clicking a column header sorts by that
 * column and marks the direction with an adorner.
 */
namespace PriroLin.Client.Controls.Menu;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Classes;
using Classes.Converters;
using Common.PlayerData;

/// <summary>
///   Interaction logic for TeamManagement.xaml
/// </summary>
public sealed partial class TeamManagement : UserControl
{
    /// <summary>
    /// Holds the last chosen member; clearing the selection returns early and does not reset it.
    /// </summary>
    private PlayerTeamInfo? _selectedPlayer;
    private Collection<PlayerTeamInfo> _teamList = [];
    /// <summary>
    /// Null until the first header click; SortColumn tests this before removing an old adorner.
    /// </summary>
    private GridViewColumnHeader _currentSortColumn = null!;
    private SortAdorner _currentAdorner = null!;

    /// <summary>
    /// Initializes a new instance of the TeamManagement class.
    /// </summary>
    public TeamManagement()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Resolved through the parent chain on every access.
    /// </summary>
    private Common.Client.IPriroLinClient Client => FrameworkElementExtensions.GetParentClient(this);

    /// <summary>
    /// Replaces the previous sort and adorner with one for this column. Clicking A gives ascending,
    /// A again descending, A a third time ascending, then B ascending.
    /// </summary>
    private void SortColumn(GridViewColumnHeader column)
    {
        if (_currentSortColumn != null!)
        {
            AdornerLayer.GetAdornerLayer(_currentSortColumn).Remove(_currentAdorner);
            Players.Items.SortDescriptions.Clear();
        }

        var newSortOrder = ListSortDirection.Ascending;

        if (Equals(_currentSortColumn, column))
        {
            // Toggle sorting order when clicking the same column
            if (_currentAdorner?.Direction == newSortOrder)
            {
                newSortOrder = ListSortDirection.Descending;
            }
        }

        // Remember current column
        _currentSortColumn = column;
        _currentAdorner = new SortAdorner(_currentSortColumn, newSortOrder);

        AdornerLayer.GetAdornerLayer(_currentSortColumn).Add(_currentAdorner);
        // The header's Uid is used as the sort property name, so it must match a property of the
        // bound items.
        Players.Items.SortDescriptions.Add(new SortDescription(column.Uid, newSortOrder));
    }

    /// <summary>
    /// Not awaited by callers, so refreshes can overlap; a null result keeps the previously bound
    /// list.
    /// </summary>
    private async void UpdateTeamManagementList()
    {
        var teamList = await Client!.ClientData.FlightServiceClient.GetTeamManagementList();
        if (teamList != null)
        {
            _teamList = teamList;

            Players.DataContext = _teamList;
        }
    }

    private void PlayersSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (sender is ListView lv)
        {
            if (lv.SelectedIndex < 0) return;

            _selectedPlayer = lv.SelectedItem as PlayerTeamInfo;
            if (_selectedPlayer is null) return;

            Players.ScrollIntoView(Players.SelectedItem);

            // Enums compare by underlying value: kicking needs at least KickPlayers and a target
            // strictly below the local level, so peers and superiors cannot be kicked.
            KickPlayer.IsEnabled = Client!.ClientData.GalaxyData.PlayerStatusSelf.TeamControlLevel >= TeamControlFlags.KickPlayers &&
                _selectedPlayer.Flags < Client!.ClientData.GalaxyData.PlayerStatusSelf.TeamControlLevel;

            // The same strictly-below rule applies to changing permissions.
            ChangePlayerPermissions.IsEnabled = Client!.ClientData.GalaxyData.PlayerStatusSelf.TeamControlLevel >= TeamControlFlags.PromoteTeamMembersToCabinet &&
                _selectedPlayer.Flags < Client!.ClientData.GalaxyData.PlayerStatusSelf.TeamControlLevel;

        }
    }

    private void GridViewColumnHeaderClick(object sender, RoutedEventArgs e)
    {
        if (sender is GridViewColumnHeader column)
        {
            SortColumn(column);
        }
    }

    private async void ChangePlayerPermissionsClick(object sender, RoutedEventArgs e)
    {
        if (_selectedPlayer is not null)
        {
            var inputDialog = new InputDialog(InputDialog.InputType.TeamPermission, $"{_selectedPlayer.Id} ({_selectedPlayer.Handle})", Common.Resources.Text.Strings.SelectPermissionLevel, (int)_selectedPlayer.Flags);
            inputDialog.ShowDialog();
            // A dialog that was not validated leaves the member and the list untouched.
            if (inputDialog.Validated == false) return;
            var converter = new TeamControlFlagsConverter();
            // If the selected item does not convert back to TeamControlFlags, nothing is sent and
            // the list is not refreshed.
            var result = converter.ConvertBack(inputDialog.Input.SelectedItem, typeof(TeamControlFlags), default!, default!);
            var flags = default(TeamControlFlags);
            if (result is TeamControlFlags f)
            {
                flags = f;
                Status.Text = await Client!.ClientData.FlightServiceClient.UpdatePlayerTeamPermission(_selectedPlayer.Id, flags) ?
                    $"{Common.Resources.Text.Strings.PermissionsFor} {_selectedPlayer.Id} ({_selectedPlayer.Handle}) {Common.Resources.Text.Strings.Updated.ToLower()}." :
                    Common.Resources.Text.Strings.PermissionUpdateFailed;

                UpdateTeamManagementList();
            }
        }
    }

    private async void KickPlayerClick(object sender, RoutedEventArgs e)
    {
        if (_selectedPlayer is not null)
        {
            var inputDialog = new InputDialog(InputDialog.InputType.YesNo, Common.Resources.Text.Strings.KickPlayer, $"{Common.Resources.Text.Strings.AreYouSureYouWantToKick} {_selectedPlayer.Id} ({_selectedPlayer.Handle}) {Common.Resources.Text.Strings.FromYourTeam.ToLower()}?");
            inputDialog.ShowDialog();
            if (inputDialog.Validated == false) return;
            // Only Success counts; every other result shows the generic failure text.
            Status.Text = await Client!.ClientData.FlightServiceClient.KickMember(_selectedPlayer.Id) == Common.FlightService.TeamManagementResult.Success ?
                $"{_selectedPlayer.Id} ({_selectedPlayer.Handle}) {Common.Resources.Text.Strings.HasBeenKickedFromTheTeam.ToLower()}." :
                Common.Resources.Text.Strings.PlayerKickFailed;
            UpdateTeamManagementList();
        }
    }

    private async void UpdateTeamInfoClick(object sender, RoutedEventArgs e)
    {
        // The text fields are sent as typed, with no local checks.
        Status.Text = await Client!.ClientData.FlightServiceClient.UpdateTeamInfo(TeamHandle.Text, TeamName.Text) ?
            Common.Resources.Text.Strings.UpdateSuccessful : Common.Resources.Text.Strings.UpdateFailed;

        UpdateTeamManagementList();
    }

    private async void TeamManagementLoaded(object sender, RoutedEventArgs e)
    {
        // Not awaited, so the list loads alongside the team lookup below.
        UpdateTeamManagementList();

        var teamThreePartId = await Client!.ClientData.FlightServiceClient.GetTeamThreePartId(Client!.ClientData.GalaxyData.PlayerStatusSelf.TeamId);

        if (teamThreePartId is not null)
        {
            TeamHandle.Text = teamThreePartId.Handle;
            TeamName.Text = teamThreePartId.Name;

            // TeamInfo is enabled only here, and only when the team lookup returned data and the
            // level allows updating team info.
            if (Client!.ClientData.GalaxyData.PlayerStatusSelf.TeamControlLevel >= TeamControlFlags.UpdateTeamInfo) TeamInfo.IsEnabled = true;
        }
    }
}
