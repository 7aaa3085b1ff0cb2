/*
 * Lists the player's colonies in a two-column grid, with one row per base. Each row has a button
 * showing the planet id and a text block showing habitability, metal rating and colony name.
 * Clicking a button stores that Base as the shared SelectedPlanetaryManagementBase and returns to
 * the planetary management menu, which then enables its per-colony options. The cancel button or
 * Escape returns to the same menu without changing the selection.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PriroLin.Client.Classes;
using PriroLin.Common.Client;
using System.Linq;
using PriroLin.Common.PlanetaryData;
using System.Text;

namespace PriroLin.Client.Controls.Menu.PlanetaryManagement;

/// <summary>
/// Interaction logic for SelectColony.xaml
/// </summary>
internal sealed partial class SelectColony : UserControl
{
    // Constructor
    #region Constructor
    public SelectColony()
    {
        InitializeComponent();
        // With no bases, PlanetList keeps whatever content the markup gives it.
        if (!Client.ClientData.GalaxyData.MyBases.IsEmpty)
        {
            PlanetList.Children.Clear();
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            int i = 0;
            // Rows are sorted by StarId and then by PlanetId, so colonies in the same star system
            // sit together.
            foreach (var baseData in Client.ClientData.GalaxyData.MyBases.OrderBy(b => b.StarId).ThenBy(b => b.PlanetId))
            {
                grid.RowDefinitions.Add(new RowDefinition());
                // Tag carries the Base itself, so BtnPlanetClick gets it back without searching
                // MyBases.
                var btn = new Button { Margin = new Thickness(5d), Content = baseData.PlanetId, Tag = baseData, Width = 125d };
				btn.SetValue(Grid.ColumnProperty, 0);
				btn.SetValue(Grid.RowProperty, i);
				btn.Click += BtnPlanetClick;
                grid.Children.Add(btn);
				var tb = new TextBlock { Margin = new Thickness(5d), VerticalAlignment = VerticalAlignment.Center };
                tb.SetValue(Grid.ColumnProperty, 1);
                // The row index is incremented only here, after the button and the text block have
                // both taken the same value of i.
                tb.SetValue(Grid.RowProperty, i++);
                var sb = new StringBuilder();
                // The "0.00%" format multiplies by 100; for example, a Hab of 0.8512 shows as
                // "85.12%".
                sb.Append("Habitability: ").AppendFormat("{0:0.00%}", baseData.Hab).AppendLine()
                    .Append("Metal Rating: ").AppendFormat("{0:0.00%}", baseData.Met).AppendLine()
                    .Append("Colony Name:  ").AppendLine(baseData.ColonyName);
                // Trim removes the line break that AppendLine adds after the colony name.
                tb.Text = sb.ToString().Trim();
				grid.Children.Add(tb);
			}

            PlanetList.Children.Add(grid);
        }
	}
	#endregion

	// Properties
	#region Properties
	private IPriroLinClient Client
	{
		get { return this.GetParentClient(); }
	}
    #endregion

    // Methods
    #region Methods
    private async Task Cancel()
    {
		await Client.ChangeState(this, ClientState.MenuPlanetaryManagementMenu, string.Empty, null);
	}
	#endregion

	// Events
	#region Events
    private void BtnPlanetClick(object sender, RoutedEventArgs e)
    {
        // Pattern matching ignores a sender that is not a Button, or a Tag that is not a Base.
        if (sender is Button button)
        {
            if (button.Tag is Base baseData)
            {
                Client.ClientData.GalaxyData.SelectedPlanetaryManagementBase = baseData;
                Client.ChangeState(this, ClientState.MenuPlanetaryManagementMenu, string.Empty, null);
            }
        }
    }

    private async void BtnCancelClick(object sender, RoutedEventArgs e)
	{
		await Cancel();
	}

    private async void UserControlKeyUp(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            await Cancel();
        }
    }
    #endregion
}
