/*
 * Binds the window directly to the shared sound preferences so edits apply live, keeps a snapshot
 * taken at construction, and on close restores that snapshot unless Save ran first.
 */
using System.Windows;
using System.Windows.Input;
using PriroLin.Common.Client.WPFClient;
using static PriroLin.Client.Classes.Resources;
using PriroLin.Client.Classes;

namespace PriroLin.Client.Controls {
    public partial class SoundPreferences {
        private bool _save;

        private readonly PriroLin.Common.Client.WPFClient.ClientSettings.SoundPreferences
            _rollbackValue = Settings.SoundPreferences.RollbackClone();

        public SoundPreferences() {
            InitializeComponent();
            DataContext = Settings.SoundPreferences;
        }

        private void ChkLoopedSound(object sender, RoutedEventArgs e) {
            Sounds.UpdateLoopingSounds(this.GetParentClient());
        }

        private void CancelClick(object sender, RoutedEventArgs e) => Close();

        private async void SaveClick(object sender, RoutedEventArgs e) {
            _save = true;
            // Moving focus first lets a control whose binding updates on lost focus commit its
            // value before the settings are saved.
            MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            await Settings.Save();
            Close();
        }

        private void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e) {
            // Only SaveClick sets _save, so Cancel or closing the window any other way rolls the
            // edits back.
            if (!_save) {
                Settings.SoundPreferences.Update(_rollbackValue);
            }
        }
    }
}
