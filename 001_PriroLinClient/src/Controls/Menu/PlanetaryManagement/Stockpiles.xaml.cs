/*
 * Lets the player set stockpile limits for ore, consumer goods, food, probes, missiles and
 * torpedoes on the selected planet. On load it fetches the planet and rejects it unless both its
 * settings and its values are present. BindItems then ties the editable limit boxes and the
 * display fields to those two objects by property name. The planet also becomes the DataContext,
 * and one column is shown only when the planet has a trade surplus. Update sends the settings and
 * returns to the planetary management menu on success, while the Cancel button and Escape return
 * without sending.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PriroLin.Client.Classes;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.PlanetaryData;

namespace PriroLin.Client.Controls.Menu.PlanetaryManagement;

internal sealed partial class Stockpiles
{
	private PlanetUserSetting? _planetUserSetting;
	private PlanetValue? _planetValue;

	public Stockpiles()
	{
		InitializeComponent();
	}

	private IPriroLinClient Client => this.GetParentClient();

	/// <summary>
	/// Every call names its property by string, so renaming a property on PlanetUserSetting or
	/// PlanetValue means changing the matching string here too.
	/// </summary>
	private void BindItems()
	{
		if (this._planetUserSetting == null || this._planetValue == null)
		{
			return;
		}

		// The editable limits are bound with 0 and int.MaxValue as bounds and shown with thousand
		// separators.
		Bindings.Bind(this.LimitOre, this._planetUserSetting, "LimitOre", 0, int.MaxValue, true, Bindings.DisplayType.ThousandSeparator);
		Bindings.Bind(this.LimitConsumerGood, this._planetUserSetting, "LimitConsumerGood", 0, int.MaxValue, true, Bindings.DisplayType.ThousandSeparator);
		Bindings.Bind(this.LimitFood, this._planetUserSetting, "LimitFood", 0, int.MaxValue, true, Bindings.DisplayType.ThousandSeparator);
		Bindings.Bind(this.LimitProbe, this._planetUserSetting, "LimitProbe", 0, int.MaxValue, true, Bindings.DisplayType.ThousandSeparator);
		Bindings.Bind(this.LimitMissile, this._planetUserSetting, "LimitMissile", 0, int.MaxValue, true, Bindings.DisplayType.ThousandSeparator);
		Bindings.Bind(this.LimitTorpedo, this._planetUserSetting, "LimitTorpedo", 0, int.MaxValue, true, Bindings.DisplayType.ThousandSeparator);

		// This overload takes no bounds or flag; it binds the current stock amounts from the
		// planet values.
		Bindings.Bind(this.StockOre, this._planetValue, "StockOre", Bindings.DisplayType.ThousandSeparator);
		Bindings.Bind(this.StockConsumerGood, this._planetValue, "StockConsumerGood", Bindings.DisplayType.ThousandSeparator);
		Bindings.Bind(this.StockFood, this._planetValue, "StockFood", Bindings.DisplayType.ThousandSeparator);
		Bindings.Bind(this.StockProbe, this._planetValue, "StockProbe", Bindings.DisplayType.ThousandSeparator);
		Bindings.Bind(this.StockMissile, this._planetValue, "StockMissile", Bindings.DisplayType.ThousandSeparator);
		Bindings.Bind(this.StockTorpedo, this._planetValue, "StockTorpedo", Bindings.DisplayType.ThousandSeparator);

		// These bind the same limit properties as the boxes above, so each limit is shown a second
		// time.
		Bindings.Bind(this.LimitOreLabel, this._planetUserSetting, "LimitOre", Bindings.DisplayType.ThousandSeparator);
		Bindings.Bind(this.LimitConsumerGoodLabel, this._planetUserSetting, "LimitConsumerGood", Bindings.DisplayType.ThousandSeparator);
		Bindings.Bind(this.LimitFoodLabel, this._planetUserSetting, "LimitFood", Bindings.DisplayType.ThousandSeparator);
		Bindings.Bind(this.LimitProbeLabel, this._planetUserSetting, "LimitProbe", Bindings.DisplayType.ThousandSeparator);
		Bindings.Bind(this.LimitMissileLabel, this._planetUserSetting, "LimitMissile", Bindings.DisplayType.ThousandSeparator);
		Bindings.Bind(this.LimitTorpedoLabel, this._planetUserSetting, "LimitTorpedo", Bindings.DisplayType.ThousandSeparator);

		// Adjusted limits are bound only for probes, missiles and torpedoes.
		Bindings.Bind(this.LimitProbeAdjusted, this._planetUserSetting, "LimitProbeAdjusted", Bindings.DisplayType.ThousandSeparator);
		Bindings.Bind(this.LimitMissileAdjusted, this._planetUserSetting, "LimitMissileAdjusted", Bindings.DisplayType.ThousandSeparator);
		Bindings.Bind(this.LimitTorpedoAdjusted, this._planetUserSetting, "LimitTorpedoAdjusted", Bindings.DisplayType.ThousandSeparator);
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

		// The result may be null here; in that case a generic error is shown and the screen stays
		// open.
		Collection<UpdateUserSettingResult>? results = await this.Client.ClientData.FlightServiceClient.UpdatePlanet(this._planetUserSetting);

		if (results != null)
		{
			// Only a lone Success closes the screen directly; any other result set goes through
			// Parse.
			if (results.Count == 1 && results.Any(uusr => uusr == UpdateUserSettingResult.Success))
			{
				await this.Client.ChangeState(this, ClientState.MenuPlanetaryManagementMenu);
			}
			else
			{
				// Other results are listed for the player. The screen still closes if Parse
				// reports that it is to be left.
				SEMessageBox.Show(string.Join(Environment.NewLine, results.Parse(out bool leaveScreen)));

				if (leaveScreen)
				{
					await this.Client.ChangeState(this, ClientState.MenuPlanetaryManagementMenu);
				}
			}
		}
		else
		{
			SEMessageBox.Show(string.Join(Environment.NewLine, "Error updating planet."));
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

		this.HeaderLabel.Text = "Modify Stockpile Settings for " + this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.PlanetId +
		                        (!string.IsNullOrWhiteSpace(this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.ColonyName)
			                        ? " (" + this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.ColonyName + ")"
			                        : string.Empty);

		// Content stays hidden while the planet is fetched and bound.
		this.MainContent.Visibility = Visibility.Collapsed;

		this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementPlanet =
			await this.Client.ClientData.FlightServiceClient.GetMyPlanet(this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase.PlanetId);

		// Requiring both UserSetting and Value here lets the code below use UserSetting without
		// another null check.
		if (this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementPlanet is not { UserSetting: not null, Value: not null })
		{
			SEMessageBox.Show("Invalid Planet");
			await this.Client.ChangeState(this, ClientState.MenuPlanetaryManagementMenu);
			return;
		}

		this._planetUserSetting = this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementPlanet.UserSetting;
		this._planetValue = this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementPlanet.Value;

		this.BindItems();

		// Makes the whole planet available to bindings declared in the XAML.
		this.DataContext = this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementPlanet;
		// The column is 100 wide when TradeSurplus is above 0; a surplus of 0 or less gives it
		// width 0, hiding it.
		this.EffectiveColumn.Width = new GridLength(this.Client.ClientData.GalaxyData.SelectedPlanetaryManagementPlanet.UserSetting.TradeSurplus > 0 ? 100 : 0);
		this.LoadingMessage.Visibility = Visibility.Collapsed;
		this.MainContent.Visibility = Visibility.Visible;
		// Focus starts on the first limit with its text selected, so typing replaces it.
		this.LimitOre.SelectAll();
		this.LimitOre.Focus();
	}
}
