/*
 * Asks for a team handle and name; Completed becomes true only when both are non-empty and the
 * user saves or presses Enter in the name box.
 */
using System.Windows;

namespace PriroLin.Client.Controls;

/// <summary>
/// 建立校隊 Dialog
/// </summary>
internal sealed partial class CreateTeamDialog : Window
{
    /// <summary>
    /// Stays false on Cancel or any other close, so the caller can tell a save from a dismissal.
    /// </summary>
    public bool Completed { get; set; }

    /// <summary> 建構式 </summary>
    internal CreateTeamDialog()
    {
        InitializeComponent();
    }
 
    private void SaveClick(object sender, RoutedEventArgs e)
    {
        // Either field empty keeps the dialog open without feedback.
        if (TeamHandle.Text.Length is 0 || TeamName.Text.Length is 0) return;
        Completed = true;
        Close();
    }

    private void CancelClick(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private void CheckForEnter(object sender, System.Windows.Input.KeyEventArgs e)
    {
        if (e.Key is not System.Windows.Input.Key.Enter) return;
        if (sender is not System.Windows.Controls.TextBox) return;
        // Enter in the handle box only moves focus to the name box.
        if (Equals(sender, TeamHandle))
        {
            TeamName.Focus();
            return;
        }
        if (!Equals(sender, TeamName)
            || TeamHandle is null
            || TeamName is null
            || TeamHandle.Text.Length is 0
            || TeamName.Text.Length is 0) return;
        Completed = true;
        Close();
    }

    private void WindowLoaded(object sender, RoutedEventArgs e)
    { TeamHandle.Focus(); }

}
