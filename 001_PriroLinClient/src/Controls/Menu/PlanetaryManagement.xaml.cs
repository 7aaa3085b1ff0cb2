using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PriroLin.Client.Classes;

namespace PriroLin.Client.Controls.Menu
{
  /// <summary>
  /// Interaction logic for PlanetaryManagement.xaml
  /// </summary>
  internal sealed partial class PlanetaryManagement
  {
    #region .ctor

    /// <summary>
    /// The menu shows its selection state on construction. Every per-colony button stays disabled
    /// until a valid selection is confirmed.
    /// </summary>
    public PlanetaryManagement()
    {
      // Required to initialize variables
      InitializeComponent();

      // Simple exit clause
      if (CData.SelectedPMPlanetBase == null)
      {
        // If there's no planet selected, just break out
        return;
      }

      // Make sure the player still owns this colony (and that we haven't changed our collection between form changes)
      if (CData.MyBases.Exists(b => b.PlanetString == CData.SelectedPMPlanetBase.PlanetString) == false)
      {
        // If the planet is no longer in our list, just break out, and ensure our string can't be obtained.
        CData.SelectedPMPlanetBase = null;
        // Clearing the selection also makes the static loaders below refuse to navigate, even if
        // reached by keyboard.
        return;
      }

      // Get our colony name
      var colony = CData.SelectedPMPlanetBase.ColonyName;

      // Create our lbl display
      lblSelectColony.Content = string.Format("{0} - Current Selection: {1}{2}", lblSelectColony.Content, CData.SelectedPMPlanetBase.PlanetString,
                                (colony.Length > 0 ? string.Format(" ({0})", colony) : string.Empty));

      // Enable other buttons
      btnPMModifyPlanetaryOperations.IsEnabled = btnPMModifyLaborAssignments.IsEnabled = btnPMModifyCommoditiesStockpiles.IsEnabled = btnPMModifyShipBuildingLabor.IsEnabled = btnPMEconomicReport.IsEnabled = true;
    }

    #endregion

    #region Helper Functions

    /// <summary>
    /// Send client to SelectColony
    /// </summary>
    private static void SelectColony()
    {
      CData.StaticClient.ChangeState(ClientState.MenuPMSelectcolony);
    }

    /// <summary>
    /// Send client to Modify Planetary Operations
    /// </summary>
    private static void LoadPlanetaryOperations()
    {
      // Repeats the null check because the keyboard handler can call this while the buttons are
      // disabled.
      if (CData.SelectedPMPlanetBase != null)
      {
        CData.StaticClient.ChangeState(ClientState.MenuPMPlanetaryOperations);
      }
    }

    /// <summary>
    /// Send client to Load Labor Assignments
    /// </summary>
    private static void LoadLaborAssignments()
    {
      if (CData.SelectedPMPlanetBase != null)
      {
        // PMLabor reads CData.SelectedPMPlanetBase in its constructor, so this guard keeps it from
        // dereferencing null.
        CData.StaticClient.ChangeState(ClientState.MenuPMLaborAssignments);
      }
    }
    
    /// <summary>
    /// Send client to Load Commodities Stockpiles
    /// </summary>
    private static void LoadCommoditiesStockpiles()
    {
      if (CData.SelectedPMPlanetBase != null)
      {
        CData.StaticClient.ChangeState(ClientState.MenuPMCommoditiesStockPiles);
      }
    }
    
    /// <summary>
    /// Send client to Load Ship Building Labor
    /// </summary>
    private static void LoadShipBuildingLabor()
    {
      if (CData.SelectedPMPlanetBase != null)
      {
        CData.StaticClient.ChangeState(ClientState.MenuPMShipBuildingLabor);
      }
    }

    /// <summary>
    /// Send client to Load Economic Report
    /// </summary>
    private static void LoadEconomicReport()
    {
      if (CData.SelectedPMPlanetBase != null)
      {
        // The report is fetched from the server before the info control is shown, so a slow call
        // blocks the UI thread.
        CData.StaticClient.ShowInfoControl(ClientState.MenuPMEconomicReport, Connection.FlightService.GetEconomicReport(CData.SelectedPMPlanetBase.PlanetString), null);
      }
    }

    /// <summary>
    /// Send client to Economic Report for All Planets
    /// </summary>
    private static void LoadEconomicReportAll()
    {
      // Unlike the per-colony items, this needs no selection, only at least one owned planet. Its
      // button is never disabled.
      if (CData.MyBases.Count > 0)
      {
        CData.StaticClient.ShowInfoControl(ClientState.MenuPMEconomicReportAll, Connection.FlightService.GetAllEconomicReports(), null);
      }
      else
      {
        // Reached when MyBases is empty, by button or by key 7.
        MessageBox.Show("You do not own any planets!");
      }
    }

    #endregion

    #region Events

    private void BtnPmSelectColonyClick(object sender, RoutedEventArgs e)
    {
      SelectColony();
    }

    private void BtnPmModifyPlanetaryOperationsClick(object sender, RoutedEventArgs e)
    {
      LoadPlanetaryOperations();
    }

    private void BtnPmModifyLaborAssignmentsClick(object sender, RoutedEventArgs e)
    {
      LoadLaborAssignments();
    }

    private void BtnPmModifyCommoditiesStockpilesClick(object sender, RoutedEventArgs e)
    {
      LoadCommoditiesStockpiles();
    }

    private void BtnPmModifyShipBuildingLaborClick(object sender, RoutedEventArgs e)
    {
      LoadShipBuildingLabor();
    }

    private void BtnPmEconomicReportClick(object sender, RoutedEventArgs e)
    {
      LoadEconomicReport();
    }

    private void BtnPmEconomicReportAllClick(object sender, RoutedEventArgs e)
    {
      LoadEconomicReportAll();
    }

    private void UserControlLoaded(object sender, RoutedEventArgs e)
    {
      // The grid must hold focus for MenuPmMainKeyUp to receive number keys. The XAML marks it
      // Focusable for this reason.
      MainContent.Focus();
    }

    private void MenuPmMainKeyUp(object sender, KeyEventArgs e)
    {
      // Top-row and numpad digits are handled alike. The digits match the numbered button
      // captions.
      switch (e.Key)
      {
        // Key shortcuts ignore IsEnabled on the buttons, so each loader checks for a selection
        // itself.
        case Key.D1:
        case Key.NumPad1:
          {
            // Select Colony
            SelectColony();
            break;
          }

        case Key.D2:
        case Key.NumPad2:
          {
            // Modify Planetary Operations
            LoadPlanetaryOperations();
            break;
          }

        case Key.D3:
        case Key.NumPad3:
          {
            // Modify Labor Assignments
            LoadLaborAssignments();
            break;
          }

        case Key.D4:
        case Key.NumPad4:
          {
            // Modify Commodities Stockpile
            LoadCommoditiesStockpiles();
            break;
          }

        case Key.D5:
        case Key.NumPad5:
          {
            // Modify Ship Building Labor
            LoadShipBuildingLabor();
            break;
          }

        case Key.D6:
        case Key.NumPad6:
          {
            // Economic Report
            LoadEconomicReport();
            break;
          }

        // Other keys fall through with no action.
        case Key.D7:
        case Key.NumPad7:
          {
            // Economic Report, All Planets
            LoadEconomicReportAll();
            break;
          }
      }
    }

    #endregion
  }
}
