/*
 * Lets the player change a handle and title, sending them to the flight service as a global or
 * galaxy change according to the client's general state. The constructor fills both fields from
 * the matching self record. UpdateClick maps each known failure result to its own message and
 * keeps the screen open. Any other result returns to the matching main menu, as Cancel does for
 * the Cancel button and the Escape key.
 */
using PriroLin.Client.Classes;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.FlightService;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.Resources.Text;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace PriroLin.Client.Controls.Menu;

public sealed partial class ChangeHandle
{
    public ChangeHandle()
    {
        InitializeComponent();

        Header.Text = Client.ClientData.GeneralState == ClientGeneralState.Global
            ? Strings.ChangeGlobalUserInformation
            : Strings.ChangeGalaxyUserInformation;
        Handle.Text = Client.ClientData.GeneralState == ClientGeneralState.Global
            ? Client.ClientData.GlobalData.GlobalSelf.GlobalHandle
            : Client.ClientData.GalaxyData.PlayerStatusSelf.Handle;
        Title.Text = Client.ClientData.GeneralState == ClientGeneralState.Global
            ? Client.ClientData.GlobalData.GlobalSelf.GlobalTitle
            : Client.ClientData.GalaxyData.PlayerStatusSelf.Title;
    }

    /// <summary>
    /// Resolved through the parent chain on each access.
    /// </summary>
    private IPriroLinClient Client => this.GetParentClient();

    /// <summary>
    /// Shared by the Cancel button and the Escape key so both return to the same main menu.
    /// </summary>
    private async Task Cancel()
    {
        await Client.ChangeState(this, Client.ClientData.GeneralState == ClientGeneralState.Global
            ? ClientState.MenuGlobalMain
            : ClientState.MenuGalaxyMain);
    }

    private async void UpdateClick(object sender, RoutedEventArgs e)
    {
        // The id always comes from the global self record, in galaxy state as well, paired with
        // the edited handle and title.
        var idWithHandleAndTitle =
            new ThreePartId(Client.ClientData.GlobalData.GlobalSelf.Id, Handle.Text, Title.Text);
        HandleChangeResult result;
        if (Client.ClientData.GeneralState == ClientGeneralState.Global)
        {
            result = await Client.ClientData.FlightServiceClient.ChangeGlobalHandle(idWithHandleAndTitle);
        }
        else
        {
            result = await Client.ClientData.FlightServiceClient.ChangeGalaxyHandle(idWithHandleAndTitle);
        }

        // Only the four listed failures keep the user here; every other result value falls to
        // default and leaves the screen.
        switch (result)
        {
            case HandleChangeResult.GeneralFailure:
                SEMessageBox.Show(Strings.HandleChangeResult_GeneralFailure, Strings.UpdateHandle);
                break;
            case HandleChangeResult.HandleAlreadyInUse:
                SEMessageBox.Show(Strings.HandleChangeResult_AlreadyInUse, Strings.UpdateHandle);
                break;
            case HandleChangeResult.IncorrectHandleLength:
                SEMessageBox.Show(Strings.HandleChangeResult_IncorrectLength, Strings.UpdateHandle);
                break;
            case HandleChangeResult.InvalidCharacters:
                SEMessageBox.Show(Strings.HandleChangeResult_InvalidCharacters, Strings.UpdateHandle);
                break;
            default:
                await Client.ChangeState(this, Client.ClientData.GeneralState == ClientGeneralState.Global
                    ? ClientState.MenuGlobalMain
                    : ClientState.MenuGalaxyMain);
                break;
        }
    }

    private async void CancelClick(object sender, RoutedEventArgs e)
    {
        await Cancel();
    }


    private void ChangeHandleLoaded(object sender, RoutedEventArgs e)
    {
        // Focusing and selecting the handle lets the user overwrite it by typing.
        Handle.Focus();
        Handle.SelectAll();
    }

    private async void UserControlKeyUp(object sender, KeyEventArgs e)
    {
        // Only Escape cancels; other keys are ignored here.
        if (e.Key == Key.Escape)
        {
            await Cancel();
        }
    }
}
