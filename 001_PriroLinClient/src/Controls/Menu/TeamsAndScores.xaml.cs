/*
 * Team actions and scoreboard views for the selected galaxy. UpdateList reads the player's own
 * status and the galaxy's ManagedTeams flag, then sets up three action buttons. Each setter stores
 * the button's enabled state, its label text and an Action value in the label's Tag. The click
 * handlers read that Tag back to decide which flight-service call to make. Scoreboard views fetch
 * data from the server, turn it into text with GenerateScoreboardText and hand it to
 * Client.ChangeState. Team-action results go through HandleResponse, and the number keys 1 to 9
 * call the same paths as the buttons.
 */
using System;
using System.CodeDom.Compiler;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PriroLin.Client.Classes;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.FlightService;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.Resources.Text;

namespace PriroLin.Client.Controls.Menu {
    /// <summary>
    /// Interaction logic for TeamsAndScores.xaml
    /// </summary>
    internal sealed partial class TeamsAndScores : UserControl {
        public TeamsAndScores() {
            this.InitializeComponent();
        }

        /// <summary>
        /// Resolved through GetParentClient on every access rather than cached, so each use looks
        /// up the parent client again.
        /// </summary>
        private IPriroLinClient Client => this.GetParentClient();

        /// <summary>
        /// Picks one of three button layouts from the player's own status, then, once the flight
        /// has ended, disables all three team actions and enables the final scoreboard. The work is
        /// synchronous, so a completed task is returned. Example: TeamId 0 in a galaxy without
        /// managed teams gives enabled "request to join" and "create team" buttons and a disabled
        /// invite button.
        /// </summary>
        public Task UpdateList() {
            // A TeamId equal to the player's own Id is the case that offers disbanding. Joining,
            // disbanding and inviting are switched off when the galaxy uses managed teams, but
            // team management stays enabled.
            if(this.Client.ClientData.GalaxyData.PlayerStatusSelf.TeamId == this.Client.ClientData.GalaxyData.PlayerStatusSelf.Id) {
                this.SetJoinLeaveDisband(
                    !this.Client.ClientData.GalaxyData.SelectedGalaxy.ManagedTeams,
                    Strings.DisbandTeam,
                    Action.DisbandTeam
                );
                this.SetSendInviteToPlayer(
                    !this.Client.ClientData.GalaxyData.SelectedGalaxy.ManagedTeams
                );
                this.SetCreateManageTeam(
                    true,
                    Strings.TeamManagement,
                    Action.ManageTeam
                );
            } else if(this.Client.ClientData.GalaxyData.PlayerStatusSelf.TeamId > 0) {
                // Any other positive TeamId means the player belongs to someone else's team, so
                // the first button offers leaving instead of disbanding.
                this.SetJoinLeaveDisband(
                    !this.Client.ClientData.GalaxyData.SelectedGalaxy.ManagedTeams,
                    Strings.LeaveTeam,
                    Action.LeaveTeam
                );
                this.SetCreateManageTeam(
                    true,
                    Strings.TeamManagement,
                    Action.ManageTeam
                );
                // Members invite only when their control level is above a plain member's (None);
                // a plain member is not enough. Even then, inviting stays off in galaxies with
                // managed teams.
                if(this.Client.ClientData.GalaxyData.PlayerStatusSelf.TeamControlLevel > TeamControlFlags.None) {
                    this.SetSendInviteToPlayer(
                        !this.Client.ClientData.GalaxyData.SelectedGalaxy.ManagedTeams
                    );
                } else {
                    this.SetSendInviteToPlayer(false);
                }
            } else {
                // TeamId of zero or below means no team: request-to-join and create-team are both
                // offered, and both are disabled in managed-team galaxies.
                this.SetJoinLeaveDisband(
                    !this.Client.ClientData.GalaxyData.SelectedGalaxy.ManagedTeams,
                    Strings.RequestToJoinTeam,
                    Action.RequestJoin
                );
                this.SetCreateManageTeam(
                    !this.Client.ClientData.GalaxyData.SelectedGalaxy.ManagedTeams,
                    Strings.CreateTeam,
                    Action.CreateTeam
                );
                this.SetSendInviteToPlayer(false);
            }
            // FlightEnd at or after the current UTC time means the flight is still running, so the
            // layout chosen above stands.
            if(this.Client.ClientData.GalaxyData.SelectedGalaxy.FlightEnd >= DateTimeOffset.UtcNow) {
                return Task.CompletedTask;
            }
            // After the flight, the final scoreboard is enabled and every team action is turned
            // off.
            this.ViewFinalScoreboard.IsEnabled = true;
            this.ViewFinalScoreboardLabel.IsEnabled = true;
            // The current label text is kept, and the Tag is reset to None, which matches no case
            // in the click handler.
            this.SetJoinLeaveDisband(
                false,
                this.JoinLeaveDisbandLabel.Text,
                Action.None
            );
            this.SetCreateManageTeam(
                false,
                this.CreateChangeTeamLabel.Text,
                Action.None
            );
            this.SetSendInviteToPlayer(false);
            return Task.CompletedTask;
        }

        /// <summary>
        /// ConfigureAwait(true) keeps each continuation on the UI thread, which ChangeState and the
        /// dialogs need.
        /// </summary>
        private async void ViewLeaderboardClick(object sender, RoutedEventArgs e) {
            await this.GetLeaderboard().ConfigureAwait(true);
        }

        private async void ViewPlayersScoreboardClick(object sender, RoutedEventArgs e) {
            await this.GetScoreboardPlayers().ConfigureAwait(true);
        }

        private async void ViewTeamsScoreboardClick(object sender, RoutedEventArgs e) {
            await this.GetScoreboardTeams().ConfigureAwait(true);
        }

        private async void ViewPlayerScoreboardClick(object sender, RoutedEventArgs e) {
            await this.GetScoreboardPlayer().ConfigureAwait(true);
        }

        private async void ViewTeamScoreboardClick(object sender, RoutedEventArgs e) {
            await this.GetScoreboardTeam().ConfigureAwait(true);
        }

        private async void ViewFinalScoreboardClick(object sender, RoutedEventArgs e) {
            await this.GetScoreboardFinal().ConfigureAwait(true);
        }

        /// <summary>
        /// The IsEnabled check matters because the 7 key calls this handler directly, without going
        /// through the button.
        /// </summary>
        private async void JoinLeaveDisbandClick(object sender, RoutedEventArgs e) {
            if(!this.JoinLeaveDisband.IsEnabled) { return; }
            InputDialog? dialog;
            // The Tag was written by SetJoinLeaveDisband. A Tag that is not an Action, or is None,
            // leads to no action.
            if(this.JoinLeaveDisbandLabel.Tag is Action action) {
                switch(action) {
                    case Action.DisbandTeam:
                        // Disbanding and leaving both ask for a Yes/No confirmation before the
                        // server is contacted. Any other answer does nothing.
                        if(InputDialog.Show(InputDialog.InputType.YesNo, Strings.AreYouSureYouWantToDisband, Strings.DisbandTeam) == MessageBoxResult.Yes) {
                            this.HandleResponse(
                                await this.Client.ClientData.FlightServiceClient.DisbandTeam().ConfigureAwait(true),
                                action
                            );
                        }
                        break;
                    case Action.LeaveTeam:
                        if(InputDialog.Show(InputDialog.InputType.YesNo, Strings.AreYouSureYouWantToLeaveYourTeam, Strings.LeaveTeam) == MessageBoxResult.Yes) {
                            this.HandleResponse(
                                await this.Client.ClientData.FlightServiceClient.LeaveTeam().ConfigureAwait(true),
                                action
                            );
                        }
                        break;
                    case Action.RequestJoin:
                        // A Team-type InputDialog lets the player pick the team to ask to join.
                        // Nothing is sent unless the dialog reports Validated.
                        dialog = new(InputDialog.InputType.Team, Strings.SendRequest, Strings.Label_SelectATeamToSendARequestTo);
                        dialog.ShowDialog();
                        if(dialog.Validated) {
                            // The InputDialog's Input is expected to be a Selector whose
                            // SelectedItem is a ThreePartId; only its Number is sent to the
                            // server.
                            this.HandleResponse(
                                await this.Client.ClientData.FlightServiceClient.SendRequest(((ThreePartId)dialog.Input.SelectedItem).Number).ConfigureAwait(true),
                                action
                            );
                        }
                       break;
                }
            }
        }

        /// <summary>
        /// Same Tag-driven pattern as JoinLeaveDisbandClick. The IsEnabled guard covers the 8 key
        /// path.
        /// </summary>
        private async void CreateChangeTeamClick(object sender, RoutedEventArgs e) {
            if(!this.CreateChangeTeam.IsEnabled) { return; }
            CreateTeamDialog? dialog;
            if(this.CreateChangeTeamLabel.Tag is Action action) {
                switch(action) {
                    case Action.CreateTeam:
                        // The team handle and name are read straight from the dialog's text boxes,
                        // and only when the dialog reports Completed. The server's checks come
                        // back as InvalidTeamHandle or InvalidTeamName.
                        dialog = new CreateTeamDialog();
                        dialog.ShowDialog();
                        if(dialog.Completed) {
                            this.HandleResponse(
                                await this.Client.ClientData.FlightServiceClient.CreateTeam(dialog.TeamHandle.Text, dialog.TeamName.Text).ConfigureAwait(true),
                                action
                            );
                        }
                        break;
                    case Action.ManageTeam:
                        // Management makes no server call here; it only switches the client to the
                        // team-management menu.
                        await this.Client.ChangeState(
                            this,
                            ClientState.MenuTeamManagement
                        ).ConfigureAwait(true);
                        break;
                }
            }
        }

        /// <summary>
        /// The invite button carries no Action Tag, so Action.Invite is passed to HandleResponse
        /// explicitly. The IsEnabled guard covers the 9 key path.
        /// </summary>
        private async void SendInviteToPlayerClick(object sender, RoutedEventArgs e) {
            if(!this.SendInviteToPlayer.IsEnabled) { return; }
            InputDialog dialog = new(InputDialog.InputType.Player, Strings.InvitePlayer, Strings.Label_PleaseSelectAPlayerToInviteToYourTeam);
            dialog.ShowDialog();
            if(!dialog.Validated) { return; }
            this.HandleResponse(
                await this.Client.ClientData.FlightServiceClient.SendInvite(((ThreePartId)dialog.Input.SelectedItem).Number).ConfigureAwait(true),
                Action.Invite
            );
        }

        /// <summary>
        /// The button layout is built every time the control loads, since the XAML alone does not
        /// reflect the player's status. The returned task is already complete.
        /// </summary>
        private void UserControlLoaded(object sender, RoutedEventArgs e) {
            this.UpdateList();
        }

        /// <summary>
        /// Keys 1 to 6 open views and 7 to 9 trigger the team actions, on both the top-row digits
        /// and the number pad. Other keys are ignored.
        /// </summary>
        private async void MenuTeamsAndScoresKeyUp(object sender, KeyEventArgs e) {
            switch(e.Key) {
                case Key.D1: case Key.NumPad1:
                    await this.GetLeaderboard().ConfigureAwait(true);
                    break;
                case Key.D2: case Key.NumPad2:
                    await this.GetScoreboardPlayers().ConfigureAwait(true);
                    break;
                case Key.D3: case Key.NumPad3:
                    await this.GetScoreboardTeams().ConfigureAwait(true);
                    break;
                case Key.D4: case Key.NumPad4:
                    await this.GetScoreboardPlayer().ConfigureAwait(true);
                    break;
                case Key.D5: case Key.NumPad5:
                    await this.GetScoreboardTeam().ConfigureAwait(true);
                    break;
                case Key.D6: case Key.NumPad6:
                    await this.GetScoreboardFinal().ConfigureAwait(true);
                    break;
                case Key.D7: case Key.NumPad7:
                    // KeyEventArgs derives from RoutedEventArgs, so it can be passed to the click
                    // handlers. Their IsEnabled guards stop disabled actions.
                    this.JoinLeaveDisbandClick(sender, e);
                    break;
                case Key.D8: case Key.NumPad8:
                    this.CreateChangeTeamClick(sender, e);
                    break;
                case Key.D9: case Key.NumPad9:
                    this.SendInviteToPlayerClick(sender, e);
                    break;
            }
        }

        /// <summary>
        /// The leaderboard uses the same player scoreboard data as GetScoreboardPlayers but formats
        /// it with GenerateLeaderboard. The inner await fetches the data before ChangeState is
        /// called.
        /// </summary>
        private async Task GetLeaderboard() {
            await this.Client.ChangeState(
                this,
                ClientState.MenuScoresLeaderboard,
                GenerateScoreboardText.GenerateLeaderboard(this.Client.ClientData.GalaxyData.SelectedGalaxy, await this.Client.ClientData.FlightServiceClient.GetScoreboardPlayers().ConfigureAwait(true))
            ).ConfigureAwait(true);
        }

        /// <summary>
        /// Fetches the scoreboard for all players and shows it in the MenuScoresPlayers state.
        /// </summary>
        private async Task GetScoreboardPlayers() {
            await this.Client.ChangeState(
                this,
                ClientState.MenuScoresPlayers,
                GenerateScoreboardText.GenerateScoreboardPlayers(this.Client.ClientData.GalaxyData.SelectedGalaxy, await this.Client.ClientData.FlightServiceClient.GetScoreboardPlayers().ConfigureAwait(true))
            ).ConfigureAwait(true);
        }

        /// <summary>
        /// Fetches the scoreboard for all teams and shows it in the MenuScoresTeams state.
        /// </summary>
        private async Task GetScoreboardTeams() {
            await this.Client.ChangeState(
                this,
                ClientState.MenuScoresTeams,
                GenerateScoreboardText.GenerateScoreboardTeams(this.Client.ClientData.GalaxyData.SelectedGalaxy, await this.Client.ClientData.FlightServiceClient.GetScoreboardTeams().ConfigureAwait(true))
            ).ConfigureAwait(true);
        }

        /// <summary>
        /// Asks for a player first and returns quietly if the dialog is not validated. The chosen
        /// ThreePartId is passed to ChangeState as an extra argument along with the text. Only its
        /// Number goes to the server.
        /// </summary>
        private async Task GetScoreboardPlayer() {
            InputDialog dialog = new(InputDialog.InputType.Player, Strings.LookupPlayerScore, Strings.Label_PleaseSelectAPlayerToView);
            dialog.ShowDialog();
            if(!dialog.Validated) { return; }
            ThreePartId player = (ThreePartId)dialog.Input.SelectedItem;
            await this.Client.ChangeState(
                this,
                ClientState.MenuScoresPlayer,
                GenerateScoreboardText.GenerateScoreboardPlayer(this.Client.ClientData.GalaxyData.SelectedGalaxy, await this.Client.ClientData.FlightServiceClient.GetScoreboardPlayer(player.Number).ConfigureAwait(true)),
                player
            ).ConfigureAwait(true);
        }

        /// <summary>
        /// Same flow as GetScoreboardPlayer, using a Team-type dialog and the team scoreboard.
        /// </summary>
        private async Task GetScoreboardTeam() {
            InputDialog dialog = new(InputDialog.InputType.Team, Strings.LookupTeamScore, Strings.Label_PleaseSelectATeamToView);
            dialog.ShowDialog();
            if(!dialog.Validated) { return; }
            ThreePartId team = (ThreePartId)dialog.Input.SelectedItem;
            await this.Client.ChangeState(
                this,
                ClientState.MenuScoresTeam,
                GenerateScoreboardText.GenerateScoreboardTeam(this.Client.ClientData.GalaxyData.SelectedGalaxy, await this.Client.ClientData.FlightServiceClient.GetScoreboardTeam(team.Number).ConfigureAwait(true)),
                team
            ).ConfigureAwait(true);
        }

        /// <summary>
        /// ViewFinalScoreboard is enabled only by UpdateList once the flight has ended. This guard
        /// also stops the 6 key path before that point.
        /// </summary>
        private async Task GetScoreboardFinal() {
            if(!this.ViewFinalScoreboard.IsEnabled) { return; }
            await this.Client.ChangeState(
                this,
                ClientState.MenuScoresFinal,
                GenerateScoreboardText.GenerateScoreboardFinal(this.Client.ClientData.GalaxyData.SelectedGalaxy, await this.Client.ClientData.FlightServiceClient.GetScoreboardFinal().ConfigureAwait(true))
            ).ConfigureAwait(true);
        }

        /// <summary>
        /// Stored in the action labels' Tag properties and passed to HandleResponse to choose the
        /// success message. None marks a button with nothing to do.
        /// </summary>
        private enum Action : byte {
            None = 0,
            DisbandTeam = 1,
            LeaveTeam = 2,
            RequestJoin = 3,
            CreateTeam = 4,
            ManageTeam = 5,
            Invite = 6,
        }
        /// <summary>
        /// Sets the button and its label together so they never disagree on enabled state, and
        /// records the action that JoinLeaveDisbandClick will run.
        /// </summary>
        private void SetJoinLeaveDisband(bool enabled, string content, Action action) {
            this.JoinLeaveDisband.IsEnabled = enabled;
            this.JoinLeaveDisbandLabel.IsEnabled = enabled;
            this.JoinLeaveDisbandLabel.Text = content;
            this.JoinLeaveDisbandLabel.Tag = action;
        }
        /// <summary>
        /// Counterpart of SetJoinLeaveDisband for the create or manage button, which
        /// CreateChangeTeamClick reads.
        /// </summary>
        private void SetCreateManageTeam(bool enabled, string content, Action action) {
            this.CreateChangeTeam.IsEnabled = enabled;
            this.CreateChangeTeamLabel.IsEnabled = enabled;
            this.CreateChangeTeamLabel.Text = content;
            this.CreateChangeTeamLabel.Tag = action;
        }
        /// <summary>
        /// Changes only the enabled state; the invite button's text and action never vary.
        /// </summary>
        private void SetSendInviteToPlayer(bool enabled) {
            this.SendInviteToPlayer.IsEnabled = enabled;
            this.SendInviteToPlayerLabel.IsEnabled = enabled;
        }
        /// <summary>
        /// Shows a message for each server result. On Success the message depends on the action;
        /// ManageTeam and None have no success message. After a success the buttons are rebuilt by
        /// UpdateList. Failures only show their message and leave the buttons as they were, and
        /// result values not listed here show nothing.
        /// </summary>
        private void HandleResponse(TeamManagementResult result, Action action) {
            switch(result) {
                case TeamManagementResult.Success:
                    switch(action) {
                        case Action.Invite:
                            SEMessageBox.Show(Strings.TeamManagementResult_Success_Invite);
                            break;
                        case Action.RequestJoin:
                            SEMessageBox.Show(Strings.TeamManagementResult_Success_RequestJoin);
                            break;
                        case Action.LeaveTeam:
                            SEMessageBox.Show(Strings.TeamManagementResult_Success_LeaveTeam);
                            break;
                        case Action.CreateTeam:
                            SEMessageBox.Show(Strings.TeamManagementResult_Success_CreateTeam);
                            break;
                        case Action.DisbandTeam:
                            SEMessageBox.Show(Strings.TeamManagementResult_Success_DisbandTeam);
                            break;
                    }
                    this.UpdateList();
                    break;
                // Each failure result below maps one-to-one to its own localized message.
                case TeamManagementResult.ManagedTeamsOnly:
                    SEMessageBox.Show(Strings.TeamManagementResult_ManagedTeamsOnly);
                    break;
                case TeamManagementResult.LackTeamControl:
                    SEMessageBox.Show(Strings.TeamManagementResult_LackTeamControl);
                    break;
                case TeamManagementResult.AlreadyRespondedTo:
                    SEMessageBox.Show(Strings.TeamManagementResult_AlreadyRespondedTo);
                    break;
                case TeamManagementResult.AlreadyManageTeam:
                    SEMessageBox.Show(Strings.TeamManagementResult_AlreadyManageTeam);
                    break;
                case TeamManagementResult.MustLeaveCurrentTeam:
                    SEMessageBox.Show(Strings.TeamManagementResult_MustLeaveCurrentTeam);
                    break;
                case TeamManagementResult.TeamFull:
                    SEMessageBox.Show(Strings.TeamManagementResult_TeamFull);
                    break;
                case TeamManagementResult.GeneralFailure:
                    SEMessageBox.Show(Strings.TeamManagementResult_GeneralFailure);
                    break;
                case TeamManagementResult.InvalidTeamHandle:
                    SEMessageBox.Show(Strings.TeamManagementResult_InvalidTeamHandle);
                    break;
                case TeamManagementResult.InvalidTeamName:
                    SEMessageBox.Show(Strings.TeamManagementResult_InvalidTeamName);
                    break;
            }
        }
    }
}
