/*
 * Runs the planetary management menu. The constructor reads the shared
 * SelectedPlanetaryManagementBase from GalaxyData, checks it against the player's bases, clears it
 * if stale, and otherwise labels the selection and enables the per-colony buttons. Button clicks
 * and the number keys 1 to 7 both call the same private methods. Each method moves the client to a
 * sub-menu state through ChangeState. The two economic-report methods first fetch the report from
 * FlightServiceClient and pass it along as the state argument.
 */
using System.Linq;
using System.Threading.Tasks;
using PriroLin.Client.Classes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PriroLin.Common.Client;

namespace PriroLin.Client.Controls.Menu.PlanetaryManagement
{
    /// <summary>
    /// Interaction logic for PlanetaryManagementMenu.xaml
    /// </summary>
    internal sealed partial class PlanetaryManagementMenu : UserControl
    {
        // Constructor
        #region Constructor
        public PlanetaryManagementMenu()
        {
            InitializeComponent();
            // With no selected base, the label text and button states stay as the markup sets
            // them.
            if (Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase == null)
            {
                return;
            }

            // A stored selection can point at a base that is no longer in MyBases; All is true
            // when no base shares its PlanetId, and also when MyBases is empty. Clearing the
            // selection lets every later null check treat it as unselected.
            if (Client.ClientData.GalaxyData.MyBases.All(b => b.PlanetId != Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.PlanetId))
            {
                Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase = null;
                return;
            }

            var colonyName = Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.ColonyName;

            // For a planet id of 12 and a colony name of "Alpha", this appends " - Current
            // Selection: 12 (Alpha)"; an empty colony name drops the parenthesised part.
            SelectColonyLabel.Text = SelectColonyLabel.Text + " - Current Selection: " + Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.PlanetId + (colonyName.Length > 0 ? " (" + colonyName + ")" : string.Empty);

            // The chained assignment enables the five controls that act on one selected colony; it
            // does not touch the all-colonies report.
            ModifyPlanetaryOperations.IsEnabled = ModifyLaborAssignments.IsEnabled =
                    ModifyCommoditiesStockpiles.IsEnabled = ModifyShipBuildingLabor.IsEnabled =
                    EconomicReport.IsEnabled = true;
        }
        #endregion

        // Properties
        #region Properties
        private IPriroLinClient Client
        {
            // The client is looked up through GetParentClient on every access rather than being
            // stored in a field.
            get { return this.GetParentClient(); }
        }
        #endregion

        // Methods
        #region Methods
        private void SelectColony()
        {
            // Choosing a colony needs no existing selection, so this call has no guard.
            Client.ChangeState(this, ClientState.MenuPlanetaryManagementSelectColony, string.Empty, null);
        }

        /// <summary>
        /// The null check repeats what the disabled buttons already enforce, because MenuKeyUp
        /// reaches these methods whatever the buttons' IsEnabled state.
        /// </summary>
        private void LoadPlanetaryOperations()
        {
            if (Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase != null)
            {
                Client.ChangeState(this, ClientState.MenuPlanetaryManagementOperations, string.Empty, null);
            }
        }

        private void LoadLaborAssignments()
        {
            if (Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase != null)
            {
                Client.ChangeState(this, ClientState.MenuPlanetaryManagementLabor, string.Empty, null);
            }
        }

        private void LoadCommoditiesStockpiles()
        {
            if (Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase != null)
            {
                Client.ChangeState(this, ClientState.MenuPlanetaryManagementStockpiles, string.Empty, null);
            }
        }

        private void LoadShipBuildingLabor()
        {
            if (Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase != null)
            {
                Client.ChangeState(this, ClientState.MenuPlanetaryManagementShipyards, string.Empty, null);
            }
        }

        private async Task LoadEconomicReport()
        {
            if (Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase == null)
            {
                return;
            }

            // The report for the selected planet is fetched first and then handed to the report
            // screen as the state argument.
            var report = await Client.ClientData.FlightServiceClient.GetEconomicReport(Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.PlanetId);
            await Client.ChangeState(this, ClientState.MenuPlanetaryManagementEconomicReport, report, null);
        }

        private async Task LoadEconomicReportAll()
        {
            // An empty MyBases skips the server request and shows a message box instead of
            // changing state.
            if (!Client.ClientData.GalaxyData.MyBases.IsEmpty)
            {
                var report = await Client.ClientData.FlightServiceClient.GetAllEconomicReports();
                await Client.ChangeState(this, ClientState.MenuPlanetaryManagementEconomicReportAll, report, null);
            }
            else
            {
                SEMessageBox.Show("You do not own any planets!");
            }
        }
        #endregion

        // Events
        #region Events
        private void SelectColonyClick(object sender, RoutedEventArgs e)
        {
            SelectColony();
        }

        private void ModifyPlanetaryOperationsClick(object sender, RoutedEventArgs e)
        {
            LoadPlanetaryOperations();
        }

        private void ModifyLaborAssignmentsClick(object sender, RoutedEventArgs e)
        {
            LoadLaborAssignments();
        }

        private void ModifyCommoditiesStockpilesClick(object sender, RoutedEventArgs e)
        {
            LoadCommoditiesStockpiles();
        }

        private void ModifyShipBuildingLaborClick(object sender, RoutedEventArgs e)
        {
            LoadShipBuildingLabor();
        }

        /// <summary>
        /// Because the handler is async void, the click returns to the UI as soon as the first
        /// await yields.
        /// </summary>
        private async void EconomicReportClick(object sender, RoutedEventArgs e)
        {
            await LoadEconomicReport();
        }

        private async void EconomicReportAllClick(object sender, RoutedEventArgs e)
        {
            await LoadEconomicReportAll();
        }

        /// <summary>
        /// Top-row digits and numpad digits map to the same seven actions as the buttons, in menu
        /// order; any other key is ignored.
        /// </summary>
        private async void MenuKeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.D1:
                case Key.NumPad1:
                    SelectColony();
                    break;

                case Key.D2:
                case Key.NumPad2:
                    LoadPlanetaryOperations();
                    break;

                case Key.D3:
                case Key.NumPad3:
                    LoadLaborAssignments();
                    break;

                case Key.D4:
                case Key.NumPad4:
                    LoadCommoditiesStockpiles();
                    break;

                case Key.D5:
                case Key.NumPad5:
                    LoadShipBuildingLabor();
                    break;

                case Key.D6:
                case Key.NumPad6:
                    await LoadEconomicReport();
                    break;

                case Key.D7:
                case Key.NumPad7:
                    await LoadEconomicReportAll();
                    break;
            }
        }
        #endregion
    }
}
