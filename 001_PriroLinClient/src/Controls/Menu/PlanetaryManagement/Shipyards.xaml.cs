/*
 * Lets the player split a planet's shipyard output between guns, fighters and each qualifying ship
 * type, entered as percentages. On load it fetches the selected planet and adds a grid row for
 * each qualifying ship configuration. Each new text box and value block gets a Uid that carries
 * the ship's shipyard id. Only then does it call BindItems, which finds those controls by Uid and
 * ties them to the planet's settings and stock. Update sends the edited settings and returns to
 * the planetary management menu on success, while the Cancel button and Escape return without
 * sending.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PriroLin.Client.Classes;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.FlightService;
using PriroLin.Common.PlanetaryData;

namespace PriroLin.Client.Controls.Menu.PlanetaryManagement;

internal sealed partial class Shipyards
{
	/// <summary>
	/// Set in UserControlLoaded from the fetched planet; BindItems and UpdateClick both check it
	/// for null before use.
	/// </summary>
	private PlanetUserSetting? _planetUserSetting;
	private PlanetValue? _planetValue;

	public Shipyards()
	{
		InitializeComponent();
	}

	private IPriroLinClient Client => this.GetParentClient();

	/// <summary>
	/// Walks the grid's children, so it must run after UserControlLoaded has added the per-ship
	/// rows; the loop skips children whose Uid is empty.
	/// </summary>
	private void BindItems()
	{
		if (this._planetUserSetting == null || this._planetValue == null)
		{
			return;
		}

		foreach (var o in this.MainContent.Children)
		{
			if (o is TextBox tb)
			{
				if (tb.Uid.Length > 0)
				{
					// The Uid suffix maps a box to its setting property, so "SettingShip7" is
					// bound to "SyAssignedShip7" as a percentage, with 0 and 100 passed as bounds.
					Bindings.Bind(tb, this._planetUserSetting, "SyAssignedShip" + tb.Uid.Replace("SettingShip", string.Empty),
						0.0m, 100.0m, true, Bindings.DisplayType.Percentage);
				}
			}
			else if (o is TextBlock { Uid.Length: > 0 } tbl &&
			         this._planetValue.GetType().GetProperty("StockShip" + tbl.Uid.Replace("ValueShip", string.Empty)) is
				         {
				         } d)
			{
				// Value blocks map the same way to a stock property read by reflection, so
				// "ValueShip7" reads "StockShip7". A Uid with no matching property leaves the
				// block untouched, and a property value that is not a double shows as 0. The
				// "#,##0.##" format groups thousands and drops trailing zeros, so 1234.5 shows
				// "1,234.5" and 12 shows "12".
				tbl.Text = (d.GetValue(this._planetValue, null) as double? ?? 0).FloorToPrecision(2).ToString("#,##0.##");
			}
		}

		this.GunInventory.Text = this._planetValue.StockGun.FloorToPrecision(2).ToString("#,##0.##");
		this.FighterInventory.Text = this._planetValue.StockFighter.FloorToPrecision(2).ToString("#,##0.##");

		Bindings.Bind(this.Gun, this._planetUserSetting, "SyAssignedGun", 0.0m, 100.0m, true, Bindings.DisplayType.Percentage);
		Bindings.Bind(this.Fighter, this._planetUserSetting, "SyAssignedFighter", 0.0m, 100.0m, true, Bindings.DisplayType.Percentage);

		Bindings.Bind(this.Total, this._planetUserSetting, "SyTotals", 100.0m, 100.0m, false, Bindings.DisplayType.Percentage);
	}

	private async Task Cancel()
	{
		await this.Client.ChangeState(this, ClientState.MenuPlanetaryManagementMenu);
	}

	private async void UpdateClick(object? sender, RoutedEventArgs e)
	{
		// With any invalid entry, nothing is sent and the screen stays open.
		if (Bindings.HasInvalidValues(this.MainContent.Children))
		{
			return;
		}

		if (this._planetUserSetting == null)
		{
			SEMessageBox.Show("Unable to read planet user settings.");
			await this.Cancel();
			return;
		}

		Collection<UpdateUserSettingResult> results = await this.Client.ClientData.FlightServiceClient.UpdatePlanet(this._planetUserSetting);
		// Only a lone Success counts; two results take the message path even if one of them is
		// Success.
		if (results.Count == 1 && results.Any(uusr => uusr == UpdateUserSettingResult.Success))
		{
			await this.Client.ChangeState(this, ClientState.MenuPlanetaryManagementMenu);
		}
		else
		{
			// Mixed or failing results are shown to the player. The screen still closes when Parse
			// reports that it is to be left.
			SEMessageBox.Show(string.Join(Environment.NewLine, results.Parse(out bool leaveScreen)));

			if (leaveScreen)
			{
				await this.Client.ChangeState(this, ClientState.MenuPlanetaryManagementMenu);
			}
		}
	}

	private async void CancelClick(object? sender, RoutedEventArgs e)
	{
		await this.Cancel();
	}

	private async void UserControlKeyUp(object? sender, KeyEventArgs e)
	{
		if (e.Key == Key.Escape)
		{
			await this.Cancel();
		}
	}

	private async void UserControlLoaded(object? sender, RoutedEventArgs e)
	{
		if (this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase == null)
		{
			SEMessageBox.Show("Invalid Planet");
			await this.Client.ChangeState(this, ClientState.MenuPlanetaryManagementMenu);
			return;
		}

		this.HeaderLabel.Text = "Modify Ship Settings for " + this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.PlanetId +
		                        (!string.IsNullOrWhiteSpace(this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.ColonyName)
			                        ? " (" + this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.ColonyName + ")"
			                        : string.Empty);

		// Content stays hidden until the rows below are built and bound.
		this.MainContent.Visibility = Visibility.Collapsed;

		// The fetched planet is stored in the shared galaxy data, not only in this control.
		this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementPlanet =
			await this.Client.ClientData.FlightServiceClient.GetMyPlanet(this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.PlanetId);

		if (this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementPlanet == null)
		{
			SEMessageBox.Show("Invalid Planet");
			await this.Client.ChangeState(this, ClientState.MenuPlanetaryManagementMenu);
			return;
		}

		this._planetUserSetting = this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementPlanet.UserSetting;
		this._planetValue = this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementPlanet.Value;

		foreach (Common.GalaxyData.ShipConfiguration shipConfiguration in this.Client.ClientData.GalaxyData.GalaxyShips)
		{
			// Only active, non-free configurations of the ship class with a nonzero shipyard id
			// get a row, since that id forms the Uids BindItems matches on.
			if (shipConfiguration is { Active: true, IsFree: false, Class: ShipBaselineClass.Ship, ShipyardShipId: not 0 })
			{
				var rd = new RowDefinition
				{
					Height = new GridLength(30)
				};

				// New rows go just above the last two rows, which hold the total and the buttons.
				// With 5 rows the insert lands at index 3 and the count becomes 6. The new
				// controls then take row 6 - 3 = 3, the total row 4 and the buttons row 5.
				this.MainContent.RowDefinitions.Insert(this.MainContent.RowDefinitions.Count - 2, rd);

				var tb = new TextBlock
				{
					VerticalAlignment = VerticalAlignment.Center,
					Text = shipConfiguration.LongName
				};

				tb.SetValue(Grid.RowProperty, this.MainContent.RowDefinitions.Count - 3);
				tb.SetValue(Grid.ColumnProperty, 1);

				this.MainContent.Children.Add(tb);

				var tblValue = new TextBlock
				{
					VerticalAlignment = VerticalAlignment.Center,
					HorizontalAlignment = HorizontalAlignment.Right,
					Uid = $"ValueShip{shipConfiguration.ShipyardShipId}"
				};

				tblValue.SetValue(Grid.RowProperty, this.MainContent.RowDefinitions.Count - 3);
				tblValue.SetValue(Grid.ColumnProperty, 2);

				this.MainContent.Children.Add(tblValue);

				var tbSetting = new TextBox
				{
					Height = 25,
					Width = 125,
					VerticalContentAlignment = VerticalAlignment.Center,
					Uid = $"SettingShip{shipConfiguration.ShipyardShipId}"
				};

				tbSetting.SetValue(Grid.RowProperty, this.MainContent.RowDefinitions.Count - 3);
				tbSetting.SetValue(Grid.ColumnProperty, 3);

				this.MainContent.Children.Add(tbSetting);

				// Re-placed after every insert so the total and buttons stay at the bottom.
				this.TotalLabel.SetValue(Grid.RowProperty, this.MainContent.RowDefinitions.Count - 2);
				this.Total.SetValue(Grid.RowProperty, this.MainContent.RowDefinitions.Count - 2);
				this.UpdateButton.SetValue(Grid.RowProperty, this.MainContent.RowDefinitions.Count - 1);
				this.CancelButton.SetValue(Grid.RowProperty, this.MainContent.RowDefinitions.Count - 1);
			}
		}

		this.BindItems();

		this.LoadingMessage.Visibility = Visibility.Collapsed;
		this.MainContent.Visibility = Visibility.Visible;
		this.Gun.SelectAll();
		this.Gun.Focus();
	}
}
