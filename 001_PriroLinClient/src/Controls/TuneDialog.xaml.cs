/*
 * Dialog for pointing one radio channel letter at a channel number and sending that choice to the
 * server as a TUN command. The constructor builds one letter per available channel, three in
 * global state or the selected galaxy's count otherwise. It preselects the letter matching the
 * input box's chat action or the requested channel and shows that letter's current number.
 * Changing the letter reloads the number from the self record, and Apply checks the number against
 * the allowed range before sending and closing.
 */
using PriroLin.Client.Classes;
using PriroLin.Common.Client;
using PriroLin.Common.Resources.Text;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PriroLin.Client.Controls;

internal sealed partial class TuneDialog
{
    internal TuneDialog(char selectedChannel='a')
    {
        InitializeComponent();

        var maxChannels = 3;
        if (Client.ClientData.GeneralState == ClientGeneralState.Galaxy)
        {
            maxChannels = Client.ClientData.GalaxyData.SelectedGalaxy.NumberOfRadioChannels;
        }

        // Letters come from the loop index: with three channels, i runs 1 to 3, giving Uid "a",
        // "b", "c" shown as "A", "B", "C", and i - 1 indexes the radio array.
        for (var i = 1; i <= maxChannels; i++)
        {
            var channelItem = new ComboBoxItem
            {
                Content = ((char)('a' + i - 1)).ToString().ToUpper(), Uid = ((char)('a' + i - 1)).ToString()
            };
            ChannelLetters.Items.Add(channelItem);
            if (channelItem.Uid == Client.UI.InputBox.ChatAction || channelItem.Uid == selectedChannel.ToString())
            {
                channelItem.IsSelected = true;
                ChannelNumber.Text =
                    Client.ClientData.GeneralState == ClientGeneralState.Global
                        ? Client.ClientData.GlobalData.GlobalSelf.GlobalRadioChannels[i - 1].ToString()
                        : Client.ClientData.GalaxyData.PlayerStatusSelf.Radio[i - 1].ToString();
            }
        }
    }

    private IPriroLinClient Client => this.GetParentClient();

    private Task Apply()
    {
        // Global state allows 0 to 999; galaxy state uses the galaxy's own upper bound.
        var maxChannelNumber = 999;
        if (Client.ClientData.GeneralState == ClientGeneralState.Galaxy)
        {
            maxChannelNumber = Client.ClientData.GalaxyData.SelectedGalaxy.MaxRadioChannelNumber;
        }

        var parsed = int.TryParse(ChannelNumber.Text, out var channelNumber);
        if (!parsed)
        {
            SEMessageBox.Show(ChannelNumber.Text + " " + Strings.IsNotAValidChannelNumber,
                Strings.InvalidChannelSelection);
            return Task.CompletedTask;
        }

        if (parsed)
        {
            // Both ends are inclusive, so with the global limit "999" passes while "1000" or "-1"
            // shows the message with range 0-999.
            if (channelNumber < 0 || channelNumber > maxChannelNumber)
            {
                SEMessageBox.Show(
                    $"{Strings.InvalidGalaxyChannel}{Environment.NewLine}{Strings.Label_ValidRange} 0-{maxChannelNumber}",
                    Strings.InvalidChannelSelection);
                return Task.CompletedTask;
            }
        }

        if (ChannelLetters.SelectedIndex == -1 || ChannelNumber.Text.Length == 0)
        {
            return Task.CompletedTask;
        }

        if (ChannelLetters.SelectedItem is ComboBoxItem channelLetter)
        {
            // For letter b and number 42 the command text is "TUN b,42".
            Client.SendCommandToServer("TUN " + channelLetter.Uid + "," + ChannelNumber.Text, this);
        }


        // Marks the dialog as accepted for whoever showed it; every early return above leaves the
        // dialog open for another try.
        DialogResult = true;
        Close();
        return Task.CompletedTask;
    }

    private async void OkClick(object sender, RoutedEventArgs e)
    {
        await Apply();
    }

    private void CancelClick(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private async void CheckForEnter(object sender, KeyEventArgs e)
    {
        if (e.Key != Key.Enter)
        {
            return;
        }

        // Enter in the letter box moves on to the number box; Enter in the number box applies.
        if (sender is ComboBox)
        {
            ChannelNumber.Focus();
        }
        else if (sender is TextBox)
        {
            await Apply();
        }
    }

    private void ChannelLettersSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (ChannelLetters.SelectedItem is ComboBoxItem item && !string.IsNullOrWhiteSpace(item.Uid))
        {
            // The Uid's first letter minus 'a' gives the array index, so 'c' maps to 2.
            var channel = item.Uid[0];
            ChannelNumber.Text = Client.ClientData.GeneralState == ClientGeneralState.Global
                ? Client.ClientData.GlobalData.GlobalSelf.GlobalRadioChannels[channel - 'a'].ToString()
                : Client.ClientData.GalaxyData.PlayerStatusSelf.Radio[channel - 'a'].ToString();
            ChannelNumber.Focus();
        }
    }

    private void ChannelNumberGotFocus(object sender, RoutedEventArgs e)
    {
        ChannelNumber.SelectAll();
    }

    private void WindowLoaded(object sender, RoutedEventArgs e)
    {
        ChannelLetters.Focus();
        // Moving focus to the number box when a letter is already chosen triggers its select-all,
        // ready for a new number.
        if (ChannelLetters.SelectedIndex > -1)
        {
            ChannelNumber.Focus();
        }
    }
}
