/*
 * Hosts the galaxy menu, where each action can be started either by a button click or by the
 * number keys 1 to 6, and both routes call the same private methods. Some actions only switch the
 * parent client's state. Others first ask the flight service server and act only on its reply.
 * When the client state is Flight or later, the constructor disables four buttons, and the key
 * handler checks those same IsEnabled flags so the keyboard cannot reach a disabled action.
 */
using PriroLin.Common.Client;
using PriroLin.Common.FlightService;
using PriroLin.Common.Resources.Text;
using SECommon = PriroLin.Common;
using PriroLin.Client.Classes;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PriroLin.Client.Controls.Menu;

#region GalaxyMain control

/// <summary>
/// Represents the control hosting the galaxy menu
/// </summary>
internal sealed partial class GalaxyMain : UserControl
{
    #region Private Properties

    /// <summary>
    /// Evaluated through GetParentClient on every access, so no client reference is cached in this
    /// control; the constructor already depends on it.
    /// </summary>
    private SECommon.Client.IPriroLinClient Client => this.GetParentClient();

    #endregion

    #region Private Methods

    private void ShowGalaxyInformation()
    {
        // The selected galaxy's ToString text is passed along as the argument for the info state.
        Client.ChangeState(this, ClientState.MenuGalaxyInfo, Client.ClientData.GalaxyData.SelectedGalaxy.ToString());
    }

    private async void TakeFlight()
    {
        //server authoritative .. we take flight after server says its ok
        TakeFlightResult result = await Client.ClientData.FlightServiceClient.TakeFlight();
        // The server's answer decides what the user sees; the client does not start a flight on
        // its own.
        switch (result)
        {
            case TakeFlightResult.GalaxyNotOpenForFlight:
                var message = Strings.TakeFlightResult_GalaxyNotOpenForFlight;

                // Before the flight window the countdown is appended, e.g. FlightStart 1 day 2 h 3
                // min 4 s away gives "1 days, 2 hours, 3 minutes, and 4 seconds."; Duration()
                // keeps every component non-negative.
                if (Client.ClientData.GalaxyData.SelectedGalaxy.FlightStart > DateTimeOffset.UtcNow)
                {
                    var interval = Client.ClientData.GalaxyData.SelectedGalaxy.FlightStart.Subtract(DateTimeOffset.UtcNow).Duration();
                    message += "\r\n" + Strings.ThisGalaxyOpensForFlightIn + " ";
                    message += interval.Days.ToString() + " " + Strings.Days.ToLower() + ", ";
                    message += interval.Hours.ToString() + " " + Strings.Hours.ToLower() + ", ";
                    message += interval.Minutes.ToString() + $" {Strings.Minutes.ToLower()}, {Strings.And.ToLower()} ";
                    message += interval.Seconds.ToString() + " " + Strings.Seconds.ToLower() + ".";
                }
                else if (DateTimeOffset.UtcNow > Client.ClientData.GalaxyData.SelectedGalaxy.FlightEnd)
                {
                    // After FlightEnd the generic text is replaced entirely rather than extended;
                    // inside the window the generic text is shown unchanged.
                    message = Strings.TakeFlightResult_GalaxyCompleted;
                }

                SEMessageBox.Show(message);
                break;
            case TakeFlightResult.GeneralFailure:
                SEMessageBox.Show(Strings.TakeFlightResult_GeneralFailure);
                break;
            case TakeFlightResult.Success:
                //handled by client event
                break;
            case TakeFlightResult.AlreadyInFlight:
                //handled by client event
                break;
            // Any other result value shows nothing.
            default:
                break;
        }
    }

    private async void EnterRadioRoom()
    {
        // The radio room state is entered only when the server returns true; otherwise the user
        // sees a failure message and the state stays as it is.
        bool result = await Client.ClientData.FlightServiceClient.EnterGalaxyRadioRoom();
        switch (result)
        {
            case true:
                await Client.ChangeState(this, ClientState.GalaxyRadioRoom);
                break;
            default:
                SEMessageBox.Show(Strings.EnterRadioRoomFailure);
                break;
        }
    }

    private void ManageGalaxyPlayerInfo()
    {
        Client.ChangeState(this, ClientState.MenuChangeHandle);
    }

    private void ManageGalaxyCommunicationPreferences()
    {
        Client.ChangeState(this, ClientState.MenuChangeCommunicationPreferences);
    }

    private async void GoToGlobalMain()
    {
        // The local deselect runs only after the server confirms; on false nothing happens and no
        // message is shown.
        bool result = await Client.ClientData.FlightServiceClient.SendGalaxyDeselectToServer();
        if (result)
        {
            await Client.DeselectGalaxy(false);
        }
    }

    #endregion

    /// <summary>
    /// Builds a new GalaxyMain control to display GalaxyMain data
    /// </summary>
    public GalaxyMain()
    {
        InitializeComponent();

        // Relies on the declaration order of ClientState: Flight and every later state disable
        // these four buttons, while information and communication preferences stay available.
        if (Client.ClientData.State >= ClientState.Flight)
        {
            this.TakeFlightButton.IsEnabled
                = this.EnterRadioRoomButton.IsEnabled
                = this.ManageGalaxyPlayerInfoButton.IsEnabled
                = this.GoToGlobalMainButton.IsEnabled
                = false;
        }
    }


    #region GalaxyMain events

    private void GalaxyInformationClick(object sender, RoutedEventArgs e)
    {
        ShowGalaxyInformation();
    }

    private void TakeFlightClick(object sender, RoutedEventArgs e)
    {
        TakeFlight();
    }

    private void EnterRadioRoomClick(object sender, RoutedEventArgs e)
    {
        EnterRadioRoom();
    }

    private void ManageGalaxyPlayerInfoClick(object sender, RoutedEventArgs e)
    {
        ManageGalaxyPlayerInfo();
    }

    private void ManageGalaxyCommunicationPreferencesClick(object sender, RoutedEventArgs e)
    {
        ManageGalaxyCommunicationPreferences();
    }

    private void GoToGlobalMainClick(object sender, RoutedEventArgs e)
    {
        GoToGlobalMain();
    }

    /// <summary>
    /// Top-row and numpad digits map to the same actions; keys other than 1 to 6 are ignored.
    /// </summary>
    private void MenuGalaxyMainKeyUp(object sender, KeyEventArgs e)
    {
        switch (e.Key)
        {
            case Key.D1:
            case Key.NumPad1:
                // Keys 1 and 5 need no IsEnabled check because the constructor never disables
                // those buttons.
                this.ShowGalaxyInformation();
                break;

            case Key.D2:
            case Key.NumPad2:
                if (this.TakeFlightButton.IsEnabled)
                {
                    this.TakeFlight();
                }
                break;

            case Key.D3:
            case Key.NumPad3:
                if (this.EnterRadioRoomButton.IsEnabled)
                {
                    this.EnterRadioRoom();
                }
                break;

            case Key.D4:
            case Key.NumPad4:
                if (this.ManageGalaxyPlayerInfoButton.IsEnabled)
                {
                    this.ManageGalaxyPlayerInfo();
                }
                break;

            case Key.D5:
            case Key.NumPad5:
                this.ManageGalaxyCommunicationPreferences();
                break;

            case Key.D6:
            case Key.NumPad6:
                if (this.GoToGlobalMainButton.IsEnabled)
                {
                    this.GoToGlobalMain();
                }
                break;
        }

    }

    #endregion
}

#endregion
