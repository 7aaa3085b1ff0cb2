/*
 * Shows and edits how a managed planet's workforce is split across sectors, drawing each sector's
 * assigned, employed and capacity shares as proportional bars. On load it checks the selected
 * base, fills the header labels, fetches the planet from the flight service and keeps its user
 * settings and computed values in two fields. It then binds the input fields to the settings'
 * percentage properties and the labels to the values, and draws the bars. Update sends the
 * settings back to the service and returns to the planetary management menu on a single success
 * result; otherwise it shows the parsed messages. Cancel, Escape and a failed load also return to
 * that menu, and a resize redraws the bars.
 */
using PriroLin.Client.Classes;
using PriroLin.Common.Client;
using PriroLin.Common.PlanetaryData;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static PriroLin.Client.Classes.Bindings;

namespace PriroLin.Client.Controls.Menu.PlanetaryManagement
{
    /// <summary>
    /// Interaction logic for Labor.xaml
    /// </summary>
    internal sealed partial class Labor : UserControl
    {
        /// <summary>
        /// Holds the editable labor and engineering assignments that the input fields write into
        /// and that UpdateClick sends. It stays null until UserControlLoaded fetches the planet,
        /// which is why BindItems and DrawBars check it first.
        /// </summary>
        private PlanetUserSetting _planetUserSetting = null!;

        /// <summary>
        /// Holds the planet's employment, capacity and population figures, shown read-only. Like
        /// the settings, it is null until the fetch in UserControlLoaded succeeds.
        /// </summary>
        private PlanetValue _planetValue = null!;

        public Labor()
        {
            InitializeComponent();
        }

        #region interface properties

        /// <summary>
        /// Looked up through the parent chain on every access rather than stored, so it reflects
        /// whatever client hosts the control at that moment.
        /// </summary>
        private IPriroLinClient Client => this.GetParentClient();

        #endregion interface properties

        #region private methods

        /// <summary>
        /// Connects every on-screen field to its property by name. It returns without binding while
        /// either source is null, so it must run after both fields are set.
        /// </summary>
        private void BindItems()
        {
            if (_planetValue == null || _planetUserSetting == null)
            {
                return;
            }

            // Each labor assignment is bounded to 0 to 100 and shown as a percentage. Housing is
            // the only assignment passed required: false.
            LaborAgri.Bind(_planetUserSetting, nameof(PlanetUserSetting.LaborAssignedAg), 0.0m, 100.0m, required: true, DisplayType.Percentage);
            LaborServices.Bind(_planetUserSetting, nameof(PlanetUserSetting.LaborAssignedSv), 0.0m, 100.0m, required: true, DisplayType.Percentage);
            LaborMining.Bind(_planetUserSetting, nameof(PlanetUserSetting.LaborAssignedMi), 0.0m, 100.0m, required: true, DisplayType.Percentage);
            LaborEng.Bind(_planetUserSetting, nameof(PlanetUserSetting.LaborAssignedEng), 0.0m, 100.0m, required: true, DisplayType.Percentage);
            LaborArm.Bind(_planetUserSetting, nameof(PlanetUserSetting.LaborAssignedAr), 0.0m, 100.0m, required: true, DisplayType.Percentage);
            LaborShipyard.Bind(_planetUserSetting, nameof(PlanetUserSetting.LaborAssignedSy), 0.0m, 100.0m, required: true, DisplayType.Percentage);
            LaborHousing.Bind(_planetUserSetting, nameof(PlanetUserSetting.LaborAssignedHo), 0.0m, 100.0m, required: false, DisplayType.Percentage);
            LaborBureaucrats.Bind(_planetUserSetting, nameof(PlanetUserSetting.LaborAssignedBu), 0.0m, 100.0m, required: true, DisplayType.Percentage);
            // Both bounds given for the total are 100, so a total of exactly 100 is the only value
            // inside the range. The engineering total at EngTotal uses the same pair.
            LaborTotal.Bind(_planetUserSetting, nameof(PlanetUserSetting.LaborTotals), 100.0m, 100.0m, required: false, DisplayType.Percentage);

            EngServices.Bind(_planetUserSetting, nameof(PlanetUserSetting.EngAssignedSv), 0.0m, 100.0m, required: true, DisplayType.Percentage);
            EngMining.Bind(_planetUserSetting, nameof(PlanetUserSetting.EngAssignedMi), 0.0m, 100.0m, required: true, DisplayType.Percentage);
            EngEng.Bind(_planetUserSetting, nameof(PlanetUserSetting.EngAssignedEng), 0.0m, 100.0m, required: true, DisplayType.Percentage);
            EngArm.Bind(_planetUserSetting, nameof(PlanetUserSetting.EngAssignedAr), 0.0m, 100.0m, required: true, DisplayType.Percentage);
            EngShipYard.Bind(_planetUserSetting, nameof(PlanetUserSetting.EngAssignedSy), 0.0m, 100.0m, required: true, DisplayType.Percentage);
            EngTotal.Bind(_planetUserSetting, nameof(PlanetUserSetting.EngTotals), 100.0m, 100.0m, required: false, DisplayType.Percentage);

            // These labels show figures from the planet value and take no range or required flag.
            EmpAcHydroLabel.Bind(_planetValue, nameof(PlanetValue.EmployedHy));
            EmpAcAgriLabel.Bind(_planetValue, nameof(PlanetValue.EmployedAg));
            EmpAcServicesLabel.Bind(_planetValue, nameof(PlanetValue.EmployedSv));
            EmpAcMiningLabel.Bind(_planetValue, nameof(PlanetValue.EmployedMi));
            EmpAcEngLabel.Bind(_planetValue, nameof(PlanetValue.EmployedEng));
            EmpAcArmLabel.Bind(_planetValue, nameof(PlanetValue.EmployedAr));
            EmpAcShipYardLabel.Bind(_planetValue, nameof(PlanetValue.EmployedSy));
            EmpAcHousingLabel.Bind(_planetValue, nameof(PlanetValue.EmployedHo));
            EmpAcBureaucratsLabel.Bind(_planetValue, nameof(PlanetValue.EmployedBu));
            EmpAcUnemployedLabel.Bind(_planetValue, nameof(PlanetValue.EmployedUe));

            CapPerHydroLabel.Bind(_planetValue, nameof(PlanetValue.CapacityPercentageHy), DisplayType.Percentage);
            CapPerServicesLabel.Bind(_planetValue, nameof(PlanetValue.CapacityPercentageSv), DisplayType.Percentage);
            CapPerMiningLabel.Bind(_planetValue, nameof(PlanetValue.CapacityPercentageMi), DisplayType.Percentage);
            CapPerEngLabel.Bind(_planetValue, nameof(PlanetValue.CapacityPercentageEng), DisplayType.Percentage);
            CapPerArmLabel.Bind(_planetValue, nameof(PlanetValue.CapacityPercentageAr), DisplayType.Percentage);
            CapPerShipYardLabel.Bind(_planetValue, nameof(PlanetValue.CapacityPercentageSy), DisplayType.Percentage);

            EmpPerHydroLabel.Bind(_planetValue, nameof(PlanetValue.ActualPercentageHy), DisplayType.Percentage);
            EmpPerAgriLabel.Bind(_planetValue, nameof(PlanetValue.ActualPercentageAg), DisplayType.Percentage);
            EmpPerServicesLabel.Bind(_planetValue, nameof(PlanetValue.ActualPercentageSv), DisplayType.Percentage);
            EmpPerMiningLabel.Bind(_planetValue, nameof(PlanetValue.ActualPercentageMi), DisplayType.Percentage);
            EmpPerEngLabel.Bind(_planetValue, nameof(PlanetValue.ActualPercentageEng), DisplayType.Percentage);
            EmpPerArmLabel.Bind(_planetValue, nameof(PlanetValue.ActualPercentageAr), DisplayType.Percentage);
            EmpPerShipYardLabel.Bind(_planetValue, nameof(PlanetValue.ActualPercentageSy), DisplayType.Percentage);
            EmpPerHousingLabel.Bind(_planetValue, nameof(PlanetValue.ActualPercentageHo), DisplayType.Percentage);
            EmpPerBureaucratsLabel.Bind(_planetValue, nameof(PlanetValue.ActualPercentageBu), DisplayType.Percentage);
            EmpPerUnemployedLabel.Bind(_planetValue, nameof(PlanetValue.ActualPercentageUe), DisplayType.Percentage);
        }

        /// <summary>
        /// Sizes each bar as the same fraction of one shared width, so all bars share a common
        /// scale. Hydro has no assigned or engineering bar, housing and bureaucrats have no
        /// capacity or engineering bar, and unemployed has only an employed bar.
        /// </summary>
        private void DrawBars()
        {
            if (_planetValue == null || _planetUserSetting == null)
            {
                return;
            }

            // The scale is the combined rendered width of the four grid columns. Before layout
            // these widths are 0, so every bar is drawn at width 0 until a SizeChanged call
            // redraws them.
            double scale = Column1.ActualWidth + Column2.ActualWidth + Column3.ActualWidth + Column4.ActualWidth;

            // The width is scale times the fraction, rounded to two decimals; for example, a scale
            // of 400 and 0.25 gives 100.
            HyEmployedBar.Width = Math.Round(scale * _planetValue.ActualPercentageHy, 2);
            HyCapacityBar.Width = Math.Round(scale * _planetValue.CapacityPercentageHy, 2);

            AgEmployedBar.Width = Math.Round(scale * _planetValue.ActualPercentageAg, 2);
            // Only the agriculture employed bar gets a tooltip. N formats the count with
            // separators, and P shows the fraction as a percentage, so 0.25 reads as 25.00 %.
            AgEmployedBar.ToolTip = $"Agriculture Employed {_planetValue.EmployedAg:N} ({_planetValue.ActualPercentageAg:P})";
            AgAssignedBar.Width = Math.Round(scale * _planetUserSetting.LaborAssignedAg, 2);

            SvEmployedBar.Width = Math.Round(scale * _planetValue.ActualPercentageSv, 2);
            SvCapacityBar.Width = Math.Round(scale * _planetValue.CapacityPercentageSv, 2);
            SvAssignedBar.Width = Math.Round(scale * _planetUserSetting.LaborAssignedSv, 2);
            SvEngBar.Width = Math.Round(scale * _planetUserSetting.EngAssignedSv, 2);

            MiEmployedBar.Width = Math.Round(scale * _planetValue.ActualPercentageMi, 2);
            MiCapacityBar.Width = Math.Round(scale * _planetValue.CapacityPercentageMi, 2);
            MiAssignedBar.Width = Math.Round(scale * _planetUserSetting.LaborAssignedMi, 2);
            MiEngBar.Width = Math.Round(scale * _planetUserSetting.EngAssignedMi, 2);

            EngEmployedBar.Width = Math.Round(scale * _planetValue.ActualPercentageEng, 2);
            EngCapacityBar.Width = Math.Round(scale * _planetValue.CapacityPercentageEng, 2);
            EngAssignedBar.Width = Math.Round(scale * _planetUserSetting.LaborAssignedEng, 2);
            EngEngBar.Width = Math.Round(scale * _planetUserSetting.EngAssignedEng, 2);

            ArEmployedBar.Width = Math.Round(scale * _planetValue.ActualPercentageAr, 2);
            ArCapacityBar.Width = Math.Round(scale * _planetValue.CapacityPercentageAr, 2);
            ArAssignedBar.Width = Math.Round(scale * _planetUserSetting.LaborAssignedAr, 2);
            ArEngBar.Width = Math.Round(scale * _planetUserSetting.EngAssignedAr, 2);

            SyEmployedBar.Width = Math.Round(scale * _planetValue.ActualPercentageSy, 2);
            SyCapacityBar.Width = Math.Round(scale * _planetValue.CapacityPercentageSy, 2);
            SyAssignedBar.Width = Math.Round(scale * _planetUserSetting.LaborAssignedSy, 2);
            SyEngBar.Width = Math.Round(scale * _planetUserSetting.EngAssignedSy, 2);

            HoEmployedBar.Width = Math.Round(scale * _planetValue.ActualPercentageHo, 2);
            HoAssignedBar.Width = Math.Round(scale * _planetUserSetting.LaborAssignedHo, 2);

            BuEmployedBar.Width = Math.Round(scale * _planetValue.ActualPercentageBu, 2);
            BuAssignedBar.Width = Math.Round(scale * _planetUserSetting.LaborAssignedBu, 2);

            UeEmployedBar.Width = Math.Round(scale * _planetValue.ActualPercentageUe, 2);
        }

        /// <summary>
        /// Leaves the screen without sending anything to the service. The click, Escape and
        /// failed-update paths share this method.
        /// </summary>
        private async Task Cancel()
        {
            await this.Client.ChangeState(this, ClientState.MenuPlanetaryManagementMenu);
        }

        private async void UpdateClick(object sender, RoutedEventArgs e)
        {
            // Stops on any child field that reports an invalid value, so nothing is sent while an
            // input is out of range or a required one is empty.
            if (MainContent.Children.HasInvalidValues())
            {
                return;
            }

            if (_planetUserSetting == null)
            {
                _ = SEMessageBox.Show("Unable to read planet user settings.");
                await Cancel();
                return;
            }


            // Sends the whole settings object, and the service answers with a collection of result
            // codes.
            Collection<UpdateUserSettingResult> results = await this.Client.ClientData.FlightServiceClient.UpdatePlanet(_planetUserSetting);
            // The screen closes silently only when there is exactly one result and that result is
            // Success. Two results that include Success still fall through to the message box.
            if (results.Count == 1)
            {
                if (results.Any(uusr => uusr == UpdateUserSettingResult.Success))
                {
                    await this.Client.ChangeState(this, ClientState.MenuPlanetaryManagementMenu);
                    return;
                }
            }

            // ParseUpdate turns the result codes into message lines, joined one per line, and also
            // decides through leaveScreen whether the screen should close after the message.
            _ = SEMessageBox.Show(string.Join(Environment.NewLine, ParseUpdate.Parse(results, out bool leaveScreen)));
            if (leaveScreen)
            {
                await this.Client.ChangeState(this, ClientState.MenuPlanetaryManagementMenu);
            }
        }

        private async void CancelClick(object sender, RoutedEventArgs e)
        {
            await Cancel();
        }

        /// <summary>
        /// The bar widths depend on the rendered column widths, so every size change recomputes
        /// them.
        /// </summary>
        private void UserControlSizeChanged(object sender, SizeChangedEventArgs e)
        {
            DrawBars();
        }

        /// <summary>
        /// Escape is handled on key release and acts like the cancel button.
        /// </summary>
        private async void UserControlKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                await Cancel();
            }
        }

        /// <summary>
        /// Builds the screen in a fixed order: validate the selected base, fill the static labels,
        /// fetch the planet, store the two fields, then bind and draw.
        /// </summary>
        private async void UserControlLoaded(object sender, RoutedEventArgs e)
        {
            // Without a selected base there is no planet id to fetch, so the control shows a
            // message and returns to the menu.
            if (this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase == null)
            {
                _ = SEMessageBox.Show("Invalid Planet");
                await this.Client.ChangeState(this, ClientState.MenuPlanetaryManagementMenu);
                return;
            }

            // The colony name is added in parentheses only when it is not null or whitespace.
            HeaderLabel.Text = "Modify Labor Settings for " + this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.PlanetId + (!string.IsNullOrWhiteSpace(this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.ColonyName) ? " (" + this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.ColonyName + ")" : string.Empty);

            PlanetStatsLabel.Text = $"Habitability Rating: {this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.Hab:0.00%}  Metal Rating: {this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.Met:0.00%}";

            PlanetLabel.Text = this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.PlanetId + (this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.ColonyName?.Length == 0 ? string.Empty : " (" + this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.ColonyName + ")");
            Hab.Text = $"Habitability Rating: {this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.Hab:0.00%}";
            Met.Text = $"Metal Rating: {this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.Met:0.00%}";

            // The editing area is hidden while the planet is fetched, so no field can be edited
            // before it is bound. The loading message stays visible until the fetch succeeds.
            MainContent.Visibility = Visibility.Hidden;

            // The fetched planet is stored back on the shared galaxy data, and the two fields
            // below are read from it.
            this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementPlanet = await this.Client.ClientData.FlightServiceClient.GetMyPlanet(this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.PlanetId);
            // A missing planet, settings or value each make the screen unusable. Any of the three
            // shows the same message and returns to the menu.
            if (this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementPlanet == null || this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementPlanet.UserSetting == null || this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementPlanet.Value == null)
            {
                _ = SEMessageBox.Show("Invalid Planet");
                await this.Client.ChangeState(this, ClientState.MenuPlanetaryManagementMenu);
                return;
            }

            _planetUserSetting = this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementPlanet.UserSetting;
            _planetValue = this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementPlanet.Value;

            // The #,##0 format shows the population as a whole number with thousands separators,
            // such as 1,234,567.
            Population.Text = $"Population: {_planetValue.Population:#,##0}";

            LoadingMessage.Visibility = Visibility.Collapsed;
            MainContent.Visibility = Visibility.Visible;

            // Binding must come after the fields are assigned, or its null check skips it. Drawing
            // here covers a SizeChanged that fired during the fetch, when DrawBars returned early.
            BindItems();
            DrawBars();

            // Selecting the first field's text before focusing it means typing replaces the
            // current agriculture value.
            LaborAgri.SelectAll();
            LaborAgri.Focus();
        }

        #endregion private methods
    }
}
