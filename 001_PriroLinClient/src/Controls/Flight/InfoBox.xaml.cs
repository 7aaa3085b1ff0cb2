/*
 * Shows info messages in a rich text box, each as a colored paragraph with an optional timestamp,
 * and reacts to them. AddInfoText appends the paragraph and may write it to a log file for the
 * selected galaxy. It keeps the view at the bottom only when the user was already there, then
 * passes the text without its timestamp to TriggerInfoEvent. TriggerInfoEvent matches that text
 * against localized message strings to update shared galaxy data (survey owner, attack leader
 * flag, pending lock) and to play sounds. InfoTextScrollChanged sets the scroll flag that
 * AddInfoText reads, and the remaining handlers cover paging, saving, clearing and toggling the
 * view.
 */
using PriroLin.Client.Classes;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.PlanetaryData;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using SEColor = PriroLin.Common.SEColor;
using WPFClient = PriroLin.Common.Client.WPFClient;
using MessageBox = System.Windows.MessageBox;
using Strings = PriroLin.Common.Resources.Text.Strings;
using PriroLin.Client.Classes.Converters;

namespace PriroLin.Client.Controls.Flight;

internal sealed partial class InfoBox : UserControl, IInfoBox
{
    /// <summary>
    /// Starts true so the first messages scroll into view; after that only InfoTextScrollChanged
    /// updates it.
    /// </summary>
    private bool _isScrollBarAtBottom = true;

    /// <summary>
    /// Static with one slot, so appends to the log file from every InfoBox instance run one at a
    /// time.
    /// </summary>
    private static readonly SemaphoreSlim _autoLogLock = new(1, 1);

    public InfoBox()
    {
        InitializeComponent();
        InfoText.Document.Blocks.Clear();
        InfoText.ScrollToEnd();
    }

    public bool IsInfoFocused => InfoText.IsFocused;

    private IPriroLinClient Client => this.GetParentClient();

    public async Task AddInfoText(string text, SEColor? color = null)
    {
        // The untimestamped copy is what TriggerInfoEvent receives, because its equality and
        // StartsWith checks would fail with the "[time] " prefix.
        string textNoTimestamp = text;

        if (WPFClient.Settings.Preferences.UseTimestamps)
        {
            text = $"[{DateTimeOffset.Now:T}] {text}";
        }

        var paragraph = new Paragraph(new Run(text)) { Margin = new Thickness(0) };

        // Used only when the caller passes no color.
        color ??= Classes.Resources.UI.TextInfoColor.ToSEColor();

        paragraph.Foreground = color.ToBrushColor();

        InfoText.Document.Blocks.Add(paragraph);

        if (WPFClient.Settings.Preferences.AutoLogInfo)
        {
            // AutoLogInfo is async void and not awaited, so the file write may finish after this
            // method returns, and its exceptions do not reach this caller; the logged line
            // includes the timestamp.
            AutoLogInfo(text);
        }

        if (_isScrollBarAtBottom)
        {
            InfoText.ScrollToEnd();
        }

        await TriggerInfoEvent(textNoTimestamp);
    }

    public Task ClearInfoText()
    {
        InfoText.Document.Blocks.Clear();

        return Task.CompletedTask;
    }

    public Task UpdateFocus()
    {
        if (InfoText.Focusable)
        {
            InfoText.Focus();
        }

        return Task.CompletedTask;
    }

    public async Task TriggerInfoEvent(string text)
    {
        if (text.Contains(Strings.HasBeenAbandoned))
        {
            // [PlanetId] has been abandoned.
            var split = text.Split(' ');

            // The planet id is taken as the first space-separated word of the message. Nothing is
            // updated if no survey exists for that planet, and OrderBy makes it pick the most
            // recently updated one.
            var lastKnownSurvey =
                Client.ClientData.GalaxyData.SurveyLibraryList.SurveyLibraries
                .OrderBy(sll => sll.LastUpdate).LastOrDefault(sll => sll.PlanetId == split[0]);

            // Returning here also skips the pending-lock and sound checks further down for this
            // message.
            if (lastKnownSurvey == null)
            {
                return;
            }

            // A new entry with owner 0 is added instead of editing the old one, and its newer
            // LastUpdate makes it the one the lookup above picks next time.
            var updatedOwnerSurvey = new SurveyLibrary()
            {
                PlanetId = lastKnownSurvey.PlanetId,
                OwnerId = 0,
            };

            updatedOwnerSurvey.LastUpdate = DateTimeOffset.UtcNow;
            updatedOwnerSurvey.Population = lastKnownSurvey.Population;

            await Client.ClientData.GalaxyData.SurveyLibraryList.Add(updatedOwnerSurvey);

            await Client.ClientData.GalaxyData.UI.PlanetLibrary
                .UpdateSurveyInfo(updatedOwnerSurvey.PlanetId, true);
        }
        else if (text.Contains(Strings.HasTransferredCommandToYou))
        {
            Client.ClientData.GalaxyData.AttackLeader = true;
        }
        else if (text.Contains(Strings.YouHaveRelinquishedAllTransferredCommand) ||
            text.Contains(Strings.AllShipsHaveTerminatedTransferredCommand))
        {
            Client.ClientData.GalaxyData.AttackLeader = false;
        }

        // A pending lock is cleared when a "LOC:" reply, a must-lock error or the hyperspace
        // message appears; the timeout is set to the current time.
        if (!string.IsNullOrWhiteSpace(Client.ClientData.GalaxyData.PendingLock) &&
            (text.StartsWith("LOC:") || text.Contains(Strings.YouMustLockOnAShipBeforeFiringLasers) ||
            text.Contains(Strings.AcceleratingToHyperspace)))
        {
            Client.ClientData.GalaxyData.PendingLock = string.Empty;
            Client.ClientData.GalaxyData.PendingLockTimeout = DateTimeOffset.UtcNow;
        }

        // Only the first matching branch plays a sound, and most branches need the whole text to
        // equal the string, not just contain it.
        if (text.StartsWith(Strings.ProbeDeployedTo))
        {
            Classes.Resources.Sounds.ProbeLaunch.Play();
        }
        else if (text.StartsWith(Strings.Dumped) &&
            text.Contains(Strings.FuelUnitsToOffsetHighEngineTemperatures))
        {
            Classes.Resources.Sounds.FuelDump.Play();
        }
        else if (text == Strings.MissileLaunched || text == Strings.MissilesLaunched)
        {
            Classes.Resources.Sounds.FireMissile.Play();
        }
        else if (text == Strings.YouHaveAchievedAGloriousVictory)
        {
            Classes.Resources.Sounds.Victory.Play();
        }
        else if (text == Strings.JumpToHyperspaceFailed)
        {
            Classes.Resources.Sounds.JumpFailed.Play();
        }
        else if (text == Strings.AcceleratingToHyperspace)
        {
            Classes.Resources.Sounds.JumpSuccess.Play();
        }
        else if (text == Strings.EnginesEngaged)
        {
            // The return only skips the sound, since nothing follows this chain.
            if (!WPFClient.Settings.SoundPreferences.PlayShipAcceleratingSound)
            {
                return;
            }

            Classes.Resources.Sounds.ShipAccelerating.Play();
        }
        else if (text == Strings.AllStop)
        {
            if (!WPFClient.Settings.SoundPreferences.PlayShipDeceleratingSound)
            {
                return;
            }

            Classes.Resources.Sounds.ShipDecelerating.Play();
        }
    }

    public Task ScrollToEnd()
    {
        InfoText.ScrollToEnd();

        return Task.CompletedTask;
    }

    private async void AutoLogInfo(string text)
    {
        // One log file per galaxy, named from its war file name and stored under the client's base
        // data path.
        var logFile = $"{this.GetParentClient().BaseDataPath}" +
            $@"\InfoLog_{Client.ClientData.GalaxyData.SelectedGalaxy.FullWarFileName}_AutoLog.txt";

        await _autoLogLock.WaitAsync();
        try
        {
            if (!File.Exists(logFile))
            {
                // Creates an empty file and closes the stream it opens before the append below.
                File.Create(logFile).Close();
            }

            using var sw = File.AppendText(logFile);

            await sw.WriteLineAsync(text);
        }
        finally
        {
            _autoLogLock.Release();
        }
    }

    private void UserControlPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Marked handled first so the navigation keys below go no further; the default case sets
        // it back to false.
        e.Handled = true;

        switch (e.Key)
        {
            case Key.PageDown:
                InfoText.PageDown();

                break;

            case Key.PageUp:
                InfoText.PageUp();

                break;

            case Key.Home:
                InfoText.ScrollToHome();

                break;

            case Key.End:
                InfoText.ScrollToEnd();

                break;

            default:
                // A key pressed with no modifier moves focus to the flight collection, and because
                // Handled is false the key keeps routing.
                if (e.KeyboardDevice.Modifiers == ModifierKeys.None)
                {
                    Client.UI.FlightCollection.UpdateFocus(true);
                }

                e.Handled = false;

                break;
        }
    }

    private void ScrollToEndClick(object sender, RoutedEventArgs e) => InfoText.ScrollToEnd();

    private async void SaveLogClick(object sender, RoutedEventArgs e)
    {
        var dialog = new Microsoft.Win32.SaveFileDialog
        {
            InitialDirectory = this.GetParentClient().BaseDataPath,
            RestoreDirectory = true,
            DefaultExt = ".txt",
            Filter = "Text documents (.txt)|*.txt|HTML Documents (.html)|*.html",
            FileName = $@"InfoLog_{Client.ClientData.GalaxyData.SelectedGalaxy.FullWarFileName}" +
                $"_{Dates.FileTimestamp}"
        };

        if (dialog.ShowDialog() != true)
        {
            return;
        }

        using var sw = new StreamWriter(dialog.FileName);

        // FilterIndex counts from 1, so 2 is the HTML filter and writes the Export result; any
        // other choice writes the plain text of the whole document.
        if (dialog.FilterIndex == 2)
        {
            await sw.WriteAsync(InfoText.Export(dialog.SafeFileName));
        }
        else
        {
            await sw.WriteAsync(new TextRange(InfoText.Document.ContentStart, InfoText.Document.ContentEnd).Text);
        }
    }

    private void ToggleInfoViewClick(object sender, RoutedEventArgs e) => Client.UI.FlightCollection.ToggleInfo();

    /// <summary>
    /// Clearing is sent through the input box as a command string rather than calling ClearInfoText
    /// here.
    /// </summary>
    private void ClearInfoClick(object sender, RoutedEventArgs e) => Client.UI.InputBox.Clear("CLS INFO");

    /// <summary>
    /// Counts as at the bottom within 8 units: for extent 500 and viewport 300, an offset of 193
    /// gives round(493) &gt;= round(492), which is true.
    /// </summary>
    private void InfoTextScrollChanged(object sender, ScrollChangedEventArgs e) =>
        _isScrollBarAtBottom = Math.Round(e.ViewportHeight + e.VerticalOffset) >= Math.Round(e.ExtentHeight - 8);

    /// <summary>
    /// Any size change scrolls to the end whatever the flag says.
    /// </summary>
    private void InfoTextSizeChanged(object sender, SizeChangedEventArgs e) => InfoText.ScrollToEnd();
}
