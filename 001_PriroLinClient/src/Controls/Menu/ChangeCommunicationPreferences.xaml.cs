/*
 * Lets the player edit an alternate contact email and a set of communication flags, at global or
 * galaxy scope depending on the client's general state. The constructor reads the current email
 * and flags from the matching self record and builds one checkbox per enum value, keeping the
 * value in the checkbox Tag. UpdateClick later rebuilds the flags from those Tags. On success, or
 * on cancel by button or Escape, the client switches back to the matching main menu; on failure it
 * shows an error and stays.
 */
using PriroLin.Client.Classes;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.PlayerData;
using PriroLin.Common.Resources.Text;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Website = PriroLin.Common.Website;

namespace PriroLin.Client.Controls.Menu;

public sealed partial class ChangeCommunicationPreferences
{
    public ChangeCommunicationPreferences()
    {
        InitializeComponent();
        Header.Text = Client.ClientData.GeneralState == ClientGeneralState.Global
            ? Strings.ChangeGlobalCommunicationPreferences
            : Strings.ChangeGalaxyCommunicationPreferences;
        AlternateCommunicationEmail.Text =
            Client.ClientData.GeneralState == ClientGeneralState.Global
                ? Client.ClientData.GlobalData.GlobalSelf.AlternateCommunicationEmail
                : Client.ClientData.GalaxyData.PlayerStatusSelf.AlternateCommunicationEmail;

        var communicationPreferences =
            Client.ClientData.GeneralState == ClientGeneralState.Global
                ? Client.ClientData.GlobalData.GlobalSelf.CommunicationPreferences
                : Client.ClientData.GalaxyData.PlayerStatusSelf.CommunicationPreferences;
        // Each enum value gets its own checkbox, checked when the current flags contain it, so the
        // list always mirrors the enum's members.
        foreach (var value in typeof(CommunicationPreferences).GetEnumValues().Cast<CommunicationPreferences>())
        {
            NotificationItems.Children.Add(new CheckBox
                { Tag = value, IsChecked = communicationPreferences.HasFlag(value), Content = value.GetDisplayName() });
        }
    }

    /// <summary>
    /// Resolved through the parent chain on every access rather than cached.
    /// </summary>
    private IPriroLinClient Client => this.GetParentClient();

    private async Task Cancel()
    {
        await Client.ChangeState(this, Client.ClientData.GeneralState == ClientGeneralState.Global
            ? ClientState.MenuGlobalMain
            : ClientState.MenuGalaxyMain);
    }

    private async void UpdateClick(object sender, RoutedEventArgs e)
    {
        // Starts from NoCommunications and ORs in the Tag of each checked box; checking two boxes
        // yields the bitwise union of their two values.
        var communicationPreferences = CommunicationPreferences.NoCommunications;
        foreach (var value in NotificationItems.Children.OfType<CheckBox>()
                     .Where(cb => cb.IsChecked == true).Select(cb => cb.Tag)
                     .Cast<CommunicationPreferences>())
        {
            communicationPreferences |= value;
        }

        bool success;

        if (Client.ClientData.GeneralState == ClientGeneralState.Global)
        {
            success = await Client.ClientData.FlightServiceClient.ChangeGlobalCommunicationPreferences(
                AlternateCommunicationEmail.Text, communicationPreferences);
        }
        else
        {
            success = await Client.ClientData.FlightServiceClient.ChangeGalaxyCommunicationPreferences(
                AlternateCommunicationEmail.Text, communicationPreferences);
        }

        // A false result leaves this screen open with the entries intact so the user can correct
        // them and retry.
        if (!success)
        {
            SEMessageBox.Show(Strings.UpdateCommunicationPreferencesGeneralError,
                Strings.UpdateCommunicationPreferences);
            return;
        }

        await Client.ChangeState(this, Client.ClientData.GeneralState == ClientGeneralState.Global
            ? ClientState.MenuGlobalMain
            : ClientState.MenuGalaxyMain);
    }

    private async void CancelClick(object sender, RoutedEventArgs e)
    {
        await Cancel();
    }


    private void ChangeCommunicationPreferencesLoaded(object sender, RoutedEventArgs e)
    {
        // Focusing and selecting the email lets typing replace it straight away.
        AlternateCommunicationEmail.Focus();
        AlternateCommunicationEmail.SelectAll();
    }

    private void AlternateEmailHelpClick(object sender, RoutedEventArgs e)
    {
        UrlHelper.LaunchUrl(Website.CommunicationPreferences, true);
    }

    private async void UserControlKeyUp(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            await Cancel();
        }
    }
}
