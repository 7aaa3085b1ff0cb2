/*
 * Code-behind for a message center that lists message headers from the flight service, shows the
 * body of the selected message and offers actions that depend on the message type. The list
 * selection and the row checkboxes decide the mode: with one message selected, actions apply to
 * it; with no selection, Delete and Export apply to every checked row. UpdateButtons writes an
 * Actions value into each action button's Tag, and button clicks and arrow or Delete keys pass
 * that value to ExecuteAction. Actions that change server state clear _selectedMessage and call
 * UpdateMessagesList, which refetches headers, rebinds the list and reselects the remembered
 * message if it is still there. Column header clicks sort the list, with a SortAdorner showing the
 * direction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Win32;
using PriroLin.Client.Classes;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.FlightService;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.MessageData;
using PriroLin.Common.Resources.Text;

namespace PriroLin.Client.Controls.Menu
{
    internal sealed partial class GalaxyMessageCenter
    {
        /// <summary>
        /// Values travel through button Tags and back into ExecuteAction; their names are also the
        /// resource keys looked up in UpdateButton, so renaming a member changes which label string
        /// is found.
        /// </summary>
        private enum Actions : byte { Next = 1, Previous, Reply, ReplyToTeam, Accept, Decline, Delete }
        /// <summary>
        /// Full message fetched for the current list row; null means multi-select mode, where the
        /// checked rows rather than the selection decide what Delete and Export act on.
        /// </summary>
        private Message _selectedMessage;
        /// <summary>
        /// Filled by each row checkbox's Loaded event and cleared whenever the list is rebound;
        /// each box's Tag is read as the row's MessageHeader when ids are collected.
        /// </summary>
        private readonly List<CheckBox> _checkBoxes = [];
        /// <summary>
        /// Header and adorner of the active sort; SortColumn removes this adorner from this
        /// header's layer and compares its direction to decide whether a repeat click reverses the
        /// order.
        /// </summary>
        private GridViewColumnHeader _currentSortColumn;
        private SortAdorner _currentAdorner;
        /// <summary>
        /// Set only by a batch export, to the path chosen in the save dialog.
        /// </summary>
        private string _multipleExportFileName = string.Empty;

        public GalaxyMessageCenter()
        {
            InitializeComponent();
        }

        private IPriroLinClient Client => this.GetParentClient();

        /// <summary>
        /// Checks the prefix case-insensitively so replies never stack prefixes: "Hi" becomes "Re:
        /// Hi", while "re: Hi" and "RE: Hi" are returned unchanged.
        /// </summary>
        private static string GetAdjustedSubject(string subject)
        {
            if (!subject.StartsWithCaseInsensitive("RE:"))
            {
                subject = "Re: " + subject;
            }
            return subject;
        }
        
        /// <summary>
        /// The label is looked up by the action's name, so Actions.ReplyToTeam reads the resource
        /// key "ReplyToTeam"; a missing key leaves the content null. The Tag is what
        /// ActionButtonClick later reads back.
        /// </summary>
        private static void UpdateButton(ContentControl button, Actions action)
        {
            var manager = new System.Resources.ResourceManager(typeof(Strings));
            button.Content = manager.GetString($"{action}");
            button.Tag = action;
            button.Visibility = Visibility.Visible;
            button.IsEnabled = true;
        }

        /// <summary>
        /// Turns a team-management result into a message box. Success and Declined pick their text
        /// by whether the message was an invite or a request, and show nothing for other types;
        /// results not listed here show no box at all.
        /// </summary>
        private static void HandleResponse(TeamManagementResult result, MessageType messageType)
        {
            switch (result)
            {
                case TeamManagementResult.Success:
                    if (messageType == MessageType.Invite)
                    {
                        SEMessageBox.Show(Strings.InviteAccepted);
                    }
                    else if (messageType == MessageType.Request)
                    {
                        SEMessageBox.Show(Strings.RequestAccepted);
                    }
                    break;
                case TeamManagementResult.Declined:
                    if (messageType == MessageType.Invite)
                    {
                        SEMessageBox.Show(Strings.InviteDeclined);
                    }
                    else if (messageType == MessageType.Request)
                    {
                        SEMessageBox.Show(Strings.RequestDeclined);
                    }
                    break;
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
            }
        }

        /// <summary>
        /// A null header list from the service becomes an empty one, so the rebinding and button
        /// update still run.
        /// </summary>
        private async Task UpdateMessagesList()
        {
            var messages = await Client.ClientData.FlightServiceClient.GetMessageHeaders() ?? [];
            Client.ClientData.GalaxyData.Messages = [..messages];
            // Rebinding recreates the row checkboxes, whose Loaded handlers register them again,
            // so the old ones must be dropped first.
            _checkBoxes.Clear();
            Messages.DataContext = Client.ClientData.GalaxyData.Messages;
            // Runs before the reselection below; setting SelectedIndex there raises
            // MessagesSelectionChanged, which updates the buttons again for the restored row.
            await UpdateButtons();
            await Client.UpdateNewMail();
            if (Client.ClientData.GalaxyData.Messages.IsEmpty)
            {
                return;
            }
            if (_selectedMessage is null)
            {
                return;
            }

            // Reselects the row whose Id matches the remembered message. The resulting selection
            // change finds the same Id and reuses _selectedMessage without refetching, which also
            // stops the refresh that an unread message triggers from repeating.
            for (var index = 0; index < Messages.Items.Count; index++)
            {
                if (((MessageHeader)Messages.Items[index]).Id == _selectedMessage.Id)
                {
                    Messages.SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// Resets every button to hidden and disabled and Export to its singular label, then
        /// enables what the current mode allows. The work is synchronous; the returned task is
        /// already complete.
        /// </summary>
        private Task UpdateButtons()
        {
            Export.IsEnabled = false;
            Export.Content = Strings.ExportMessage;
            ActionButton1.Visibility = ActionButton2.Visibility = ActionButton3.Visibility = Visibility.Hidden;
            Next.IsEnabled = Previous.IsEnabled = true;
            ActionButton1.IsEnabled = ActionButton2.IsEnabled = ActionButton3.IsEnabled = false;
            // Multi-select mode: one checked row shows Delete on ActionButton1 and enables Export;
            // two or more also switch Export to its plural label; none leaves everything disabled.
            if (_selectedMessage is null)
            {
                var checkedMessages = _checkBoxes.Count(c => c.IsChecked == true);
                if (checkedMessages > 0)
                {
                    Export.IsEnabled = true;
                    UpdateButton(ActionButton1, Actions.Delete);
                    if (checkedMessages > 1)
                    {
                        Export.Content = Strings.ExportMessages;
                    }
                }
                return Task.CompletedTask;
            }
            Export.IsEnabled = true;
            // Previous is disabled on the first row and Next on the last; with one row the first
            // test matches, so only Previous is disabled.
            if (Messages.SelectedIndex == 0)
            {
                Previous.IsEnabled = false;
            }
            else if (Messages.SelectedIndex == Messages.Items.Count - 1)
            {
                Next.IsEnabled = false;
            }
            else if (Messages.Items.Count == 0)
            {
                Next.IsEnabled = Previous.IsEnabled = false;
            }
            // Button layout per message type, e.g. a team message gets Reply, ReplyToTeam and
            // Delete. An unprocessed invite or request offers Decline on the first button and
            // Accept on the second; once processed only Delete remains. Types not listed keep all
            // three buttons hidden.
            switch (_selectedMessage.Type)
            {
                case MessageType.Normal:
                    UpdateButton(ActionButton1, Actions.Reply);
                    UpdateButton(ActionButton2, Actions.Delete);
                    break;
                case MessageType.Team:
                    UpdateButton(ActionButton1, Actions.Reply);
                    UpdateButton(ActionButton2, Actions.ReplyToTeam);
                    UpdateButton(ActionButton3, Actions.Delete);
                    break;
                case MessageType.PlanetaryAttack:
                case MessageType.TeamManagement:
                case MessageType.TeamLeaderManagement:
                case MessageType.PlanetaryRiot:
                    UpdateButton(ActionButton1, Actions.Delete);
                    break;
                case MessageType.Invite:
                case MessageType.Request:
                    if (_selectedMessage.ActionResult == MessageActionResult.Unprocessed)
                    {
                        UpdateButton(ActionButton1, Actions.Decline);
                        UpdateButton(ActionButton2, Actions.Accept);
                    }
                    else
                    {
                        UpdateButton(ActionButton1, Actions.Delete);
                    }
                    break;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs as async void, so callers continue once the first await is reached;
        /// ActionButtonClick resets CheckAll before any server call here has finished.
        /// </summary>
        private async void ExecuteAction(Actions action)
        {
            switch (action)
            {
                case Actions.Next:
                    // Next stops at the last row. From no selection (-1) it moves to row 0, while
                    // Previous wraps to the last row, so pressing Up with nothing selected selects
                    // the bottom message.
                    if (Messages.SelectedIndex < Messages.Items.Count - 1)
                    {
                        Messages.SelectedIndex++;
                    }
                    break;
                case Actions.Previous:
                    if (Messages.SelectedIndex > 0)
                    {
                        Messages.SelectedIndex--;
                    }
                    else if (Messages.SelectedIndex == -1)
                    {
                        Messages.SelectedIndex = Messages.Items.Count - 1;
                    }
                    break;
                case Actions.Reply:
                    // Resolves the sender's user id to a ThreePartId and opens the send-message
                    // state addressed to it with the adjusted subject; a message with no sender id
                    // or an unresolved id does nothing.
                    if (_selectedMessage?.FromUserId is not null)
                    {
                        var threePartId = await Client.ClientData.FlightServiceClient.GetPlayerThreePartId(
                            _selectedMessage.FromUserId.Value);
                        if (threePartId is not null)
                        {
                            await Client.ChangeState(this, ClientState.MenuSendMessage, string.Empty, new SendMessageBase(threePartId, MessageType.Normal, GetAdjustedSubject(_selectedMessage is not null ? _selectedMessage.Subject : string.Empty)));
                        }
                    }
                    break;
                case Actions.ReplyToTeam:
                    // Same flow as Reply, but addresses the message's team and sends as a team
                    // message.
                    if (_selectedMessage is not null)
                    {
                        var threePartId =
                            await Client.ClientData.FlightServiceClient.GetTeamThreePartId(_selectedMessage.TeamId);
                        if (threePartId is not null)
                        {
                            await Client.ChangeState(this, ClientState.MenuSendMessage, string.Empty, new SendMessageBase(threePartId, MessageType.Team, GetAdjustedSubject(_selectedMessage is not null ? _selectedMessage.Subject : string.Empty)));
                        }
                    }
                    break;
                case Actions.Accept:
                    // Only invites and requests send a response; for other types, or with no
                    // selection, the switch does nothing but the list is still reloaded.
                    switch (_selectedMessage?.Type)
                    {
                        case MessageType.Invite:
                            HandleResponse(await Client.ClientData.FlightServiceClient.RespondToInvite(_selectedMessage.Id, true), MessageType.Invite);
                            break;
                        case MessageType.Request:
                            HandleResponse(await Client.ClientData.FlightServiceClient.RespondToRequest(_selectedMessage.Id, true), MessageType.Request);
                            break;
                    }
                    // Clearing the selection before reloading means UpdateMessagesList does not
                    // reselect the answered message, and the buttons fall back to multi-select
                    // mode.
                    _selectedMessage = null;
                    await UpdateMessagesList();
                    break;
                case Actions.Decline:
                    switch (_selectedMessage?.Type)
                    {
                        case MessageType.Invite:
                            HandleResponse(await Client.ClientData.FlightServiceClient.RespondToInvite(_selectedMessage.Id, false), MessageType.Invite);
                            break;
                        case MessageType.Request:
                            HandleResponse(await Client.ClientData.FlightServiceClient.RespondToRequest(_selectedMessage.Id, false), MessageType.Request);
                            break;
                    }
                    _selectedMessage = null;
                    await UpdateMessagesList();
                    break;
                case Actions.Delete:
                    // With no selected message every checked row is deleted in one call; with a
                    // selection only that message is. If the service reports failure the method
                    // returns, leaving the list, selection and checkboxes as they were.
                    if (_selectedMessage is null)
                    {
                        // multiple delete
                        var ids = _checkBoxes.Where(c => c.IsChecked == true).Select(c => ((MessageHeader)c.Tag).Id).ToCollection();
                        if (!await Client.ClientData.FlightServiceClient.DeleteMessages(ids))
                        {
                            return;
                        }
                        _selectedMessage = null;
                        await UpdateMessagesList();
                    }
                    else
                    {
                        if (!await Client.ClientData.FlightServiceClient.DeleteMessage(_selectedMessage.Id))
                        {
                            return;
                        }
                        _selectedMessage = null;
                        await UpdateMessagesList();
                    }
                    break;
            }
        }

        /// <summary>
        /// Sorts the list by the clicked header's Uid, which serves as the property path for the
        /// SortDescription. A first click on a column sorts ascending; clicking the same column
        /// while ascending switches to descending, and clicking it again returns to ascending. Any
        /// exception is sent as an error report instead of propagating to the click handler.
        /// </summary>
        private async Task SortColumn(GridViewColumnHeader column)
        {
            try
            {
                // The previous adorner and sort are removed first so only one column shows an
                // arrow and only one sort description applies.
                if (_currentSortColumn is not null)
                {
                    // hide the old sort adorner
                    AdornerLayer.GetAdornerLayer(_currentSortColumn).Remove(_currentAdorner);
                    Messages.Items.SortDescriptions.Clear();
                }
                var sortDirection = ListSortDirection.Ascending;
                // if we are clicking same column reverse sort order
                if (_currentSortColumn is not null && Equals(_currentSortColumn, column) && _currentAdorner is not null && _currentAdorner.Direction == sortDirection)
                {
                    sortDirection = ListSortDirection.Descending;
                }
                _currentSortColumn = column;
                _currentAdorner = new SortAdorner(_currentSortColumn, sortDirection);
                AdornerLayer.GetAdornerLayer(_currentSortColumn).Add(_currentAdorner);
                Messages.Items.SortDescriptions.Add(new SortDescription(column.Uid, sortDirection));
            }
            catch (Exception ex)
            {
                await Client.ClientData.FlightServiceClient.SendErrorReport(ex.ToString(),
                    "Error in Message Center SortColumn");
            }
        }
        
        /// <summary>
        /// Clears the body first so a cleared selection (index -1) leaves the text empty. Selecting
        /// a row unchecks every checkbox, so single-message mode and checked rows never coexist.
        /// </summary>
        private async void MessagesSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectedMessage.Text = string.Empty;
            var listBox = sender as ListView;
            if (listBox is null || listBox.SelectedIndex < 0)
            {
                return;
            }
            CheckAll.IsChecked = false;
            foreach (var checkBox in _checkBoxes)
            {
                checkBox.IsChecked = CheckAll.IsChecked;
            }
            // The full message is fetched only when the selected row differs from the remembered
            // one. If the fetch returns null, _selectedMessage becomes null and the buttons switch
            // to multi-select mode.
            if (_selectedMessage is null || ((MessageHeader)listBox.SelectedItem).Id != _selectedMessage.Id)
            {
                _selectedMessage = await Client.ClientData.FlightServiceClient.GetMessage(((MessageHeader)listBox.SelectedItem).Id);
                if (_selectedMessage is not null)
                {
                    SelectedMessage.Text = _selectedMessage.MessageText;
                    // A message not yet marked as read reloads the headers and new-mail status;
                    // the reselection that follows matches the same Id and takes the branch below.
                    if (!_selectedMessage.MarkedAsRead)
                    {
                        await UpdateMessagesList();
                    }
                }
            }
            else if (((MessageHeader)listBox.SelectedItem).Id == _selectedMessage.Id)
            {
                SelectedMessage.Text = _selectedMessage.MessageText;
            }
            await UpdateButtons();
            Messages.ScrollIntoView(Messages.SelectedItem);
        }

        /// <summary>
        /// Saves messages as tab-aligned text. With no selection it exports every checked row, each
        /// block ending with a blank line and an 80-dash separator; with a selection it writes that
        /// one message without a separator. Cancelling the dialog exports nothing.
        /// </summary>
        private async void ExportClick(object sender, RoutedEventArgs e)
        {
            var dialog = new SaveFileDialog { RestoreDirectory = true, DefaultExt = ".txt", Filter = "Text documents (.txt)|*.txt" };
            if (_selectedMessage is null)
            {
                dialog.FileName = "Message_" + Client.ClientData.GalaxyData.SelectedGalaxy.FullWarFileName + "_batch_" + Dates.FileTimestamp;
                if (dialog.ShowDialog() != true)
                {
                    return;
                }
                _multipleExportFileName = dialog.FileName;
                // The file is created before the messages are fetched, so a null result from
                // GetMessages leaves an empty file. The using declaration closes the writer when
                // the method returns.
                using var writer = new System.IO.StreamWriter(_multipleExportFileName);
                // Rows whose Tag is not a MessageHeader are skipped rather than failing the cast.
                var ids = _checkBoxes.Where(c => c.IsChecked == true && c.Tag is MessageHeader).Select(c => (c.Tag as MessageHeader).Id).ToCollection();
                var messages = await Client.ClientData.FlightServiceClient.GetMessages(ids);
                if (messages is not null)
                {
                    foreach (var message in messages)
                    {
                        await writer.WriteLineAsync($"To:\t\t{message.UserId}");
                        await writer.WriteLineAsync("From:\t\t" + message.FromString);
                        await writer.WriteLineAsync($"Type:\t\t{message.Type}");
                        await writer.WriteLineAsync("Subject:\t" + message.Subject);
                        await writer.WriteLineAsync("TimeStamp:\t" + Dates.ToLocalShortDateTimeString(message.Timestamp));
                        await writer.WriteLineAsync(string.Empty);
                        await writer.WriteLineAsync(message.MessageText);
                        await writer.WriteLineAsync(string.Empty);
                        await writer.WriteLineAsync(string.Empty.PadRight(80, '-'));
                    }
                }
                return;
            }
            dialog.FileName = $"Message_{Client.ClientData.GalaxyData.SelectedGalaxy.FullWarFileName}_{_selectedMessage.Id}";
            if (dialog.ShowDialog() != true)
            {
                return;
            }
            using var singleWriter = new System.IO.StreamWriter(dialog.FileName);
            await singleWriter.WriteLineAsync($"To:\t\t{_selectedMessage.UserId}");
            await singleWriter.WriteLineAsync("From:\t\t" + _selectedMessage.FromString);
            await singleWriter.WriteLineAsync($"Type:\t\t{_selectedMessage.Type}");
            await singleWriter.WriteLineAsync("Subject:\t" + _selectedMessage.Subject);
            await singleWriter.WriteLineAsync("TimeStamp:\t" + Dates.ToLocalShortDateTimeString(_selectedMessage.Timestamp));
            await singleWriter.WriteLineAsync(string.Empty);
            await singleWriter.WriteLineAsync(_selectedMessage.MessageText);
        }
        
        /// <summary>
        /// Runs the action stored in the clicked button's Tag; buttons without an Actions tag are
        /// ignored. Clearing CheckAll keeps the select-all box from showing checked once the action
        /// has been started.
        /// </summary>
        private void ActionButtonClick(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                if (button.Tag is Actions action)
                {
                    ExecuteAction(action);
                    if (CheckAll.IsChecked == true)
                    {
                        CheckAll.IsChecked = false;
                    }
                }
            }
        }
        
        /// <summary>
        /// Asks for a player in a modal dialog; only validated input whose selected item is a
        /// ThreePartId opens the send-message state, as a normal message with an empty subject.
        /// </summary>
        private void NewMessageClick(object sender, RoutedEventArgs e)
        {
            var dialog = new InputDialog(InputDialog.InputType.Player, Strings.MessageCenterSendErrorTitle, Strings.MessageCenterProvidePlayerMessage);
            dialog.ShowDialog();
            if (!dialog.Validated)
            {
                return;
            }
            if (dialog.Input.SelectedItem is ThreePartId idToMessage)
            {
                Client.ChangeState(this, ClientState.MenuSendMessage, string.Empty, new SendMessageBase(idToMessage, MessageType.Normal, string.Empty));
            }
        }
        
        /// <summary>
        /// Same as a new message, but the dialog asks for a team and the message is sent as a team
        /// message.
        /// </summary>
        private void NewTeamMessageClick(object sender, RoutedEventArgs e)
        {
            var dialog = new InputDialog(InputDialog.InputType.Team, Strings.MessageCenterSendErrorTitle, Strings.MessageCenterProvideTeamMessage);
            dialog.ShowDialog();
            if (!dialog.Validated)
            {
                return;
            }
            if (dialog.Input.SelectedItem is ThreePartId idToMessage)
            {
                Client.ChangeState(this, ClientState.MenuSendMessage, string.Empty, new SendMessageBase(idToMessage, MessageType.Team, string.Empty));
            }
        }
        
        /// <summary>
        /// Up, Down and Delete run the matching actions and are marked handled so the ListView's
        /// own key navigation does not also move the selection; all other keys pass through.
        /// </summary>
        private void MessagesPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                case System.Windows.Input.Key.Down:
                    ExecuteAction(Actions.Next);
                    e.Handled = true;
                    break;
                case System.Windows.Input.Key.Up:
                    ExecuteAction(Actions.Previous);
                    e.Handled = true;
                    break;
                case System.Windows.Input.Key.Delete:
                    ExecuteAction(Actions.Delete);
                    e.Handled = true;
                    break;
            }
        }
        
        /// <summary>
        /// Drops the single selection to enter multi-select mode, then copies the select-all state
        /// to every registered row checkbox.
        /// </summary>
        private async void CheckAllClick(object sender, RoutedEventArgs e)
        {
            _selectedMessage = null;
            Messages.SelectedIndex = -1;
            foreach (var checkBox in _checkBoxes)
            {
                checkBox.IsChecked = CheckAll.IsChecked;
            }
            await UpdateButtons();
        }
        
        /// <summary>
        /// Rows register their checkbox as they load; UpdateMessagesList clears this list before
        /// rebinding.
        /// </summary>
        private void SelectMessageCheckboxLoaded(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox checkBox)
            {
                _checkBoxes.Add(checkBox);
            }
        }
        
        /// <summary>
        /// Ticking or unticking any row clears the single selection, so the buttons reflect the set
        /// of checked rows.
        /// </summary>
        private async void SelectMessageCheckboxClick(object sender, RoutedEventArgs e)
        {
            _selectedMessage = null;
            Messages.SelectedIndex = -1;
            await UpdateButtons();
        }
        
        private async void MessagesColumnHeaderClick(object sender, RoutedEventArgs e)
        {
            if (sender is GridViewColumnHeader column)
            {
                await SortColumn(column);
            }
        }
        
        private async void MessagesLoaded(object sender, RoutedEventArgs e)
        {
            // Presets the date column as already sorted ascending, so SortColumn treats the call
            // as a repeat click and the list starts sorted by date descending.
            _currentSortColumn = DateColumn;
            _currentAdorner = new SortAdorner(DateColumn, ListSortDirection.Ascending);
            await SortColumn(_currentSortColumn);
        }
        
        /// <summary>
        /// Loads the headers first, then gives Next and Previous their fixed actions; UpdateButtons
        /// never changes their Tags.
        /// </summary>
        private async void GalaxyMessageCenterLoaded(object sender, RoutedEventArgs e)
        {
            await UpdateMessagesList();
            Next.Tag = Actions.Next;
            Previous.Tag = Actions.Previous;
        }
    }
}
