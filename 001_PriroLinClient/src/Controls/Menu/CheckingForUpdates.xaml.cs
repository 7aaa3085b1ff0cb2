/*
 * Runs a Velopack update check when the control loads, then moves the parent client to the update
 * state if a newer release exists, or to login otherwise. Connection failures retry once on the
 * alternate port. Other exceptions retry up to three attempts. If every attempt fails, a modal
 * Upgrade dialog shows the current version, the download link and an error.
 */
namespace PriroLin.Client.Controls.Menu;

using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using PriroLin.Client.Classes;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.Resources.Text;
using Velopack;

public partial class CheckingForUpdates {
    public CheckingForUpdates ()
    {
        InitializeComponent();
    }

    private IPriroLinClient Client => this.GetParentClient();

    private async void CheckingForUpdatesLoaded (object sender, RoutedEventArgs e) => await this.CheckForUpdates();
    private async Task CheckForUpdates ()
    {
        var tryCount = 1;
        var forceClose = true;
        var errorTitle = Strings.UpdateGeneralFailureTitle;
        var errorMessage = Strings.UpdateGeneralFailureMessage;
        // Only non-network exceptions raise the counter, so switching to the alternate port does
        // not use up an attempt.
        while (tryCount <= 3) {
            try {
                var manager = new UpdateManager(Website.HomeWithTail + "PriroLinClient");
                var newVersion = await manager.CheckForUpdatesAsync();

                if (newVersion != null) {
                    await this.Client.ChangeState(this, ClientState.UpdateInProgress, "", newVersion);
                    return;
                }
            } catch (HttpRequestException e) when (e.HttpRequestError is HttpRequestError.NameResolutionError or HttpRequestError.ConnectionError or HttpRequestError.SecureConnectionError) {
                if (!Website.UseAlternatePort) {
                    Website.UseAlternatePort = true;
                    continue;
                }
                forceClose = false;
                errorTitle = Strings.UpdateNetworkFailureTitle;
                errorMessage = Strings.UpdateNetworkFailureMessage;
                break;
            }
            catch {
                tryCount++;
                continue;
            }
            // Reached only when the check returned null, so no update is needed.
            await this.Client.ChangeState(this, ClientState.LogIn, "", null);
            return;
        }

        var link = Website.DownloadLink ?? "";
        var info = new VersionInfo(VersionGetter.GetVersion, link) { Message = errorMessage };
        var upgradeDisplay = new Upgrade(info) {
            Title = errorTitle
        };
        upgradeDisplay.ShowDialog();

        // Only repeated general failures shut down the application; a network failure still
        // continues to login.
        if (forceClose) {
            Application.Current.Shutdown();
        }

        await this.Client.ChangeState(this, ClientState.LogIn, "", null);
    }
}
