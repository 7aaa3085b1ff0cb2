using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using PriroLin.Client.Classes;
using PriroLin.Common.PlanetaryData;

namespace PriroLin.Client.Controls.Menu
{
  /// <summary>
  /// Interaction logic for PMLabor.xaml
  /// </summary>
  internal sealed partial class PMLabor
  {
    /// <summary>
    /// Settings the player edits; BtnUpdateClick sends this object to the server. Left null if the
    /// planet lookup in the constructor fails.
    /// </summary>
    private readonly PlanetUserSettings _us;
    /// <summary>
    /// Server-computed figures for the planet, shown read-only in the label columns.
    /// </summary>
    private readonly PlanetValues _pv;

    #region .ctor

    /// <summary>
    /// Fetches a fresh copy of the selected planet on every open, so the screen never edits the
    /// copy held by the management menu.
    /// </summary>
    public PMLabor()
    {
      // Required to initialize variables
      InitializeComponent();

      // Set the header
      lblHeader.Content = string.Format("Modify Labor Settings for {0}", CData.SelectedPMPlanetBase.PlanetString);

      // Get the selected planet
      CData.SelectedPMPlanetFull = Connection.FlightService.GetMyPlanet(CData.SelectedPMPlanetBase.PlanetString);
      // Make sure we obtained the planet
      if (CData.SelectedPMPlanetFull == null)
      {
        // If not MessageBox and return to planetary management
        MessageBox.Show("Invalid Planet");
        // The constructor returns before BindItems, so no control is bound. The Loaded handler
        // still runs if this control is shown after the state change.
        CData.StaticClient.ChangeState(ClientState.MenuPlanetaryManagement);
        return;
      }

      // Retrieve the respective values
      _us = CData.SelectedPMPlanetFull.UserSettings;
      // Both fields come from the same fetched planet, so inputs and labels describe one snapshot.
      _pv = CData.SelectedPMPlanetFull.Values;

      // Bind controls
      BindItems();
    }

    #endregion

    #region Helper Functions

    /// <summary>
    /// Binds relevant UIElements to their collections
    /// </summary>
    private void BindItems()
    {
      // Bind user inputs
      // LaborAssigned
      Bindings.Bind(txtLaborAgri, _us, "LaborAssignedAg", 0, 100, true, "{0:0.#0##%}", true);
      // Each input is bound to a named property with a 0 to 100 range. Housing is the only labor
      // input passed false for the sixth argument.
      Bindings.Bind(txtLaborServices, _us, "LaborAssignedSv", 0, 100, true, "{0:0.#0##%}", true);
      Bindings.Bind(txtLaborMining, _us, "LaborAssignedMi", 0, 100, true, "{0:0.#0##%}", true);
      Bindings.Bind(txtLaborEng, _us, "LaborAssignedEng", 0, 100, true, "{0:0.#0##%}", true);
      Bindings.Bind(txtLaborArm, _us, "LaborAssignedAr", 0, 100, true, "{0:0.#0##%}", true);
      Bindings.Bind(txtLaborShipyard, _us, "LaborAssignedSy", 0, 100, true, "{0:0.#0##%}", true);
      Bindings.Bind(txtLaborHousing, _us, "LaborAssignedHo", 0, 100, false, "{0:0.#0##%}", true);
      Bindings.Bind(txtLaborBureaucrats, _us, "LaborAssignedBu", 0, 100, true, "{0:0.#0##%}", true);
      // The totals fields have a range of 100 to 100 and are passed false, unlike the editable
      // shares. This implies the shares must add up to exactly 100 before an update is accepted.
      Bindings.Bind(txtLaborTotal, _us, "LaborTotals", 100, 100, false, "{0:0.#0##%}", true);
      // EngAssigned
      Bindings.Bind(txtEngServices, _us, "EngAssignedSv", 0, 100, true, "{0:0.#0##%}", true);
      Bindings.Bind(txtEngMining, _us, "EngAssignedMi", 0, 100, true, "{0:0.#0##%}", true);
      Bindings.Bind(txtEngEng, _us, "EngAssignedEng", 0, 100, true, "{0:0.#0##%}", true);
      Bindings.Bind(txtEngArm, _us, "EngAssignedAr", 0, 100, true, "{0:0.#0##%}", true);
      Bindings.Bind(txtEngShipYard, _us, "EngAssignedSy", 0, 100, true, "{0:0.#0##%}", true);
      // Engineer shares follow the same pattern as labor. The engineer total also has a 100 to 100
      // range.
      Bindings.Bind(txtEngTotal, _us, "EngTotals", 100, 100, false, "{0:0.#0##%}", true);
      // Bind Labels
      // Employed
      Bindings.Bind(lblEmpAcHydro, _pv, "EmployedHy", Bindings.LabelType.Assigned);
      Bindings.Bind(lblEmpAcAgri, _pv, "EmployedAg", Bindings.LabelType.Assigned);
      Bindings.Bind(lblEmpAcServices, _pv, "EmployedSv", Bindings.LabelType.Assigned);
      Bindings.Bind(lblEmpAcMining, _pv, "EmployedMi", Bindings.LabelType.Assigned);
      Bindings.Bind(lblEmpAcEng, _pv, "EmployedEng", Bindings.LabelType.Assigned);
      Bindings.Bind(lblEmpAcArm, _pv, "EmployedAr", Bindings.LabelType.Assigned);
      Bindings.Bind(lblEmpAcShipYard, _pv, "EmployedSy", Bindings.LabelType.Assigned);
      Bindings.Bind(lblEmpAcHousing, _pv, "EmployedHo", Bindings.LabelType.Assigned);
      Bindings.Bind(lblEmpAcBureaucrats, _pv, "EmployedBu", Bindings.LabelType.Assigned);
      Bindings.Bind(lblEmpAcUnemployed, _pv, "EmployedUe", Bindings.LabelType.Assigned);
      // CapacityPercentage
      Bindings.Bind(lblCapPerHydro, _pv, "CapacityPercentageHy", Bindings.LabelType.Percentage);
      Bindings.Bind(lblCapPerServices, _pv, "CapacityPercentageSv", Bindings.LabelType.Percentage);
      Bindings.Bind(lblCapPerMining, _pv, "CapacityPercentageMi", Bindings.LabelType.Percentage);
      Bindings.Bind(lblCapPerEng, _pv, "CapacityPercentageEng", Bindings.LabelType.Percentage);
      Bindings.Bind(lblCapPerArm, _pv, "CapacityPercentageAr", Bindings.LabelType.Percentage);
      Bindings.Bind(lblCapPerShipYard, _pv, "CapacityPercentageSy", Bindings.LabelType.Percentage);
      // ActualPercentage
      Bindings.Bind(lblEmpPerHydro, _pv, "ActualPercentageHy", Bindings.LabelType.Percentage);
      Bindings.Bind(lblEmpPerAgri, _pv, "ActualPercentageAg", Bindings.LabelType.Percentage);
      Bindings.Bind(lblEmpPerServices, _pv, "ActualPercentageSv", Bindings.LabelType.Percentage);
      Bindings.Bind(lblEmpPerMining, _pv, "ActualPercentageMi", Bindings.LabelType.Percentage);
      Bindings.Bind(lblEmpPerEng, _pv, "ActualPercentageEng", Bindings.LabelType.Percentage);
      Bindings.Bind(lblEmpPerArm, _pv, "ActualPercentageAr", Bindings.LabelType.Percentage);
      Bindings.Bind(lblEmpPerShipYard, _pv, "ActualPercentageSy", Bindings.LabelType.Percentage);
      Bindings.Bind(lblEmpPerHousing, _pv, "ActualPercentageHo", Bindings.LabelType.Percentage);
      Bindings.Bind(lblEmpPerBureaucrats, _pv, "ActualPercentageBu", Bindings.LabelType.Percentage);
      Bindings.Bind(lblEmpPerUnemployed, _pv, "ActualPercentageUe", Bindings.LabelType.Percentage);
    }

    #endregion

    #region Events

    /// <summary>
    /// Validation comes first. If any bound control holds a bad value, nothing is unbound or sent,
    /// and the player can keep editing.
    /// </summary>
    private void BtnUpdateClick(object sender, RoutedEventArgs e)
    {
      // Check to see if there are any controls we can't update because of bad values
      if (Bindings.HasInvalidValues(MainContent.Children))
      {
        // Returns without a message, so any feedback must come from the bindings themselves.
        return;
      }

      // Unbind all items so they don't throw CollectionChanged events when updated.
      Bindings.UnbindItems(MainContent.Children);

      // Attempt to update the planet settings
      List<UpdateUserSettingsResults> results = Connection.FlightService.UpdatePlanet(_us);

      // A single successful result means there is nothing to report.
      if (results.Count == 1 && results.Exists(uusr => uusr == UpdateUserSettingsResults.UpdateSucccessful))
      {
        // Return to planetary management, no error messages.
        CData.StaticClient.ChangeState(ClientState.MenuPlanetaryManagement);
        // Only a list holding exactly one entry, and that entry a success, counts as clean. A
        // success mixed with other results falls through to the message box.
        return;
      }

      // Let's show any error messages to the user.
      bool returnToManagement;
      // Every result, including a success, is shown when the list holds more than one entry. The
      // parser also decides whether the player leaves this screen.
      MessageBox.Show(ParseUpdate.Parse(results, false, out returnToManagement));

      // Return, if we're to return.
      if (returnToManagement)
      {
        CData.StaticClient.ChangeState(ClientState.MenuPlanetaryManagement);
        // Controls stay unbound here, but the screen is being replaced.
        return;
      }

      // Update our bindings so users are aware of any changes.
      BindItems();
    }

    /// <summary>
    /// Edits made in _us are never sent to the server, though the object has already been changed
    /// locally.
    /// </summary>
    private void BtnCancelClick(object sender, RoutedEventArgs e)
    {
      // Return to planetary management without changes.
      CData.StaticClient.ChangeState(ClientState.MenuPlanetaryManagement);
    }

    private void UserControlLoaded(object sender, RoutedEventArgs e)
    {
      // Select the text, and focus the first control.
      txtLaborAgri.SelectAll();
      txtLaborAgri.Focus();
    }

    #endregion
  }
}
