/*
 * Lets the player edit the user settings of one of their planets. The constructor loads the full
 * planet named by CData.SelectedPMPlanetBase into CData.SelectedPMPlanetFull, then binds text
 * boxes to its UserSettings. If the server returns no planet, it falls back to the planet menu.
 * Update checks the inputs, unbinds the boxes and sends the settings. The result then either
 * returns to the planet menu or rebinds the boxes for another attempt.
 */
using System.Collections.Generic;
using PriroLin.Common.PlanetaryData;
using PriroLin.Client.Classes;

namespace PriroLin.Client.Controls.Menu
{
    internal sealed partial class PMOperations
    {
        private readonly PlanetUserSettings _us;

        public PMOperations()
        {
            InitializeComponent();
            // CData.SelectedPMPlanetBase must be set before this control is created, since it is
            // read immediately.
            lblHeader.Content = string.Format("Modify Planetary Operations for {0}",
                                              CData.SelectedPMPlanetBase.PlanetString);
            CData.SelectedPMPlanetFull = Connection.FlightService.GetMyPlanet(CData.SelectedPMPlanetBase.PlanetString);

            if (CData.SelectedPMPlanetFull == null)
            {
                System.Windows.MessageBox.Show("Invalid Planet");
                CData.StaticClient.ChangeState(ClientState.MenuPMMain);
                // After this return, _us stays null and nothing is bound.
                return;
            }
            _us = CData.SelectedPMPlanetFull.UserSettings;
            BindItems();
        }

        private void BindItems()
        {
            #region Bindings

            Bindings.Bind(txtImmigrationLimit, _us, "LimitImmigration", 0, int.MaxValue, true, "{0:#,##0}");
            Bindings.Bind(txtConscriptionRate, _us, "ConscriptionRate", 0m, 100m, true, "{0:0.00%}", true);
            Bindings.Bind(txtMaxTroops, _us, "LimitTroops", 0, int.MaxValue, true, "{0:#,##0}");
            Bindings.Bind(txtTradeSurplus, _us, "TradeSurplus", 0m, 2000m, true, "{0:0.00%}", true);
            // The upper limit comes from CData.SelectedGalaxy, which must therefore be set.
            Bindings.Bind(txtDistressChannel, _us, "DistressChannel", 0,
                          CData.SelectedGalaxy.MaxRadioChannelNumber, true, "{0}");
            Bindings.Bind(txtAllianceCode, _us, "AllianceCode", 0, 999999, true, "{0}");
            Bindings.Bind(txtColonyName, _us, "ColonyName", Bindings.LabelType.String);

            #endregion
        }

        private void BtnUpdateClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Bindings.HasInvalidValues(MainContent.Children)) return;
            Bindings.UnbindItems(MainContent.Children);
            List<UpdateUserSettingsResults> updateUserSettingsResults = Connection.FlightService.UpdatePlanet(_us);
            // Success means exactly one result, and it is Updated; any other mix is reported
            // through ParseUpdate.
            if (updateUserSettingsResults.Count == 1 &&
                updateUserSettingsResults.Exists(uusr => uusr == UpdateUserSettingsResults.Updated))
            {
                CData.StaticClient.ChangeState(ClientState.MenuPMMain);
            }
            else
            {
                bool exit;
                System.Windows.MessageBox.Show(ParseUpdate.Parse(updateUserSettingsResults, false, out exit));
                // ParseUpdate's exit flag decides between leaving the screen and binding again so
                // the values can be corrected and resent.
                if (exit)
                    CData.StaticClient.ChangeState(ClientState.MenuPMMain);
                else
                    BindItems();
            }
        }

        private void BtnCancelClick(object sender, System.Windows.RoutedEventArgs e)
        {
            CData.StaticClient.ChangeState(ClientState.MenuPMMain);
        }

        private void UserControlLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Puts the cursor in the first field, with its text selected, once the control is
            // shown.
            txtImmigrationLimit.SelectAll();
            txtImmigrationLimit.Focus();
        }
    }
}
