using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PriroLin.Client.Classes;
using PriroLin.Common.Client;
using PriroLin.Common.Client.WPFClient;
using ClientSettings = PriroLin.Common.Client.WPFClient.ClientSettings;

namespace PriroLin.Client.Controls
{
    /// <summary>
    /// Interaction logic for Preferences.xaml
    /// </summary>
    internal sealed partial class Preferences : Window
    {
        /// <summary>
        /// Set only by SaveClick; WindowClosing reads it, so Cancel and any other way of closing
        /// the window restore the snapshot.
        /// </summary>
        private bool _save;
        /// <summary>
        /// Snapshot taken when the window is built; the controls edit the live preferences through
        /// binding, so this holds the prior values for rollback.
        /// </summary>
        private ClientSettings.Preferences _rollbackValue = Settings.Preferences.RollbackClone();

        public Preferences()
        {
            InitializeComponent();
            LayoutList.ItemsSource = Enum.GetValues<DisplayLayout>();
            // Binding to the live settings lets edits take effect immediately, which the change
            // handlers below rely on to preview them.
            DataContext = Settings.Preferences;
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private async void SaveClick(object sender, RoutedEventArgs e)
        {
            _save = true;
            // Moving focus away makes a value still being edited in the focused control reach the
            // settings before they are saved.
            MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            await Settings.Save();
            Close();
        }

        private async void DefaultsClick(object sender, RoutedEventArgs e)
        {
            Settings.Preferences.Update(new ClientSettings.Preferences());
            await Settings.Save();
            // The defaults are already saved, so the snapshot is renewed and a later cancel keeps
            // them.
            _rollbackValue = Settings.Preferences.RollbackClone();
            await this.GetParentClient().UpdateUILayout(layoutChanged: true);
        }

        private async void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!_save)
            {
                // Undoes the previewed edits, and the resource reload reverts any previewed
                // background changes.
                Settings.Preferences.Update(_rollbackValue);
                Classes.Resources.ReloadResources(true, false);
            }
            // Runs whether or not the settings were saved, so scale and layout match the
            // preferences that remain.
            await this.GetParentClient().CalculateScale(!Settings.Preferences.DisableUIScaling);
            await this.GetParentClient().UpdateUILayout(layoutChanged: true);
        }

        private void CbStretchBackgroundsChanged(object sender, RoutedEventArgs e)
        {
            // Reloads resources so the change is previewed while the window is open.
            Classes.Resources.ReloadResources(true, false);
        }

        private void SldBackgroundOpacityValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Classes.Resources.ReloadResources(true, false);
        }

        private async void DisableUIScalingClick(object sender, RoutedEventArgs e)
        {
            // Checked means scaling is disabled, so the flag is inverted; an indeterminate (null)
            // state also passes false.
            if (sender is CheckBox b)
                await this.GetParentClient().CalculateScale(b.IsChecked == false);
        }

        private async void LayoutSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            await this.GetParentClient().UpdateUILayout(layoutChanged: true);
        }
    }
}
