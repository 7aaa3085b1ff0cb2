/*
 * Lets the player edit stockpile limits for the planet picked in the planet menu. The constructor
 * fetches the full planet, then binds limit text boxes to its user settings and stock labels to
 * its values. Update sends the settings and returns to the planet menu on success; otherwise it
 * reports the results and rebinds.
 */
using System.Windows;
using System.Windows.Controls;
using PriroLin.Client.Classes;
using PriroLin.Common;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.GalaxyData;

namespace PriroLin.Client.Controls.Menu
{
	sealed partial class PMStockpiles : UserControl
	{
		private readonly PlanetUserSettings _us;
		private readonly PlanetValues _pv;

		public PMStockpiles()
		{
			InitializeComponent();
			lblHeader.Content = string.Format("Modify Stockpile Settings for {0}", CData.SelectedPMPlanetBase.PlanetString);
			// Replaces the shared full planet; a null result sends the user back to the planet
			// menu and leaves both fields unset.
			CData.SelectedPMPlanetFull = Connection.FlightService.GetMyPlanet(CData.SelectedPMPlanetBase.PlanetString);
			if(CData.SelectedPMPlanetFull == null)
			{
				MessageBox.Show("Invalid Planet");
				CData.StaticClient.ChangeState(ClientState.PMPlanetMenu);
				return;
			}
			_us = CData.SelectedPMPlanetFull.UserSettings;
			_pv = CData.SelectedPMPlanetFull.Values;
			BindItems();
		}

		private void BindItems()
		{
			// Limits accept 0 to int.MaxValue and show thousands separators, so 12500 displays as
			// 12,500.
			Bindings.Bind(txtOreLimit, _us, "LimitOre", 0, int.MaxValue, true, "{0:#,##0}");
			Bindings.Bind(txtCGLimit, _us, "LimitConsumerGood", 0, int.MaxValue, true, "{0:#,##0}");
			Bindings.Bind(txtFoodLimit, _us, "LimitFood", 0, int.MaxValue, true, "{0:#,##0}");
			Bindings.Bind(txtProbeLimit, _us, "LimitProbe", 0, int.MaxValue, true, "{0:#,##0}");
			Bindings.Bind(txtMissileLimit, _us, "LimitMissile", 0, int.MaxValue, true, "{0:#,##0}");
			Bindings.Bind(txtTorpedoLimit, _us, "LimitTorpedo", 0, int.MaxValue, true, "{0:#,##0}");
			Bindings.Bind(lblOre, _pv, "StockOre", Bindings.LabelType.Int);
			Bindings.Bind(lblCG, _pv, "StockConsumerGood", Bindings.LabelType.Int);
			Bindings.Bind(lblFood, _pv, "StockFood", Bindings.LabelType.Int);
			Bindings.Bind(lblProbe, _pv, "StockProbe", Bindings.LabelType.Int);
			Bindings.Bind(lblMissile, _pv, "StockMissile", Bindings.LabelType.Int);
			Bindings.Bind(lblTorpedo, _pv, "StockTorpedo", Bindings.LabelType.Int);
		}

		private void BtnUpdateClick(object sender, RoutedEventArgs e)
		{
			// Nothing is sent while any box is invalid; bindings are removed before sending and
			// restored by BindItems if the user stays.
			if (Bindings.HasInvalidValues(MainContent.Children)) return;
			Bindings.UnbindItems(MainContent.Children);
			var results = Connection.FlightService.UpdatePlanet(_us);
			// Only a single Success result counts as done; otherwise ParseUpdate builds the
			// message and decides whether to leave.
			if(results.Count == 1)
			{
				if(results.Exists(uusr => uusr == UpdateUserSettingsResults.Success))
				{
					CData.StaticClient.ChangeState(ClientState.PMPlanetMenu);
					return;
				}
			}
			bool reload;
			MessageBox.Show(ParseUpdate.Parse(results,false,out reload));
			if(reload)
			{
				CData.StaticClient.ChangeState(ClientState.PMPlanetMenu);
				return;
			}
			BindItems();
		}

		private void BtnCancelClick(object sender, RoutedEventArgs e)
		{
			CData.StaticClient.ChangeState(ClientState.PMPlanetMenu);
		}

		private void UserControlLoaded(object sender, RoutedEventArgs e)
		{
			// Selects the first limit's text so typing replaces it.
			txtOreLimit.SelectAll();
			txtOreLimit.Focus();
		}
	}
}
