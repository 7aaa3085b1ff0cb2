/*
 * Shows a notes window whose text is loaded from, and saved to, a text file under the client's
 * current data path. The window starts hidden and ShowGalaxyNotes reveals it. A normal close only
 * hides and saves it, so the same instance is reused. Dispose sets a flag so the next close really
 * closes, after saving. AddNote appends text on its own line, optionally prefixed with the local
 * date and time, and writes the file at once.
 */
using System.ComponentModel;
using System.IO;
using System.Windows;
using PriroLin.Client.Classes;
using PriroLin.Common.Client;

namespace PriroLin.Client.Controls;

public partial class GalaxyNotes : Window, IGalaxyNotes
{
    readonly string _galaxyNotesFilename;
    bool _dispose;

    public GalaxyNotes()
    {
        InitializeComponent();
        // The path is fixed when the window is built, so a later change of CurrentDataPath does
        // not move where notes are saved.
        _galaxyNotesFilename = Path.Combine(this.GetParentClient().CurrentDataPath, "GalaxyNotes.txt");

        Visibility = Visibility.Hidden;

        if (File.Exists(_galaxyNotesFilename))
        {
            Notes.Text = File.ReadAllText(_galaxyNotesFilename);
        }
    }

    public void Dispose()
    {
        _dispose = true;
        Close();
    }

    public void ShowGalaxyNotes()
    {
        Visibility = Visibility.Visible;
        Focus();
    }

    public void AddNote(string text, bool timestamp = true)
    {
        // Makes each added note start on a fresh line. Empty or whitespace-only text gets no
        // leading break.
        if (!string.IsNullOrWhiteSpace(Notes.Text) && !Notes.Text.EndsWith(Environment.NewLine))
        {
            Notes.Text += Environment.NewLine;
        }

        if (timestamp)
        {
            Notes.Text += $"{DateTimeOffset.Now.LocalDateTime.ToShortDateString()} {DateTimeOffset.Now.LocalDateTime.ToShortTimeString()}: ";
        }

        Notes.Text += text;
        Save();

        Notes.ScrollToEnd();
    }

    void Save()
    {
        File.WriteAllText(_galaxyNotesFilename, Notes.Text);
    }

    private void WindowClosing(object sender, CancelEventArgs e)
    {
        if (_dispose)
        {
            Save();
            return;
        }

        Visibility = Visibility.Hidden;
        // Cancelling keeps the window alive for the next ShowGalaxyNotes. Only the Dispose path
        // lets the close go through.
        e.Cancel = true;
        Save();
    }

    private void SaveAndCloseClick(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private void WindowLoaded(object sender, RoutedEventArgs e)
    {
        Notes.ScrollToEnd();
    }
}
