/*
 * Lets the user edit per-ship settings for the planet chosen in PMSelectColony. The constructor
 * fetches the full planet and then adds one grid row for each qualifying ship configuration: a
 * name label, a stock label and a settings textbox. Each new row is inserted above the total and
 * button rows. BindItems ties the labels to PlanetValues and the textboxes to PlanetUserSettings,
 * matching them by Uid. Update checks the inputs, unbinds them, sends the settings, and either
 * leaves for the main menu or binds the controls again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PriroLin.Client.Classes;
using PriroLin.Common;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.Stateful;

namespace PriroLin.Client.Controls.Menu {
    internal sealed partial class PMShips {
        /// <summary>
        /// Settings edited by the textboxes and sent on update.
        /// </summary>
        private readonly PlanetUserSettings _us;
        /// <summary>
        /// Planet values shown read-only in the stock labels.
        /// </summary>
        private readonly PlanetValues _pv;

        public PMShips() {
            InitializeComponent();

            lblHeader.Content = string.Format("Modify Ship Settings for {0}", CData.SelectedPMPlanetBase.PlanetString);
            CData.SelectedPMPlanetFull = Connection.FlightService.GetMyPlanet(CData.SelectedPMPlanetBase.PlanetString);

            // An unknown planet shows a message and returns before any rows are built or fields
            // are set.
            if (CData.SelectedPMPlanetFull == null) {
                MessageBox.Show("Invalid Planet");
                CData.StaticClient.ChangeState(ClientState.MainMenu);
                return;
            }

            _us = CData.SelectedPMPlanetFull.UserSettings;
            _pv = CData.SelectedPMPlanetFull.Values;


            foreach (ShipConfiguration sc in CData.GalaxyShips) {
                
                // Ships that are inactive or free get no row.
                if (!sc.Active || sc.IsFree) {
                    continue;
                }

              

                if (!sc.Type) {
                    continue;
                }

                var rowDef = new RowDefinition {Height = new GridLength(30)};
                // The last two rows stay reserved for the total and the buttons. For example, with
                // 4 rows the new row is inserted at index 2, giving 5 rows.
                MainContent.RowDefinitions.Insert(MainContent.RowDefinitions.Count - 2, rowDef);

                var newLabel = new Label {
                    Foreground = SEColors.Yellow.BrushColor,
                    VerticalContentAlignment = VerticalAlignment.Center,
                    Content = sc.LongName
                };
                // After the insert, Count - 3 is the new row: 5 - 3 = 2 in the example above.
                newLabel.SetValue(Grid.RowProperty, MainContent.RowDefinitions.Count - 3);
                newLabel.SetValue(Grid.ColumnProperty, 1);
                MainContent.Children.Add(newLabel);

                var newValue = new Label {
                    Foreground = SEColors.Yellow.BrushColor,
                    VerticalContentAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Right,
                    Uid = string.Format("Value{0}", sc.ShortName)
                    
                };
                newValue.SetValue(Grid.RowProperty, MainContent.RowDefinitions.Count - 3);
                newValue.SetValue(Grid.ColumnProperty, 2);
                MainContent.Children.Add(newValue);

                var newTextbox = new TextBox {
                    Height = 25,
                    Width = 125,
                    VerticalContentAlignment = VerticalAlignment.Center,
                    Uid = string.Format("Setting{0}", sc.ShortName)
                };
                newTextbox.SetValue(Grid.RowProperty, MainContent.RowDefinitions.Count - 3);
                newTextbox.SetValue(Grid.ColumnProperty, 3);

                MainContent.Children.Add(newTextbox);

                // These moves run on every pass, so the total and buttons always end in the last
                // two rows.
                lblTotal.SetValue(Grid.RowProperty, MainContent.RowDefinitions.Count - 2);
                txtTotal.SetValue(Grid.RowProperty, MainContent.RowDefinitions.Count - 2);

                btnUpdate.SetValue(Grid.RowProperty, MainContent.RowDefinitions.Count - 1);
                btnCancel.SetValue(Grid.RowProperty, MainContent.RowDefinitions.Count - 1);
            }

            BindItems();
        }

        private void BindItems() {
            foreach (UIElement ele in MainContent.Children) {
                if (ele is TextBox) {
                    var textbox = ele as TextBox;
                    if (textbox.Uid.Length > 0) {
                        // A Uid of "SettingX" binds to the property "SyAssignedX", shown as a
                        // percentage. Controls with an empty Uid are skipped in this loop.
                        textbox.Bind(_us, string.Format("SyAssigned{0}", textbox.Uid.Replace("Setting", string.Empty)), 0, 100, true, "{0:0.#0##%}",true);
                    }
                } else if(ele is Label) {
                    var lbl = ele as Label;
                    if (lbl.Uid.Length > 0) {
                        lbl.Bind(_pv, string.Format("Stock{0}", lbl.Uid.Replace("Value", string.Empty)), Bindings.LabelType.Decimal);
                    }
                }                
            }

            // The fixed XAML controls are bound by name here rather than through the Uid loop.
            lblGun.Bind(_pv, "StockGun", Bindings.LabelType.Decimal);
            lblFig.Bind(_pv, "StockFig", Bindings.LabelType.Decimal);

            txtGun.Bind(_us, "SyAssignedGun", 0, 100, true, "{0:0.#0##%}",true);
            txtFig.Bind(_us, "SyAssignedFig", 0, 100, true, "{0:0.#0##%}",true);
            txtTotal.Bind(_us, "SyTotals",100,100, false, "{0:0.#0##%}", true);
        }

        private void BtnUpdateClick(object sender, RoutedEventArgs e) {
            // Any invalid input aborts the update, and the bindings stay in place.
            if (MainContent.Children.HasInvalidValues()) {
                return;
            }

            // The bindings are removed before sending, so BindItems must run again if the form
            // stays open.
            MainContent.Children.UnbindItems();

            var res = Connection.FlightService.UpdatePlanet(_us);

            // A single Updated result means full success, so no message is shown.
            if (res.Count == 1 && res.Exists(uusr => uusr == UpdateUserSettingsResults.Updated)) {
                CData.StaticClient.ChangeState(ClientState.MainMenu);
                return;
            }

            bool success;
            // Parse builds the message text and reports through success whether the update counts
            // as done.
            MessageBox.Show(ParseUpdate.Parse(res, false, out success));
              
            if (success) {
                CData.StaticClient.ChangeState(ClientState.MainMenu);
            } else {
                // Re-binds the controls after the unbind above, so the user can keep editing.
                BindItems();
            }
        }

        private void BtnCancelClick(object sender, RoutedEventArgs e) {
            CData.StaticClient.ChangeState(ClientState.MainMenu);
        }

        private void UserControlLoaded(object sender, RoutedEventArgs e) {
            // Selects the contents of the gun field so typing replaces the current value.
            txtGun.SelectAll();
            txtGun.Focus();
        }
    }
}
