/*
 * A canvas that draws one ship on the flight view as an icon with an "id - handle" label and moves
 * it with a two-axis animation. Update replaces the ship data and refreshes the icon. A left click
 * opens the context menu if one applies. Otherwise it opens the command computer for the player's
 * own ship, or selects another ship and opens the tactical computer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using PriroLin.Client.Classes.Converters;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.PlayerData;
using WPFClient = PriroLin.Common.Client.WPFClient;

namespace PriroLin.Client.Classes;

internal sealed class Ship : Canvas
{
    public Ship(IPlayerStatusOther ship)
    {
        MouseLeftButtonDown += ShipMouseLeftButtonDown;
        Height = 38;
        Width = 120 + 5;
        Info = ship;
        ShipIcon = new ShipIcon(ship);
        ShipIcon.SetValue(Canvas.LeftProperty, 0.0);
        ShipIcon.SetValue(Canvas.TopProperty, (Height / 2.0) - (ShipIcon.Height / 2.0));
        Children.Add(ShipIcon);
        var label = new TextBlock
        {
            Foreground = SEColors.AntiqueWhite.ToBrushColor(),
            Text = $"{ship.Id} - {ship.Handle}"
        };

        label.Arrange(new Rect());
        // The label starts at 80% of the icon width, overlapping the icon's right edge.
        label.SetValue(Canvas.LeftProperty, ShipIcon.Width * 0.8);
        // The label's bottom sits on the canvas's vertical midline, using the height it has after
        // the Arrange call above.
        label.SetValue(Canvas.TopProperty, (Height / 2.0) - label.ActualHeight);

        if (Client.ClientData.GalaxyData.PlayerStatusSelf.Id == ship.Id)
        {
            // The player's own ship shrinks to a 38×38 square and its label is hidden and ignores
            // hits.
            Width = Height;
            label.Visibility = Visibility.Collapsed;
            label.IsHitTestVisible = false;
        }

        Children.Add(label);
        Update(ship);
        // Offsets drawing by half the icon size, so the Canvas.Left/Top values are measured from
        // near the icon's centre.
        RenderTransform = new TranslateTransform(-ShipIcon.Width / 2.0, -ShipIcon.Height / 2.0);
        Storyboard = new Storyboard();
        AnimationX = new DoubleAnimation();
        AnimationY = new DoubleAnimation();
        Storyboard.SetValue(Timeline.DesiredFrameRateProperty, WPFClient.Settings.Preferences.DesiredAnimationFPS);
        Storyboard.SetTarget(AnimationX, this);
        Storyboard.SetTarget(AnimationY, this);
        Storyboard.SetTargetProperty(AnimationX, new("(Canvas.Left)"));
        Storyboard.SetTargetProperty(AnimationY, new("(Canvas.Top)"));
        Storyboard.Children.Add(AnimationX);
        Storyboard.Children.Add(AnimationY);
        // Each move lasts one flight update interval, for example 250 ms when FlightUpdateRate is
        // 250. The animations are given no From or To values here.
        AnimationX.Duration = AnimationY.Duration = Storyboard.Duration = TimeSpan.FromMilliseconds(Client.ClientData.GalaxyData.SelectedGalaxy.FlightUpdateRate);
    }

    public IPlayerStatusOther Info { get; private set; }
    public ShipIcon ShipIcon { get; }
    public Storyboard Storyboard { get; }
    public DoubleAnimation AnimationX { get; }
    public DoubleAnimation AnimationY { get; }
    private IPriroLinClient Client => this.GetParentClient();

    public void Update(IPlayerStatusOther ship)
    {
        Info = ship;
        ShipIcon.Update(ship);
    }

    internal void ShipMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // If the context-menu hit test handles the click, selection is skipped.
        if (FieldViewHitTest.CreateContextMenu((IInputElement)Client.UI.FlightCollection.FlightView, e))
        {
            return;
        }

        // Both Id and ShipConfigurationId must match for the ship to count as the player's own.
        if (Info.Id == Client.ClientData.GalaxyData.PlayerStatusSelf.Id && Info.ShipConfigurationId == Client.ClientData.GalaxyData.PlayerStatusSelf.ShipConfigurationId)
        {
            Client.ChangeComputerMenu(ComputerMenuItem.CommandComputer);
            return;
        }
        
        Client.ClientData.GalaxyData.SelectedShip = new(Info, Client.ClientData.GalaxyData.GalaxyShips);
        Client.ClientData.GalaxyData.SelectedItem = SelectedItem.Ship;
        Client.ChangeComputerMenu(ComputerMenuItem.TacticalComputer);
        // Redraws the flight view so the new selection shows.
        Client.UI.FlightCollection.FlightView.UpdateSelectionsAndColors();
    }
}
