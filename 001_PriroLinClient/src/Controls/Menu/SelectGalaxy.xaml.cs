/*
 * Displays the galaxies available from the flight service as a list of buttons, each beside its
 * four key dates, and hands the chosen galaxy on to the client. Once the control loads, the list
 * is fetched and the grid is built. Galaxies currently in flight come first, then upcoming ones,
 * then ended ones. Each galaxy button carries its GalaxyInfo in Tag, which the click handler reads
 * to move the client into the galaxy-loading state. A back button returns to the global main menu.
 */
using System.Windows;
using System.Windows.Controls;

using PriroLin.Client.Classes;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.Resources.Text;


namespace PriroLin.Client.Controls.Menu;

/// <summary>
/// Interaction logic for SelectGalaxy.xaml
/// </summary>
internal sealed partial class SelectGalaxy : UserControl
{
    /// <summary>
    /// Constructor for <see cref="SelectGalaxy"/> class
    /// </summary>
    public SelectGalaxy()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Resolved through GetParentClient on every access rather than stored in a field.
    /// </summary>
    private IPriroLinClient Client => this.GetParentClient();

    /// <summary>
    /// Retrieves and displays new galaxies
    /// </summary>
    private async void GenerateGalaxyList()
    {
        var flightServiceClient = Client.ClientData.FlightServiceClient;

        // The result may be null, in which case the grid gets no galaxy rows and holds only the
        // back button.
        var newGalaxies = await flightServiceClient.ListGalaxies();
        TextBlock selectGalaxyTextBlock = new()
        {
            FontSize = 24,
            Text = Strings.Label_SelectAGalaxy,
        };
        MainContent.Children.Add(selectGalaxyTextBlock);
        // The name "MainGrid" is how this grid is found again when focus is set below.
        Grid galaxiesGrid = new() { Name = "MainGrid" };
        // The three columns hold the galaxy buttons (at least 150 wide), a spacer (at least 10),
        // and the date text (the remaining width).
        galaxiesGrid.ColumnDefinitions.Add(new ColumnDefinition() { MinWidth = 150 });
        galaxiesGrid.ColumnDefinitions.Add(new ColumnDefinition() { MinWidth = 10 });
        galaxiesGrid.ColumnDefinitions.Add(new ColumnDefinition());
        if (newGalaxies != null)
        {
            // Each pass appends rows, so the pass order becomes the display order: in flight now,
            // then not yet started, then already ended.
            foreach (var game in
                     newGalaxies
                        .Where(static g => g.FlightStart < DateTimeOffset.UtcNow && g.FlightEnd > DateTimeOffset.UtcNow))
            {
                AddGalaxyLine(galaxiesGrid, game);
            }
            foreach (var game in
                 newGalaxies
                    .Where(static g => g.FlightStart > DateTimeOffset.UtcNow))
            {
                AddGalaxyLine(galaxiesGrid, game);
            }
            foreach (var game in
                 newGalaxies
                    .Where(static g => g.FlightEnd <= DateTimeOffset.UtcNow))
            {
                AddGalaxyLine(galaxiesGrid, game);
            }
        }

        // Add a back button to return to the main menu
        galaxiesGrid.RowDefinitions.Add(new RowDefinition());
        // The back button gets its own final row, in the button column.
        Button backButton = new() { Name = string.Empty, Content = Strings.ReturnToGlobalMenu };
        backButton.Click += BackClick;
        Grid.SetRow(backButton, galaxiesGrid.RowDefinitions.Count - 1);
        Grid.SetColumn(backButton, 0);
        _ = galaxiesGrid.Children.Add(backButton);

        // After the grid is added, focus goes to its first Button child. This is the first galaxy
        // button, or the back button when no galaxy rows exist.
        MainContent.Children.Add(galaxiesGrid);

        // Set focus to the first button
        MainContent.Children.OfType<Grid>().First(g => g.Name == "MainGrid").Children.OfType<Button>().First().Focus();
    }

    /// <summary>
    /// Adds a line to the galaxies list
    /// </summary>
    /// <param name="galaxiesGrid">Grid the line is added to</param>
    /// <param name="galaxyInfo">Galaxy shown on the line</param>
    private void AddGalaxyLine(Grid galaxiesGrid, GalaxyInfo galaxyInfo)
    {
        galaxiesGrid.RowDefinitions.Add(new RowDefinition());
        // Each call appends a row first, so this is the new row's index. For example, on the third
        // call this is 2.
        var rowIndex = galaxiesGrid.RowDefinitions.Count - 1;

        // Tag carries the galaxy so SelectGalaxyButtonClick can retrieve it without any other
        // lookup.
        Button selectGalaxyButton = new() { Name = "Button", Content = galaxyInfo.FullWarName, Tag = galaxyInfo };
        selectGalaxyButton.Click += SelectGalaxyButtonClick;
        Grid.SetRow(selectGalaxyButton, rowIndex);
        Grid.SetColumn(selectGalaxyButton, 0);
        _ = galaxiesGrid.Children.Add(selectGalaxyButton);

        // Four lines in timeline order: soft start, flight start, flight end, soft end. Each is
        // formatted with ToLocalFullString.
        var text = $"{Strings.Label_SoftStart} {galaxyInfo.SoftStart.ToLocalFullString()}{Environment.NewLine}{Strings.Label_FlightStart} {galaxyInfo.FlightStart.ToLocalFullString()}{Environment.NewLine}{Strings.Label_FlightEnd} {galaxyInfo.FlightEnd.ToLocalFullString()}{Environment.NewLine}{Strings.Label_SoftEnd} {galaxyInfo.SoftEnd.ToLocalFullString()}";
        TextBlock dateBlock = new() { Text = text, Margin = new Thickness(5) };
        Grid.SetRow(dateBlock, rowIndex);
        Grid.SetColumn(dateBlock, 2);
        _ = galaxiesGrid.Children.Add(dateBlock);
    }

    private void BackClick(object sender, RoutedEventArgs e)
    {
        // No galaxy data is passed, and the returned task is discarded.
        _ = Client.ChangeState(this, ClientState.MenuGlobalMain, "", null);
    }

    private async void SelectGalaxyButtonClick(object sender, RoutedEventArgs e)
    {
        // Clicks whose sender is not a Button tagged with a GalaxyInfo do nothing.
        if (sender is Button button)
        {
            if (button.Tag is GalaxyInfo galaxy)
            {
                await Client.ChangeState(this, ClientState.MenuLoadingGalaxyData, "", galaxy);
            }
        }
    }

    private void UserControlLoaded(object sender, RoutedEventArgs e)
    {
        // Runs the async list build without awaiting it, since GenerateGalaxyList is async void.
        GenerateGalaxyList();
    }
}
