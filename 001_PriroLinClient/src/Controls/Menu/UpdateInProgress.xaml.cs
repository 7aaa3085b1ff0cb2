/*
 * Downloads and installs a Velopack update when the control loads. The load handler runs Update,
 * which fetches the package passed to the constructor and feeds percentages to the progress bar
 * through the UI synchronization context. It then applies the update and restarts. Any failure
 * shows manual-install instructions and shuts the application down.
 */
using System.Windows;
using System.Windows.Controls;

using PriroLin.Common;
using PriroLin.Common.Resources.Text;

using Velopack;

using THREAD = System.Threading;

namespace PriroLin.Client.Controls.Menu;
public partial class UpdateInProgress : UserControl
{
    private readonly UpdateInfo _updateInfo;

    public UpdateInProgress(UpdateInfo updateInfo)
    {
        InitializeComponent();
        _updateInfo = updateInfo;
    }

    private async void UpdateInProgressLoaded(object sender, RoutedEventArgs e)
    {
        await Update();
    }

    private async Task Update()
    {
        try
        {
            var mgr = new UpdateManager(Common.Website.HomeWithTail + "PriroLinClient");
            // Throwing here sends a copy that is not installed into the same manual-instructions
            // path as a failed download.
            if (!mgr.IsInstalled)
            {
                throw new Exception("Manual upgrade required.");
            }

            Action.Text = Strings.DownloadingUpdate;
            await mgr.DownloadUpdatesAsync(_updateInfo, (progress) => UpdateProgress(progress));
            Action.Text = Strings.ApplyingUpdate;
            mgr.ApplyUpdatesAndRestart(_updateInfo);            
        }
        catch
        {
            SEMessageBox.Show(Strings.UpdateFailureWithManualInstructions + " " + Website.DownloadLink);
            Application.Current.Shutdown();
        }
    }

    /// <summary>
    /// Download progress is reported through a callback, so the bar value is set by posting to the
    /// UI context.
    /// </summary>
    private void UpdateProgress(int progress)
    => UIThread.UISyncContext.Post(state =>
    {
        Progress.Value = progress;
    }, null);
}
