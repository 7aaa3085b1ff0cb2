/*
 * Draws the flight HUD's temperature, energy and velocity gauges and turns clicks and context-menu
 * picks on them into text commands for the server. UpdateDisplayBars is the entry point: it skips
 * all drawing while there is no current ship, then repaints each bar by giving its canvas a fresh
 * gradient brush whose filled part ends at the current value's share of the ship's maximum. The
 * velocity canvas also has its grid marks rebuilt on each call. Clicks on the velocity bar and
 * items in the three context menus build commands such as "IMP ,50", "WAR ,6", "DUM 500" or "SCO"
 * and send them through the parent client.
 */
using PriroLin.Client.Classes;
using PriroLin.Client.Classes.Converters;
using static PriroLin.Client.Classes.Resources;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.Resources.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace PriroLin.Client.Controls.Flight;

internal sealed partial class DisplayBars : UserControl, IDisplayBars
{
    /// <summary>
    /// Tags stored on context-menu items so the shared velocity click handler can tell which order
    /// was picked; ScoopFuel is only set on the scoop item, which has its own handler.
    /// </summary>
    private enum Action : byte
    {
        StopShip,
        MaximumImpulse,
        MaximumSafeWarp,
        MaximumRedlineWarp,
        ScoopFuel
    }

    /// <summary>
    /// Temperature from the previous draw, compared with the new reading so the overheating sound
    /// plays only when the upper threshold is crossed; it starts at 0.
    /// </summary>
    private float _lastTemperature;
    public DisplayBars()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Expression-bodied, so the parent client is looked up again on every access rather than
    /// cached.
    /// </summary>
    private IPriroLinClient Client => this.GetParentClient();

    /// <summary>
    /// Runs synchronously and returns an already completed task; nothing is drawn until a current
    /// ship exists.
    /// </summary>
    public Task UpdateDisplayBars()
    {
        if (Client.ClientData.GalaxyData.CurrentShip == null) return Task.CompletedTask;

        DrawTempAndEnergyBars();
        DrawVelocityBar();

        return Task.CompletedTask;
    }

    #region Drawing methods
    /// <summary>
    /// Main drawing method for the temperature and fuel bars
    /// </summary>
    private void DrawTempAndEnergyBars()
    {
        // Draw the temperature bar
        TemperatureHeader.Content =
            $"{Strings.Label_Temperature} {Client.ClientData.GalaxyData.PlayerStatusSelf.Temperature:0}";

        // Draw the fuel bar
        EnergyHeader.Content =
            $"{Strings.Label_Energy} {Client.ClientData.GalaxyData.PlayerStatusSelf.FuelLevel:0.00}";

        // The headers above are updated even without a ship, but the gauges below need the ship's
        // limits.
        if (Client.ClientData.GalaxyData.CurrentShip == null) return;


        // Yellow threshold, 7.5% of the way from the normal temperature to the maximum: with
        // NormalizedTemperature 50 and MaxTemperature 150 it is 50 + 100 * 0.075 = 57.5.
        var temperatureLow =
            Client.ClientData.GalaxyData.CurrentShip.NormalizedTemperature +
            (Client.ClientData.GalaxyData.CurrentShip.MaxTemperature -
             Client.ClientData.GalaxyData.CurrentShip.NormalizedTemperature) * 0.075f;
        // Red threshold, 65% of the same span, so 115 in the example above; the divider is then
        // placed at 150 * 57.5 / 150 = 57.5 px on the 150 px bar.
        var temperatureHigh =
            Client.ClientData.GalaxyData.CurrentShip.NormalizedTemperature +
            (Client.ClientData.GalaxyData.CurrentShip.MaxTemperature -
             Client.ClientData.GalaxyData.CurrentShip.NormalizedTemperature) * 0.65f;

        // Draw the temperature gauge divider
        Canvas.SetLeft(TemperatureWarningBar,
            150f * (temperatureLow / Client.ClientData.GalaxyData.CurrentShip.MaxTemperature));


        // The gradient runs left to right: a dim shade at the start, the bright shade where the
        // fill ends, then black 1% further on, giving a near-hard edge between the filled and
        // empty parts.
        var temperatureBrush = new LinearGradientBrush
        {
            StartPoint = new System.Windows.Point(0, TemperatureCanvas.Height / 2),
            EndPoint = new System.Windows.Point(1, TemperatureCanvas.Height / 2)
        };

        // Defaults to dim and bright green by overriding only the green channel; the branches
        // below switch to yellow or red tints once the temperature passes a threshold.
        var temperatureColor = SEColors.Green.ToMediaColor();
        temperatureColor.G = 64;
        var ewTemperatureColor = SEColors.Green.ToMediaColor();
        ewTemperatureColor.G = 192;

        // The red case is tested first because any reading above temperatureHigh also passes
        // temperatureLow.
        if (Client.ClientData.GalaxyData.PlayerStatusSelf.Temperature > temperatureHigh)
        {
            temperatureColor.G = 0;
            temperatureColor.R = 64;
            ewTemperatureColor = SEColors.Red.ToMediaColor();
        }
        else if (Client.ClientData.GalaxyData.PlayerStatusSelf.Temperature >= temperatureLow)
        {
            temperatureColor.G = 64;
            temperatureColor.R = 64;
            ewTemperatureColor = SEColors.Yellow.ToMediaColor();
        }

        temperatureBrush.GradientStops.Add(new GradientStop(temperatureColor, 0.0));
        // Offset is temperature over maximum, e.g. 90 / 150 = 0.6, so the fill covers 60% of the
        // bar.
        temperatureBrush.GradientStops.Add(new GradientStop(ewTemperatureColor,
            Client.ClientData.GalaxyData.PlayerStatusSelf.Temperature /
            Client.ClientData.GalaxyData.CurrentShip.MaxTemperature));
        temperatureBrush.GradientStops.Add(new GradientStop(SEColors.Black.ToMediaColor(),
            Client.ClientData.GalaxyData.PlayerStatusSelf.Temperature /
            Client.ClientData.GalaxyData.CurrentShip.MaxTemperature + 0.01));

        TemperatureCanvas.Background = temperatureBrush;

        // Fires only on an upward crossing: the previous reading was above normal but below the
        // red threshold and the new one is at or above it, so a ship that stays hot does not
        // replay the sound.
        if (_lastTemperature > Client.ClientData.GalaxyData.CurrentShip.NormalizedTemperature &&
            _lastTemperature < temperatureHigh &&
            Client.ClientData.GalaxyData.PlayerStatusSelf.Temperature >= temperatureHigh)
            Sounds.Overheating.Play();

        // Stored after the check so the next call compares against this reading.
        _lastTemperature = Client.ClientData.GalaxyData.PlayerStatusSelf.Temperature;

        var energyBrush = new LinearGradientBrush
        {
            StartPoint = new System.Windows.Point(0, EnergyCanvas.Height / 2),
            EndPoint = new System.Windows.Point(1, EnergyCanvas.Height / 2)
        };

        // Setup a red hue, to warn more when the fuel level is dangerously low
        // for the ship being flown.
        var energyColor = SEColors.Green.ToMediaColor();
        energyColor.G = 64;
        var ewEnergyColor = SEColors.Green.ToMediaColor();
        ewEnergyColor.G = 192;
        // Red below an eighth of MaxEnergy and yellow below a third; with MaxEnergy 3000 that
        // means under 375 and under 1000.
        if (Client.ClientData.GalaxyData.PlayerStatusSelf.FuelLevel <
            Client.ClientData.GalaxyData.CurrentShip.MaxEnergy / 8f)
        {
            energyColor.G = 0;
            energyColor.R = 64;
            ewEnergyColor = SEColors.Red.ToMediaColor();
        }
        else if (Client.ClientData.GalaxyData.PlayerStatusSelf.FuelLevel <
                 Client.ClientData.GalaxyData.CurrentShip.MaxEnergy / 3f)
        {
            energyColor.G = 64;
            energyColor.R = 64;
            ewEnergyColor = SEColors.Yellow.ToMediaColor();
        }

        energyBrush.GradientStops.Add(new GradientStop(energyColor, 0.0));
        // Same fill scheme as the temperature bar, using fuel over maximum energy as the fill
        // fraction.
        energyBrush.GradientStops.Add(new GradientStop(ewEnergyColor,
            Client.ClientData.GalaxyData.PlayerStatusSelf.FuelLevel /
            Client.ClientData.GalaxyData.CurrentShip.MaxEnergy));
        energyBrush.GradientStops.Add(new GradientStop(SEColors.Black.ToMediaColor(),
            Client.ClientData.GalaxyData.PlayerStatusSelf.FuelLevel /
            Client.ClientData.GalaxyData.CurrentShip.MaxEnergy + 0.01));

        EnergyCanvas.Background = energyBrush;
    }

    /// <summary>
    /// In starspace the header shows velocity times 100, the same impulse scale that clicks and
    /// menu items send.
    /// </summary>
    private void DrawVelocityBar()
    {
        // Draw the velocity bar
        VelocityHeader.Content =
            $"{Strings.Label_Velocity} {(Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace ? Client.ClientData.GalaxyData.PlayerStatusSelf.Velocity * 100 : Client.ClientData.GalaxyData.PlayerStatusSelf.Velocity):0.00}";

        // The fill and marks below are scaled by the ship's limits, so nothing past the header is
        // drawn without a ship.
        if (Client.ClientData.GalaxyData.CurrentShip == null) return;

        var velocityBrush = new LinearGradientBrush
        {
            StartPoint = new System.Windows.Point(0, VelocityCanvas.Height / 2),
            EndPoint = new System.Windows.Point(1, VelocityCanvas.Height / 2)
        };
        // When the player is in neither starspace nor hyperspace this dim stop is the only one, so
        // the bar is flat dim green.
        var clr = SEColors.Green.ToMediaColor();
        clr.G = 64;
        velocityBrush.GradientStops.Add(new GradientStop(clr, 0.0));

        // Grid-mark spacing in px; 15 gives marks at 15, 30, … 135.
        var gridMarkOffset = 15.0;
        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
        {
            // Green and black at the same offset make a hard edge at velocity over MaxImpulse.
            velocityBrush.GradientStops.Add(new GradientStop(SEColors.Green.ToMediaColor(),
                Client.ClientData.GalaxyData.PlayerStatusSelf.Velocity /
                Client.ClientData.GalaxyData.CurrentShip.MaxImpulse));
            velocityBrush.GradientStops.Add(new GradientStop(SEColors.Black.ToMediaColor(),
                Client.ClientData.GalaxyData.PlayerStatusSelf.Velocity /
                Client.ClientData.GalaxyData.CurrentShip.MaxImpulse));
        }
        else if (Client.ClientData.GalaxyData.PlayerStatusSelf.InHyperspace)
        {
            // One mark per warp factor, with the redline taken from the GalaxyShips entry matching
            // the player's ship configuration (First throws if none matches); with MaxRedline 8
            // the spacing is 18.75 px, giving marks from 18.75 to 131.25.
            gridMarkOffset =
                150.0 / Client.ClientData.GalaxyData.GalaxyShips.First(ship =>
                    ship.Id == Client.ClientData.GalaxyData.PlayerStatusSelf.ShipConfigurationId).MaxRedline;
            velocityBrush.GradientStops.Add(new GradientStop(SEColors.Green.ToMediaColor(),
                Client.ClientData.GalaxyData.PlayerStatusSelf.Velocity /
                Client.ClientData.GalaxyData.CurrentShip.MaxRedline));
            velocityBrush.GradientStops.Add(new GradientStop(SEColors.Black.ToMediaColor(),
                Client.ClientData.GalaxyData.PlayerStatusSelf.Velocity /
                Client.ClientData.GalaxyData.CurrentShip.MaxRedline));
        }

        VelocityCanvas.Background = velocityBrush;

        // The canvas children are rebuilt on every update, so clearing first keeps old marks from
        // piling up.
        VelocityCanvas.Children.Clear();
        for (var offset = gridMarkOffset; offset < 150; offset += gridMarkOffset)
        {
            // Each mark is a gray 1 px line with a black 1 px line directly to its right.
            var rectangle2 = new Rectangle
            {
                Height = 18.0,
                Width = 1.0
            };
            rectangle2.SetValue(Canvas.LeftProperty, offset);
            rectangle2.Stroke = SEColors.Gray.ToBrushColor();
            VelocityCanvas.Children.Add(rectangle2);
            var rectangle1 = new Rectangle
            {
                Height = 18.0,
                Width = 1.0
            };
            rectangle1.SetValue(Canvas.LeftProperty, offset + 1.0);
            rectangle1.Stroke = SEColors.Black.ToBrushColor();
            VelocityCanvas.Children.Add(rectangle1);
        }

        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InHyperspace)
        {
            var rectangle2 = new Rectangle { Height = 18.0, Width = 2.0 };
            // Red 2 px marker at the maximum safe warp; with MaxRedline 8 and MaxSafeWarp 6 it
            // sits at 150 / 8 * 6 = 112.5 px.
            rectangle2.SetValue(Canvas.LeftProperty,
                150.0 / Client.ClientData.GalaxyData.CurrentShip.MaxRedline *
                Client.ClientData.GalaxyData.PlayerStatusSelf.MaxSafeWarp);
            rectangle2.Stroke = SEColors.Red.ToBrushColor();
            VelocityCanvas.Children.Add(rectangle2);
        }

        // The outline is added last so it is drawn over the fill and the marks.
        var rectangle = new Rectangle { Height = 18.0, Width = 150.0 };
        rectangle.Stroke = SEColors.AntiqueWhite.ToBrushColor();
        VelocityCanvas.Children.Add(rectangle);
    }
    #endregion

    #region Mouse event handlers

    /// <summary>
    /// Turns the click's horizontal position into a requested speed, snaps values near the ends or
    /// near the safe warp, and sends it as one command.
    /// </summary>
    private void VelocityCanvasMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        if (Client.ClientData.GalaxyData.CurrentShip == null) return;
        if (sender is not Canvas senderCanvas) return;

        // Get Current location of mouse
        var position = e.GetPosition(senderCanvas);

        float velocity;
        // Impulse goes out on a 0–100 scale: a click at 75 px on a 150 px canvas with MaxImpulse 1
        // gives 0.5 * 1 * 100 = 50.
        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
        {
            // Calculate impulse power
            velocity =
                (float)((position.X / senderCanvas.ActualWidth) * Client.ClientData.GalaxyData.CurrentShip.MaxImpulse) *
                100.0f;
            // Do not allow impulse velocity to be between 92 and 100
            if (velocity > 92)
            {
                velocity = 100;
            }
            // or between 0 and 8
            else if (velocity < 8)
            {
                velocity = 0;
            }
        }
        else
        {
            // Calculate warp factor
            velocity = (float)((position.X / senderCanvas.ActualWidth) *
                               Client.ClientData.GalaxyData.CurrentShip.MaxRedline);

            // Do not allow warp velocity to be between 0.0 and 0.5
            if (velocity < 0.5)
            {
                // This path runs whenever the player is not in starspace, and clicks that map
                // below 0.5 stop the ship.
                velocity = 0;
            }
            // or between: Max safe warp - 0.6 and Max safe warp + 0.6
            if (velocity > Client.ClientData.GalaxyData.PlayerStatusSelf.MaxSafeWarp - 0.6 &&
                velocity < Client.ClientData.GalaxyData.PlayerStatusSelf.MaxSafeWarp + 0.6)
            {
                // With MaxRedline 8, a click at 110 of 150 px gives about 5.87; if MaxSafeWarp is
                // 6 the window is 5.4 to 6.6, so 6 is sent.
                velocity = Client.ClientData.GalaxyData.PlayerStatusSelf.MaxSafeWarp;
            }
        }

        // A star, sundive or planet target replaces the prefix with NAV, so the speed goes out as
        // a navigation order.
        var prefix = Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace ? "IMP" : "WAR";
        if (Client.ClientData.GalaxyData.NavigationTarget != null)
            if (Client.ClientData.GalaxyData.NavigationTarget.NavType == NavType.Star ||
                Client.ClientData.GalaxyData.NavigationTarget.NavType == NavType.Sundive ||
                Client.ClientData.GalaxyData.NavigationTarget.NavType == NavType.Planet)
                prefix = "NAV";

        // Invariant formatting keeps a period as the decimal separator whatever the user's
        // culture, e.g. "WAR ,5.5".
        Client.SendCommandToServer(FormattableString.Invariant($"{prefix} ,{velocity}"), this);
    }
    #endregion

    #region Context menu plumbing and event handlers
    /// <summary>
    /// Rebuilt on every opening so the items and the speeds in their headers match the current ship
    /// and location; with no ship the menu stays empty.
    /// </summary>
    private void VelocityContextMenuOpened(object sender, RoutedEventArgs e)
    {
        VelocityContextMenu.Items.Clear();
        if (Client.ClientData.GalaxyData.CurrentShip == null) return;

        // Each item's Tag holds the Action that MiVelocityClick switches on.
        var miStop = new MenuItem() { Header = Strings.StopShip, Tag = Action.StopShip };
        miStop.Click += MiVelocityClick;
        VelocityContextMenu.Items.Add(miStop);

        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
        {
            var miSpeed = new MenuItem()
            {
                Header = $"{Strings.MaximumImpulse} ({Client.ClientData.GalaxyData.CurrentShip.MaxImpulse*100})",
                Tag = Action.MaximumImpulse
            };
            miSpeed.Click += MiVelocityClick;
            VelocityContextMenu.Items.Add(miSpeed);
        }
        else
        {
            var miSpeed = new MenuItem()
            {
                Header = $"{Strings.MaximumSafeWarp} ({Client.ClientData.GalaxyData.PlayerStatusSelf.MaxSafeWarp})",
                Tag = Action.MaximumSafeWarp
            };
            miSpeed.Click += MiVelocityClick;
            VelocityContextMenu.Items.Add(miSpeed);

            miSpeed = new MenuItem()
            {
                Header = $"{Strings.MaximumRedlineWarp} ({Client.ClientData.GalaxyData.CurrentShip.MaxRedline})",
                Tag = Action.MaximumRedlineWarp
            };
            miSpeed.Click += MiVelocityClick;
            VelocityContextMenu.Items.Add(miSpeed);
        }
    }

    /// <summary>
    /// Maps the picked Action to a prefix and speed; a tag outside the four cases leaves an empty
    /// prefix and 0.
    /// </summary>
    private void MiVelocityClick(object sender, RoutedEventArgs e)
    {
        if (sender is not MenuItem mi) return;
        if (Client.ClientData.GalaxyData.CurrentShip == null) return;

        var prefix = string.Empty;
        float velocity = 0;
        switch (mi.Tag)
        {
            // Stop your ship
            case Action.StopShip:
                // Stopping keeps the prefix for the current space and sends 0.
                prefix = Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace ? "IMP" : "WAR";
                velocity = 0;
                break;

            // max impulse speed
            case Action.MaximumImpulse:
                prefix = "IMP";
                // Same ×100 impulse scale as clicks on the bar.
                velocity = Client.ClientData.GalaxyData.CurrentShip.MaxImpulse * 100.0f;
                break;

            // max safe warp speed
            case Action.MaximumSafeWarp:
                prefix = "WAR";
                velocity = Client.ClientData.GalaxyData.PlayerStatusSelf.MaxSafeWarp;
                break;

            // max redline warp speed
            case Action.MaximumRedlineWarp:
                prefix = "WAR";
                velocity = Client.ClientData.GalaxyData.CurrentShip.MaxRedline;
                break;
        }

        // Same NAV override as for clicks on the bar.
        if (Client.ClientData.GalaxyData.NavigationTarget != null)
            if (Client.ClientData.GalaxyData.NavigationTarget.NavType == NavType.Star ||
                Client.ClientData.GalaxyData.NavigationTarget.NavType == NavType.Sundive ||
                Client.ClientData.GalaxyData.NavigationTarget.NavType == NavType.Planet)
                prefix = "NAV";

        Client.SendCommandToServer(FormattableString.Invariant($"{prefix} ,{velocity}"), this);
    }

    /// <summary>
    /// Create the item for dumping fuel and add to the context menu
    /// </summary>
    private void GenerateDumpMenuItems(ItemsControl cm)
    {
        // Three items for 100, 500 and 1000 units; each Tag holds the amount that MiDumpClick
        // sends, e.g. "DUM 500".
        foreach (var dump in new int[] { 100, 500, 1000 }.Select(i => new MenuItem
                 {
                     Header = $"{Strings.Dump} {i} {Strings.FuelUnits.ToLower()}",
                     Tag = i
                 }))
        {
            dump.Click += MiDumpClick;
            cm.Items.Add(dump);
        }
    }

    private void TemperatureContextMenuOpened(object sender, RoutedEventArgs e)
    {
        // The temperature menu offers only the fuel dumps.
        TemperatureContextMenu.Items.Clear();
        GenerateDumpMenuItems(TemperatureContextMenu);
    }

    private void EnergyContextMenuOpened(object sender, RoutedEventArgs e)
    {
        EnergyContextMenu.Items.Clear();
        GenerateDumpMenuItems(EnergyContextMenu);

        var miScoop = new MenuItem() { Header = Strings.ScoopFuel, Tag = Action.ScoopFuel };
        // The scoop item is always shown but is disabled unless the player is in orbit.
        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit == false)
        {
            miScoop.IsEnabled = false;
        }
        miScoop.Click += MiScoopClick;
        EnergyContextMenu.Items.Add(miScoop);
    }

    private void MiScoopClick(object sender, RoutedEventArgs e)
    {
        // Sends the bare scoop command with no argument.
        Client.SendCommandToServer("SCO", this);
    }

    private void MiDumpClick(object sender, RoutedEventArgs e)
    {
        if (sender is not MenuItem mi) return;
        Client.SendCommandToServer($"DUM {mi.Tag}", this);
    }
    #endregion
}
