/*
 * Lets the player edit the operating settings of one of their planets. When the control loads, it
 * fetches the planet for the selected base, binds that planet's user-setting object to the input
 * controls, and sends the edited object back when the player clicks Update. BindItems and
 * UpdateClick both depend on _planetUserSetting, which only UserControlLoaded sets. Success,
 * cancel, Escape, an invalid planet, and any update result that requires leaving all return to the
 * planetary management menu state.
 */
namespace PriroLin.Client.Controls.Menu.PlanetaryManagement
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Classes;
    using Common.Client;
    using PriroLin.Common;
    using PriroLin.Common.PlanetaryData;

    internal sealed partial class Operations : UserControl
    {
        /// <summary>
        /// Set only after the server returns a planet with a non-null UserSetting. The controls
        /// write into this same object, so UpdateClick sends whatever values the bindings have
        /// stored in it.
        /// </summary>
        private PriroLin.Common.PlanetaryData.PlanetUserSetting? _planetUserSetting;

        public Operations()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Looked up again on every access rather than cached in a field.
        /// </summary>
        private IPriroLinClient Client => this.GetParentClient();

        private void BindItems()
        {
            if (_planetUserSetting == null)
            {
                return;
            }

            // Each Bind call ties a control to the property named by nameof on the shared settings
            // object and passes a minimum and maximum. For example, conscription rate gets 0 to
            // 100 as a decimal, and immigration limit gets 0 to int.MaxValue as a whole number.
            this.ImmigrationLimit.Bind(
                _planetUserSetting,
                nameof(_planetUserSetting.LimitImmigration),
                0,
                int.MaxValue,
                true,
                Bindings.DisplayType.Number);
            this.ConscriptionRate.Bind(
                _planetUserSetting,
                nameof(_planetUserSetting.ConscriptionRate),
                0.0M,
                100.0M,
                true,
                Bindings.DisplayType.Decimal);
            this.MaxTroops.Bind(
                _planetUserSetting,
                nameof(_planetUserSetting.LimitTroops),
                0,
                int.MaxValue,
                true,
                Bindings.DisplayType.Number);
            this.TradeSurplus.Bind(
                _planetUserSetting,
                nameof(_planetUserSetting.TradeSurplus),
                0.0M,
                2000.0M,
                true,
                Bindings.DisplayType.Decimal);
            this.DistressChannel.Bind(
                _planetUserSetting,
                nameof(_planetUserSetting.DistressChannel),
                0,
                this.Client.ClientData.GalaxyData.SelectedGalaxy!.MaxRadioChannelNumber);
            this.DistressChannel.Bind(
                _planetUserSetting,
                nameof(_planetUserSetting.DistressChannel),
                0,
                99999);
            this.AllianceCode.Bind(
                _planetUserSetting,
                nameof(_planetUserSetting.AllianceCode),
                0,
                999999);
            // The colony name is bound without a range. Its value is what UpdateClick later copies
            // into the local base list.
            this.ColonyName.Bind(
                _planetUserSetting,
                nameof(_planetUserSetting.ColonyName));
        }

        private async Task Cancel()
        {
            await this.Client.ChangeState(this, ClientState.MenuPlanetaryManagementMenu);
        }

        private async void UpdateClick(object sender, RoutedEventArgs e)
        {
            // Returns before any server call when a child control reports an invalid value, so the
            // player stays on the screen to correct it.
            if (this.MainContent.Children.HasInvalidValues())
            {
                return;
            }

            if (_planetUserSetting == null)
            {
                SEMessageBox.Show("Unable to read planet user settings.");
                await this.Cancel();
                return;
            }

            var result = await this.Client.ClientData.FlightServiceClient.UpdatePlanet(_planetUserSetting);
            // Counts as success only when exactly one result comes back and it is Success. Several
            // results, even if one is Success, fall through to the message path. On success, the
            // matching MyBases entry gets the new colony name so the local list agrees with the
            // server; First throws if no base has this PlanetId.
            if (result.Count == 1)
            {
                if (result.Any(uusr => uusr == PriroLin.Common.PlanetaryData.UpdateUserSettingResult.Success))
                {
                    this.Client.ClientData.GalaxyData.MyBases.First(mb => mb.PlanetId == _planetUserSetting.PlanetId).ColonyName =
                        _planetUserSetting.ColonyName;
                    await this.Client.ChangeState(this, ClientState.MenuPlanetaryManagementMenu);
                    return;
                }
            }

            // ParseUpdate turns every returned result into a message line and reports through
            // leaveScreen whether the player must leave this screen; the screen closes only after the
            // message box is dismissed.
            SEMessageBox.Show(
                string.Join(Environment.NewLine, ParseUpdate.Parse(result, out var leaveScreen)));

            if (leaveScreen)
            {
                await this.Client.ChangeState(this, ClientState.MenuPlanetaryManagementMenu);
            }
        }

        private async void CancelClick(object sender, RoutedEventArgs e)
        {
            await this.Cancel();
        }

        private async void UserControlKeyUp(object sender, KeyEventArgs e)
        {
            // Escape acts like the Cancel button, and other keys are ignored.
            if (e.Key == Key.Escape)
            {
                await this.Cancel();
            }
        }

        private async void UserControlLoaded(object sender, RoutedEventArgs e)
        {
            if (this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase == null)
            {
                SEMessageBox.Show("Invalid Planet");
                await this.Client.ChangeState(this, ClientState.MenuPlanetaryManagementMenu);
                return;
            }

            // For a base with PlanetId 42 and colony name "Alpha", the header ends "for 42
            // (Alpha)". When the name is blank or whitespace, it ends "for 42" with no
            // parentheses.
            this.HeaderLabel.Text = $"Modify Planetary Operations for {this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.PlanetId}{(string.IsNullOrWhiteSpace(this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.ColonyName) ? string.Empty : $" ({this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.ColonyName})")}";

            // Keeps the inputs hidden while the planet is fetched, so nothing can be edited before
            // the bindings exist.
            this.MainContent.Visibility = Visibility.Collapsed;
            // Stored in the shared GalaxyData, replacing any planet fetched earlier.
            this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementPlanet =
                await this.Client.ClientData.FlightServiceClient.GetMyPlanet(
                    this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.PlanetId);

            if (this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementPlanet == null
                || this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementPlanet.UserSetting == null)
            {
                SEMessageBox.Show("Invalid Planet");
                await this.Client.ChangeState(this, ClientState.MenuPlanetaryManagementMenu);
                return;
            }

            _planetUserSetting = this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementPlanet.UserSetting;
            this.BindItems();

            this.LoadingMessage.Visibility = Visibility.Collapsed;
            this.MainContent.Visibility = Visibility.Visible;
            // Selecting all the text lets the player's first keystrokes replace the current
            // immigration limit.
            this.ImmigrationLimit.SelectAll();
            this.ImmigrationLimit.Focus();
        }
    }
}
