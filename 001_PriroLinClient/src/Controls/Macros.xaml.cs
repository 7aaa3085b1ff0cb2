/*
 * Edits the macro settings by binding the live settings object as DataContext. A clone taken when
 * the window is created is kept for rollback. Save sets a flag, moves focus so the field being
 * edited commits its value to the binding, then awaits the settings save and closes. Any other
 * close copies the clone back, discarding the edits.
 */
using System.ComponentModel;
using System.Windows;
using PriroLin.Common.Client.WPFClient;
using ClientSettings = PriroLin.Common.Client.WPFClient.ClientSettings;

namespace PriroLin.Client.Controls;

public partial class Macros
{
    bool _save;
    readonly ClientSettings.Macros _rollbackValue = Settings.Macros.RollbackClone();

    public Macros()
    {
        InitializeComponent();
        DataContext = Settings.Macros;
    }

    private void CancelClick(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private async void SaveClick(object sender, RoutedEventArgs e)
    {
        _save = true;
        MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
        await Settings.Save();
        Close();
    }

    private void WindowClosing(object sender, CancelEventArgs e)
    {
        if (!_save)
        {
            Settings.Macros.Update(_rollbackValue);
        }
    }
}
