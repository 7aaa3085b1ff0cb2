using PriroLin.Client.Classes;
using PriroLin.Client.Classes.Converters;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.FlightService;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.Resources.Text;
using PriroLin.Common.StarData;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Numerics;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using WPFClientSettings = PriroLin.Common.Client.WPFClient.Settings;
using Planet = PriroLin.Client.Classes.Planet;

namespace PriroLin.Client.Controls.Flight;

/// <summary>
/// Interaction logic for FlightView.xaml
/// </summary>
internal sealed partial class FlightView : UserControl, Common.Client.IFlightView, IDisposable
{
    #region Fields

    /// <summary>
    /// Holds the last few distinct player positions keyed by the time they were recorded. The draw
    /// methods add a position only when it differs from the last entry and trim the dictionary back
    /// to three entries, and every scene switch or change of star clears it.
    /// </summary>
    private readonly ConcurrentDictionary<DateTimeOffset, SEPoint> _lastDrawHistory = [];
    /// <summary>
    /// Repeating timer that runs from the constructor until Dispose; its handler redraws a
    /// star-system view that has not been drawn for more than two minutes.
    /// </summary>
    private readonly System.Timers.Timer _redrawTimer = new();

    /// <summary>
    /// Remembers which scene ActualView currently holds. None means the canvas must be rebuilt: the
    /// draw methods then clear it, resize it for the current Scale, reset the pan offsets and skip
    /// animation, which is why resizing, zooming and ForceRedraw set it back to None.
    /// </summary>
    private LastDrawType _lastDrawType = LastDrawType.None;

    /// <summary>
    /// Pan start values: _panX1 and _panY1 hold the center offsets at the moment the right button
    /// went down, with -1 meaning no pan is in progress, and _panX2 and _panY2 hold the mouse
    /// position in ActualViewClip pixels at that same moment.
    /// </summary>
    private double _panX1 = -1;
    private double _panX2;
    private double _panY1 = -1;
    private double _panY2;

    /// <summary>
    /// Baseline for the arrival estimate in UpdateTargetRange: the last range used in a speed
    /// calculation (AU or LY) and when it was taken. A distance of 0 means there is no baseline
    /// yet, so the next measured range becomes the baseline.
    /// </summary>
    private double _lastMovementDistance;
    private DateTimeOffset _lastMovementTime = DateTimeOffset.UtcNow;
    /// <summary>
    /// Stamped at the end of every UpdateFlightView call, whether or not anything was drawn; the
    /// redraw timer compares it with the current time.
    /// </summary>
    private DateTimeOffset _lastDrawTime = DateTimeOffset.UtcNow;

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the FlightView class.
    /// </summary>
    public FlightView()
    {
        InitializeComponent();

        // A 10 000 ms interval with AutoReset gives a repeating tick; each tick only checks how
        // old the last draw is, so an idle view is redrawn at most about ten seconds after the
        // two-minute limit passes.
        _redrawTimer.Interval = TimeSpan.FromSeconds(10).TotalMilliseconds;
        _redrawTimer.AutoReset = true;
        _redrawTimer.Enabled = true;
        _redrawTimer.Elapsed += TimerRedrawElapsed;
        _redrawTimer.Start();

        // Listening here lets a change of the animation preference take effect at once instead of
        // on the next flight update.
        WPFClientSettings.Preferences.PropertyChanged += PreferencesPropertyChanged;
    }

    #endregion

    #region Events

    /// <summary>
    /// Only DisableAnimation is acted on; ForceRedraw resets the scene so it is rebuilt and
    /// positioned directly, and animation then resumes or stays off from that clean state.
    /// </summary>
    private async void PreferencesPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(WPFClientSettings.Preferences.DisableAnimation):
                await ForceRedraw();
                break;
        }
    }

    /// <summary>
    /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the check and the redraw are
    /// posted to the UI synchronization context, where WPF elements may be touched.
    /// </summary>
    private void TimerRedrawElapsed(object? sender, ElapsedEventArgs e)
    {
        UIThread.UISyncContext.Post(_ =>
        {
            // Redraws only in flight state with a star-system scene whose last draw is older than
            // two minutes: a view drawn 125 seconds ago is redrawn on this tick, one drawn 115
            // seconds ago waits for a later tick. Client is read with ?. so a tick while no client
            // is found does nothing.
            if (Client?.ClientData.State == ClientState.Flight && _lastDrawType == LastDrawType.StarSpace)
                if (_lastDrawTime < DateTimeOffset.UtcNow - new TimeSpan(0, 2, 0))
                    _ = UpdateFlightView();
        }, null);
    }

    /// <summary>
    /// Elapsed handler of the one-shot timers that DisplayCombat creates. The sweep is posted to
    /// the UI thread, and the timer that raised the event is disposed here because it has AutoReset
    /// off and will not fire again.
    /// </summary>
    private void RemoveCombatVisuals(object? sender, ElapsedEventArgs e)
    {
        UIThread.UISyncContext.Post(_ =>
        {
            ClearCombatVisuals();
        }, null);

        (sender as IDisposable)?.Dispose();
    }

    private async void ViewsizeInClick(object sender, RoutedEventArgs e)
    {
        await ZoomIn();
    }

    private async void ViewsizeOutClick(object sender, RoutedEventArgs e)
    {
        await ZoomOut();
    }

    /// <summary>
    /// Only a double-click acts, and only with a current ship. The click position is taken relative
    /// to ActualViewClip whichever canvas raised the event, and DetermineLaunchCommand decides from
    /// that canvas's name whether a velocity is appended.
    /// </summary>
    private void FlightViewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        var canvas = sender as System.Windows.Controls.Canvas;

        if (canvas == null || Client.ClientData.GalaxyData.CurrentShip == null)
            return;

        if (e.ClickCount == 2)
        {
            var point = e.GetPosition(ActualViewClip);

            var command = DetermineLaunchCommand(canvas.Name, point);

            Client.SendCommandToServer(command, this);
        }
    }

    /// <summary>
    /// A right click on the outline ring sends a heading-only command: "IMP" in starspace, "WAR"
    /// otherwise, then @ and the heading of the click from the canvas center. The Y difference is
    /// center minus point because screen Y grows downward; on a 300-pixel canvas a click at (250,
    /// 150) gives the arguments (100, 0). Invariant formatting keeps a period as decimal separator
    /// in every culture.
    /// </summary>
    private void FlightViewOutlineMouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
        var flightView = sender as System.Windows.Controls.Canvas;

        if (flightView != null)
        {
            var point = e.GetPosition(flightView);

            Client.SendCommandToServer(FormattableString.Invariant($"{(Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace ? "IMP" : "WAR")} @{SEMath.PointToGradian(point.X - flightView.Width / 2, (flightView.Height / 2) - point.Y)}"), this);
        }
    }

    private async void UserControlSizeChanged(object sender, SizeChangedEventArgs e)
    {
        // The ring and the inner viewport become the largest squares that fit: for a 400×300
        // control the outline is 300 pixels, OutlineWidth is 300 / 95 × 2 ≈ 6.32, and
        // ActualViewClip becomes about 287.37 pixels. Both are clipped to ellipses so anything
        // drawn outside the circles is hidden.
        FlightViewOutline.Width = FlightViewOutline.Height = Math.Min(ActualWidth, ActualHeight);
        FlightViewOutline.Clip = new EllipseGeometry(new System.Windows.Point(FlightViewOutline.Width / 2, FlightViewOutline.Height / 2), FlightViewOutline.Width / 2, FlightViewOutline.Height / 2);
        ActualViewClip.Height = ActualViewClip.Width = Math.Min(ActualHeight - (OutlineWidth * 2), ActualWidth - (OutlineWidth * 2));
        ActualViewClip.Clip = new EllipseGeometry(new System.Windows.Point(ActualViewClip.Width / 2, ActualViewClip.Height / 2), ActualViewClip.Width / 2, ActualViewClip.Height / 2);
        // The actual-heading dot is as wide as the ring band and the desired-heading dot is 90 %
        // of that.
        ActualDirection.Width = ActualDirection.Height = OutlineWidth;
        DesiredDirection.Width = DesiredDirection.Height = OutlineWidth * .9f;

        // Scale depends on ActualViewClip.Height, so every element already drawn now has the wrong
        // size and position; resetting the draw type makes UpdateFlightView rebuild the canvas
        // from scratch.
        _lastDrawType = LastDrawType.None;

        await UpdateFlightView();
    }

    private void UserControlPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Only presses with no modifier held pass focus handling to the flight collection; presses
        // with Ctrl, Shift, Alt or Windows held are left alone.
        if (e.KeyboardDevice.Modifiers == ModifierKeys.None)
        {
            Client.UI.FlightCollection.UpdateFocus();
        }
    }

    private async void OffsetUpArrowMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // Each arrow moves the view by a quarter of the current view size in world units: with a
        // 40 AU starspace view one click moves the center 10 AU. Up adds to Y because world Y
        // grows upward on screen, and the redraw skips animation so the view jumps.
        CenterOffsetY += (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace ? ViewSizeStarspace / 4 : ViewSizeHyperspace / 4);

        await UpdateFlightView(true);
    }

    private async void OffsetDownArrowMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // Mirrors the up arrow by subtracting the same quarter-view step from CenterOffsetY.
        CenterOffsetY -= (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace ? ViewSizeStarspace / 4 : ViewSizeHyperspace / 4);

        await UpdateFlightView(true);
    }

    private async void OffsetLeftArrowMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // Subtracts the quarter-view step from CenterOffsetX, so the view center moves toward
        // smaller world X; the right arrow adds it.
        CenterOffsetX -= (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace ? ViewSizeStarspace / 4 : ViewSizeHyperspace / 4);

        await UpdateFlightView(true);
    }

    private async void OffsetRightArrowMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        CenterOffsetX += (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace ? ViewSizeStarspace / 4 : ViewSizeHyperspace / 4);

        await UpdateFlightView(true);
    }

    private async void OffsetCenterMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // Zero offsets put the player's ship back in the middle of the viewport.
        CenterOffsetX = CenterOffsetY = 0;

        await UpdateFlightView(true);
    }

    private void OnUidUpdated(object sender, DataTransferEventArgs args)
    {
        // ActualView's Uid is read as a text flag: a case-insensitive match with
        // Boolean.TrueString ("True") gives a black background, any other value transparent black.
        ActualView.Background = (ActualView.Uid.EqualsCaseInsensitive(Boolean.TrueString) ? SEColors.Black : SEColors.TransparentBlack).ToBrushColor();
    }

    private void SelectStarMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // Does nothing without a current star; otherwise the current star becomes the selection
        // and the science computer page opens.
        if (Client.ClientData.GalaxyData.CurrentStar == null)
            return;

        Client.ClientData.GalaxyData.SelectedStar = Client.ClientData.GalaxyData.CurrentStar.Star.Id;
        Client.ClientData.GalaxyData.SelectedItem = SelectedItem.Star;
        Client.ChangeComputerMenu(ComputerMenuItem.ScienceComputer);
    }

    private void SelectPlanetMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (Client.ClientData.GalaxyData.CurrentStar == null)
            return;

        // Picks the planet of the current star whose letter equals the orbited planet's code;
        // First needs such a planet to exist, so this handler expects the player to be in orbit.
        Client.ClientData.GalaxyData.SelectedPlanet =
            Client.ClientData.GalaxyData.CurrentStar.Planets.First(ps =>
                ps.PlanetLetter.ToPlanetLetterChar() == Client.ClientData.GalaxyData.PlayerStatusSelf.OnPlanet);
        Client.ClientData.GalaxyData.SelectedItem = SelectedItem.Planet;
        Client.ChangeComputerMenu(ComputerMenuItem.ScienceSelectedPlanet);
    }

    private async void ActualViewClipMouseWheel(object sender, MouseWheelEventArgs e)
    {
        // Positive wheel deltas zoom in and negative ones zoom out; a zero delta does nothing.
        if (e.Delta > 0)
            await ZoomIn();
        else if (e.Delta < 0)
            await ZoomOut();
    }

    private void ActualViewClipMouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
        switch (e.ClickCount)
        {
            // A single right click starts a pan: the current offsets and the mouse position are
            // recorded and the ScrollAll cursor is shown. A double click sets the -1 sentinel to
            // end any pan and recenters on the ship.
            case 1:
                Cursor = System.Windows.Input.Cursors.ScrollAll;
                _panX1 = CenterOffsetX;
                _panY1 = CenterOffsetY;
                _panX2 = (float)e.GetPosition(ActualViewClip).X;
                _panY2 = (float)e.GetPosition(ActualViewClip).Y;
                break;
            case 2:
                _panX1 = _panY1 = -1;
                CenterOffsetX = CenterOffsetY = 0;

                // This is not great, but CenterOffsetX's getter and setter are properties
                // while the value of this property is constantly changing it needs to display the
                // new desired location as soon as possible
                UIThread.UISyncContext.Post(async _ => await UpdateFlightView(true), null);
                break;
        }

        // Marking the event handled stops it from routing further, so handlers on enclosing
        // elements do not also act on this right click.
        e.Handled = true;
    }

    /// <summary>
    /// Only runs while the right button is held and a pan was started. The center moves against the
    /// mouse in X and with it in Y, scaled by view size per clip pixel, so the content follows the
    /// cursor: with a 300-pixel clip, a 40 AU view and a 75-pixel drag to the right, CenterOffsetX
    /// becomes the start value minus 10 AU.
    /// </summary>
    private async void ActualViewClipMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
    {
        if (e.RightButton != MouseButtonState.Pressed || SEMath.Equals(_panX1, -1) || SEMath.Equals(_panY1, -1))
            return;

        var clipWidth = ActualViewClip.ActualWidth;
        var point = e.GetPosition(ActualViewClip);

        CenterOffsetX = (float)(Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace ? _panX1 - ((point.X - _panX2) / clipWidth * ViewSizeStarspace) : _panX1 - ((point.X - _panX2) / clipWidth * ViewSizeHyperspace));

        var clipHeight = ActualViewClip.ActualHeight;

        CenterOffsetY = (float)(Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace ? _panY1 + ((point.Y - _panY2) / clipHeight * ViewSizeStarspace) : _panY1 + ((point.Y - _panY2) / clipHeight * ViewSizeHyperspace));

        await UpdateFlightView(true);
    }

    private void ActualViewClipMouseRightButtonUp(object sender, MouseButtonEventArgs e)
    {
        // Only the cursor is restored; the pan start values stay set, but MouseMove ignores them
        // while the right button is up.
        Cursor = System.Windows.Input.Cursors.Arrow;
    }

    private void ActualViewIsMouseDirectlyOverChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Covers a right button released outside the viewport during a pan, so the ScrollAll
        // cursor does not stay once the mouse is back over the view.
        if (ActualView.IsMouseOver && System.Windows.Input.Mouse.RightButton == MouseButtonState.Released && Cursor == System.Windows.Input.Cursors.ScrollAll)
            Cursor = System.Windows.Input.Cursors.Arrow;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Evaluated through GetParentClient on every access; nothing is cached in the control.
    /// </summary>
    internal IPriroLinClient? Client => this.GetParentClient();

    /// <summary>
    /// Explicit interface members expose the WPF layout sizes to IFlightView callers.
    /// </summary>
    double Common.Client.IFlightView.ActualHeight => ActualHeight;

    double Common.Client.IFlightView.ActualWidth => ActualWidth;

    /// <summary>
    /// Stored in the client's galaxy data rather than the control, so every reader of that data
    /// sees the same zoom. A view size is the world distance spanned by the viewport diameter,
    /// labelled in LY here and in AU for starspace.
    /// </summary>
    private double ViewSizeHyperspace
    {
        get => Client.ClientData.GalaxyData.ViewSizeHyperspace;
        set => Client.ClientData.GalaxyData.ViewSizeHyperspace = value;
    }

    private double ViewSizeStarspace
    {
        get => Client.ClientData.GalaxyData.ViewSizeStarspace;
        set => Client.ClientData.GalaxyData.ViewSizeStarspace = value;
    }

    /// <summary>
    /// In starspace world coordinates are shifted by StarspaceSlingDistance minus StarspaceCenter:
    /// with a center of 100 and a sling distance of 60 the shift is -40, so world X 100 maps to 60,
    /// the middle of the canvas that DrawStarSystem makes 2 × 60 units wide. Disconnected clients
    /// and hyperspace use no shift.
    /// </summary>
    private double DrawingOffsetX =>
        Client.ClientData.GeneralState == ClientGeneralState.Disconnected
            ? 0
            : Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace
                ? Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceSlingDistance -
                  Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter
                : 0;

    /// <summary>
    /// Same formula as DrawingOffsetX, so the star-system shift is equal on both axes.
    /// </summary>
    private double DrawingOffsetY =>
        Client.ClientData.GeneralState == ClientGeneralState.Disconnected
            ? 0
            : Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace
                ? Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceSlingDistance -
                  Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter
                : 0;

    /// <summary>
    /// Height of the drawn world area in world units, used to flip Y as Scale × (YInversion − y):
    /// in hyperspace with a 1000-unit galaxy, world Y 200 lands 800 units below the top edge; in
    /// starspace the height is twice the sling distance.
    /// </summary>
    private double YInversion =>
        Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace
            ? Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceSlingDistance * 2
            : Client.ClientData.GalaxyData.SelectedGalaxy.GalaxyWidthHeight;

    /// <summary>
    /// Pan offset in world units, added to the player position when the view is centered; shared
    /// through galaxy data and reset to 0 whenever a scene is rebuilt.
    /// </summary>
    private double CenterOffsetX
    {
        get => Client.ClientData.GalaxyData.CenterOffsetX;
        set => Client.ClientData.GalaxyData.CenterOffsetX = value;
    }

    private double CenterOffsetY
    {
        get => Client.ClientData.GalaxyData.CenterOffsetY;
        set => Client.ClientData.GalaxyData.CenterOffsetY = value;
    }

    /// <summary>
    /// View size of the current space, the number of world units across the viewport diameter.
    /// </summary>
    private double ScaleBase => Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace ? ViewSizeStarspace : ViewSizeHyperspace;

    /// <summary>
    /// Thickness of the outline ring in pixels, proportional to the outline width: a 300-pixel
    /// outline gives about 6.32.
    /// </summary>
    private double OutlineWidth => FlightViewOutline.Width / 95 * 2;

    /// <summary>
    /// Pixels per world unit: a 300-pixel clip with a 40 AU view gives 7.5. Every world-to-canvas
    /// conversion multiplies by this, so elements drawn before a zoom or resize keep their old size
    /// until the canvas is rebuilt.
    /// </summary>
    private double Scale => ActualViewClip.Height / ScaleBase;

    #endregion

    #region Public Methods

    public void Dispose()
    {
        // Stops and releases the redraw timer; the combat timers dispose themselves when they
        // fire.
        _redrawTimer.Stop();
        _redrawTimer.Dispose();
    }

    /// <summary>
    /// Redraws the display synchronously and returns a completed task. It needs flight state or
    /// later and a current ship; otherwise the scene is marked None so the next allowed call
    /// rebuilds it. drawWithoutDelay moves the view directly instead of animating, and it is forced
    /// on whenever the scene has to be rebuilt.
    /// </summary>
    public Task UpdateFlightView(bool drawWithoutDelay = false)
    {
        if (Client.ClientData.State >= ClientState.Flight && Client.ClientData.GalaxyData.CurrentShip != null)
        {
            // An unset Height is NaN in WPF and Scale is derived from it, so nothing is drawn
            // until the size handler has given the clip a height.
            if (!double.IsNaN(ActualViewClip.Height))
            {
                // Ring dots and labels come first because they do not depend on which scene is
                // drawn.
                DrawDesiredDirectionDot();
                DrawActualDirectionDot();
                UpdateTargetRange();
                UpdateNavigationLabels();

                if (Client.ClientData.Debug && X.Visibility == System.Windows.Visibility.Hidden)
                    X.Visibility = Y.Visibility = System.Windows.Visibility.Visible;
                else if (!Client.ClientData.Debug && X.Visibility == System.Windows.Visibility.Visible)
                    X.Visibility = Y.Visibility = System.Windows.Visibility.Hidden;

                if (_lastDrawType == LastDrawType.None)
                    drawWithoutDelay = true;

                // The scene follows InStarspace; the draw method for the newly entered space sees
                // a different draw type and rebuilds the canvas.
                if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
                    DrawStarSystem(drawWithoutDelay);
                else
                    DrawHyperSpace(drawWithoutDelay);

                // Ships come last because orbiting ships copy the canvas position that the
                // star-system pass has just given their planet.
                DrawShips();
            }
        }
        else
            _lastDrawType = LastDrawType.None;

        // Stamped even when nothing was drawn, so the timer's two-minute check measures time since
        // the last call.
        _lastDrawTime = DateTimeOffset.UtcNow;

        return Task.CompletedTask;
    }

    /// <summary>
    ///     Update selections and colors
    /// </summary>
    public async Task UpdateSelectionsAndColors()
    {
        // Labels and ships are refreshed only in flight state, while the star visuals of the
        // current space are refreshed in any state, so selection changes show without a scene
        // rebuild.
        if (Client.ClientData.State >= ClientState.Flight)
        {
            await UpdateNavigationLabels();
            await DrawShips();
        }

        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
            await DrawStarspaceStarAndPlanets();
        else
            await UpdateVisibleStars();
    }

    public async Task ForceRedraw()
    {
        // With the draw type None the next draw clears and resizes the canvas at the current
        // Scale, recenters the view and skips animation.
        _lastDrawType = LastDrawType.None;

        await UpdateFlightView(true);
    }

    /// <summary>
    /// Shows a short-lived combat effect in canvas coordinates. Missiles get only a hit marker at
    /// the start point; lasers and torpedoes get a red line plus a marker at its start or end. Each
    /// shape is named "Damage" and tagged with its expiry time, and a one-shot timer later sweeps
    /// the expired ones.
    /// </summary>
    public async Task DisplayCombat(CombatType combatType, SEPoint startPoint, SEPoint endPoint, DamageLineLocation damageLineLocation)
    {
        // When SEMath rejects a scaled coordinate the effect is reported to the flight service
        // with the scale and both points instead of being drawn.
        if (SEMath.IsInvalidNumber(startPoint.X * Scale) ||
            SEMath.IsInvalidNumber(endPoint.X * Scale) ||
            SEMath.IsInvalidNumber(startPoint.Y * Scale) ||
            SEMath.IsInvalidNumber(endPoint.Y * Scale))
        {
            await Client.ClientData.FlightServiceClient.SendErrorReport($"DisplayCombat Invalid Location: Scale = {Scale}, start.X = {startPoint.X}, start.Y = {startPoint.Y}, end.X = {endPoint.X}, end.Y = {endPoint.Y}, combatType = {combatType}, location = {damageLineLocation}", "DisplayCombat Invalid Number");

            return;
        }

        // Delay for the sweep timer; it stays 0 unless a hit marker is shown.
        var tempMilliseconds = 0;

        switch (combatType)
        {
            case CombatType.Missile:
            {
                // A 16-pixel marker shifted back by half its size so its center sits on the point;
                // Z index 3 puts it above other ships (1) and the player's ship (2).
                var hitMarker = new Ellipse
                {
                    Height = 16,
                    Width = 16
                };
                hitMarker.SetValue(System.Windows.Controls.Panel.ZIndexProperty, 3);
                hitMarker.RenderTransform = new TranslateTransform(-hitMarker.Width / 2, -hitMarker.Height / 2);

                System.Windows.Controls.Canvas.SetLeft(hitMarker, Scale * (DrawingOffsetX + startPoint.X));
                System.Windows.Controls.Canvas.SetTop(hitMarker, Scale * (YInversion - (DrawingOffsetY + startPoint.Y)));

                // Without a damage location a missile adds no shape, and the sweep timer still
                // starts with the bare 17 ms delay.
                if (damageLineLocation != DamageLineLocation.None)
                {
                    hitMarker.Fill = SEColors.Orange.ToBrushColor();
                    hitMarker.Opacity = .75;
                    tempMilliseconds = 400;
                    hitMarker.Tag = DateTimeOffset.UtcNow.AddMilliseconds(400);
                    hitMarker.Name = "Damage";
                    ActualView.Children.Add(hitMarker);
                }

                break;
            }
            case CombatType.Laser:
            case CombatType.Torpedo:
            {
                // Both ends use the same world-to-canvas mapping as ships; the line expires 300 ms
                // after creation and is added whatever the damage location.
                var line = new Line
                {
                    Name = "Damage",
                    X1 = Scale * (DrawingOffsetX + startPoint.X),
                    Y1 = Scale * (YInversion - (DrawingOffsetY + startPoint.Y)),
                    X2 = Scale * (DrawingOffsetX + endPoint.X),
                    Y2 = Scale * (YInversion - (DrawingOffsetY + endPoint.Y)),
                    Fill = SEColors.Red.ToBrushColor(),
                    Stroke = SEColors.Red.ToBrushColor(),
                    StrokeThickness = 2,
                    Tag = DateTimeOffset.UtcNow.AddMilliseconds(300)
                };
                line.SetValue(System.Windows.Controls.Panel.ZIndexProperty, 3);
                ActualView.Children.Add(line);

                var hitMarker = new Ellipse
                {
                    Height = 16,
                    Width = 16
                };
                hitMarker.SetValue(System.Windows.Controls.Panel.ZIndexProperty, 3);
                hitMarker.RenderTransform = new TranslateTransform(-hitMarker.Width / 2, -hitMarker.Height / 2);
                // The marker is placed on the line end named by damageLineLocation; for None it
                // gets no position and is not added below.
                switch (damageLineLocation)
                {
                    case DamageLineLocation.Start:
                        System.Windows.Controls.Canvas.SetTop(hitMarker, line.Y1);
                        System.Windows.Controls.Canvas.SetLeft(hitMarker, line.X1);
                        break;
                    case DamageLineLocation.End:
                        System.Windows.Controls.Canvas.SetTop(hitMarker, line.Y2);
                        System.Windows.Controls.Canvas.SetLeft(hitMarker, line.X2);
                        break;
                }

                if (damageLineLocation != DamageLineLocation.None)
                {
                    hitMarker.Fill = SEColors.Orange.ToBrushColor();
                    hitMarker.Opacity = .75;
                    tempMilliseconds = 300;
                    hitMarker.Tag = DateTimeOffset.UtcNow.AddMilliseconds(300);
                    hitMarker.Name = "Damage";
                    ActualView.Children.Add(hitMarker);
                }

                break;
            }
        };
        // When a hit marker is shown the timer fires 17 ms after its stamped expiry, 317 ms
        // against a 300 ms tag for a laser hit, so the comparison in ClearCombatVisuals finds it
        // expired. Each sweep removes every expired "Damage" shape, so shapes not yet expired at
        // one sweep are left for a later one.
        var tempTimer = new System.Timers.Timer(tempMilliseconds + 17);
        tempTimer.Elapsed += RemoveCombatVisuals;
        tempTimer.AutoReset = false;
        tempTimer.Start();
    }

    /// <summary>
    /// Halves the view size of the current space down to a floor of 10 AU in starspace or 80 LY in
    /// hyperspace: 40 goes to 20, then 10, then stays 10. Only a real change forces the rebuild,
    /// because the canvas size and every drawn element depend on Scale.
    /// </summary>
    public async Task ZoomIn()
    {
        var viewSize = 0d;
        var change = false;

        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
        {
            viewSize = Math.Max(ViewSizeStarspace / 2, 10);

            if (!SEMath.Equals(viewSize, ViewSizeStarspace))
            {
                ViewSizeStarspace = viewSize;

                change = true;
            }
        }
        else
        {
            viewSize = Math.Max(ViewSizeHyperspace / 2, 80);

            if (!SEMath.Equals(viewSize, ViewSizeHyperspace))
            {
                ViewSizeHyperspace = viewSize;

                change = true;
            }
        }

        if (!change)
            return;

        await ForceRedraw();
    }

    /// <summary>
    /// Doubles the view size up to 320 AU in starspace or 640 LY in hyperspace: 500 LY becomes 640
    /// rather than 1000, and a view already at the cap causes no redraw.
    /// </summary>
    public async Task ZoomOut()
    {
        var viewSize = 0d;
        var change = false;

        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
        {
            viewSize = Math.Min(ViewSizeStarspace * 2, 320);

            if (!SEMath.Equals(viewSize, ViewSizeStarspace))
            {
                ViewSizeStarspace = viewSize;
                change = true;
            }
        }
        else
        {
            viewSize = Math.Min(ViewSizeHyperspace * 2, 640);

            if (!SEMath.Equals(viewSize, ViewSizeHyperspace))
            {
                ViewSizeHyperspace = viewSize;
                change = true;
            }
        }

        if (!change)
            return;

        await ForceRedraw();
    }

    /// <summary>
    /// Shared click handler for star elements in both spaces. When
    /// FieldViewHitTest.CreateContextMenu reports true nothing else happens; otherwise the star is
    /// selected, the science computer page opens, the star visuals are redrawn on the UI context
    /// and the province map is refreshed if visible. A double click also sends "NAV" with the star
    /// id; a null event counts as one click.
    /// </summary>
    public void StarClick(object sender, MouseButtonEventArgs e)
    {
        if (FieldViewHitTest.CreateContextMenu(this, e))
            return;

        int? starId = null;

        // A StarspaceStar carries a record holding the star while a HyperspaceStar carries the
        // star itself, so the id is read differently; any other sender is ignored.
        if (sender is StarspaceStar starspaceStar)
            starId = starspaceStar.Info.Star.Id;
        else if (sender is HyperspaceStar hyperspaceStar)
            starId = hyperspaceStar.Info.Id;
        else
            return;

        Client.ClientData.GalaxyData.SelectedStar = starId.Value;
        Client.ClientData.GalaxyData.SelectedItem = SelectedItem.Star;

        Client.ChangeComputerMenu(ComputerMenuItem.ScienceComputer);

        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
            UIThread.UISyncContext.Post(async _ => await DrawStarspaceStarAndPlanets(), null);
        else
            UIThread.UISyncContext.Post(async _ => await DrawHyperspaceStars(), null);

        if (Client.ClientData.GalaxyData.UI.ProvinceMap.IsVisible)
            Client.ClientData.GalaxyData.UI.ProvinceMap.UpdateMap();

        if ((e?.ClickCount ?? 1) == 2)
        {
            Client.SendCommandToServer($"NAV {starId}", this);

            if (e != null)
                e.Handled = true;
        }
    }

    /// <summary>
    /// A single click selects the planet, redraws the star system and opens the planet science
    /// page; a double click sends "NAV" with the planet letter. A context menu or a sender that is
    /// not a Planet ends it early, and a null event counts as one click.
    /// </summary>
    public void PlanetClick(object sender, MouseButtonEventArgs e)
    {
        if (FieldViewHitTest.CreateContextMenu(this, e) || sender is not Planet planet)
            return;

        switch (e?.ClickCount ?? 1)
        {
            case 1:
                Client.ClientData.GalaxyData.SelectedPlanet = planet.Info;
                Client.ClientData.GalaxyData.SelectedItem = SelectedItem.Planet;
                UIThread.UISyncContext.Post(async _ => await DrawStarSystem(true), null);
                Client.ChangeComputerMenu(ComputerMenuItem.ScienceSelectedPlanet);
                break;
            case 2:
                Client.SendCommandToServer("NAV " + planet.Info.PlanetLetter, this);
                break;
        }

        // Marking the click handled keeps it from routing on to handlers of enclosing elements.
        if (e != null)
            e.Handled = true;
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Removes the "Damage" shapes whose Tag time has passed. Matches are copied to a list first
    /// because removing from Children while enumerating it would break the enumeration.
    /// </summary>
    private void ClearCombatVisuals()
    {
        var shapes = ActualView.Children.OfType<Shape>()
            .Where(s => s.Name == "Damage" && s.Tag is DateTimeOffset time && time < DateTimeOffset.UtcNow)
            .ToList();

        foreach (Shape shape in shapes)
            ActualView.Children.Remove(shape);
    }

    /// <summary>
    /// Places the desired-heading dot on the ring. The heading starts as the target's TargetId,
    /// which Impulse and Warp targets use as is; planet, star and sundive targets replace it with
    /// the bearing from the player to the target. The dot is hidden with no target, NavType None,
    /// or an Impulse or Warp TargetId outside -400 to 400.
    /// </summary>
    private void DrawDesiredDirectionDot()
    {
        if (Client.ClientData.GalaxyData.NavigationTarget == null || Client.ClientData.GalaxyData.NavigationTarget.NavType == NavType.None)
        {
            DesiredDirection.Visibility = System.Windows.Visibility.Hidden;

            return;
        }

        var targetGradian = Client.ClientData.GalaxyData.NavigationTarget.TargetId;

        switch (Client.ClientData.GalaxyData.NavigationTarget.NavType)
        {
            case NavType.Planet:
                // The planet is matched by letter code in the current star and Single expects
                // exactly one match; without a current star the planet is null and TargetId stays
                // as the heading.
                var planet = Client.ClientData.GalaxyData.CurrentStar?.Planets.Single(pl => pl.PlanetLetter.ToPlanetLetterChar() == (ushort)Client.ClientData.GalaxyData.NavigationTarget.TargetId);
                if (planet != null)
                {
                    // Planets move over time, so the position is computed from the galaxy's flight
                    // start and the server time offset around the star center.
                    var planetPoint =
                        PlanetRotation.GetPlanetPosition(Client.ClientData.GalaxyData.SelectedGalaxy.FlightStart, Client.ClientData.ServerTimeOffset, planet,
                            Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter);

                    targetGradian = SEMath.PointToGradian(planetPoint.X - Client.ClientData.GalaxyData.PlayerStatusSelf.X, planetPoint.Y - Client.ClientData.GalaxyData.PlayerStatusSelf.Y);
                }

                break;
            case NavType.Star:
                // Star targets are looked up by id in the galaxy's star table.
                var star = Client.ClientData.GalaxyData.GalaxyStars.Stars[(int)Client.ClientData.GalaxyData.NavigationTarget.TargetId];

                targetGradian = SEMath.PointToGradian(star.X - Client.ClientData.GalaxyData.PlayerStatusSelf.X, star.Y - Client.ClientData.GalaxyData.PlayerStatusSelf.Y);
                break;
            case NavType.Sundive:
                // A sundive aims at the star center, the point (StarspaceCenter, StarspaceCenter).
                targetGradian = SEMath.PointToGradian(
                    Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter - Client.ClientData.GalaxyData.PlayerStatusSelf.X,
                    Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter - Client.ClientData.GalaxyData.PlayerStatusSelf.Y);
                break;
            case NavType.Impulse:
            case NavType.Warp:
                if (Client.ClientData.GalaxyData.NavigationTarget.TargetId < -400 ||
                    Client.ClientData.GalaxyData.NavigationTarget.TargetId > 400)
                {
                    DesiredDirection.Visibility = System.Windows.Visibility.Hidden;
                    return;
                }
                break;
        }

        DesiredDirection.Visibility = System.Windows.Visibility.Visible;

        // The dot sits on a circle through the middle of the outline band: a 300-pixel outline
        // with a 6.32-pixel band gives a radius of 150 − 3.16 = 146.84. Left adds X to the center,
        // Top subtracts Y because screen Y grows downward, and half the dot size is taken off so
        // the dot is centered on that point.
        var pointOut = targetGradian.GradianToPoint((float)(FlightViewOutline.Width / 2 - OutlineWidth / 2));

        DesiredDirection.SetValue(System.Windows.Controls.Canvas.LeftProperty, FlightViewOutline.Width / 2 + (pointOut.X - DesiredDirection.Width / 2));
        DesiredDirection.SetValue(System.Windows.Controls.Canvas.TopProperty, FlightViewOutline.Height / 2 - (pointOut.Y + DesiredDirection.Height / 2));
    }

    /// <summary>
    /// Places the actual-heading dot on the same ring from the ship's current Direction, centered
    /// the same way as the desired dot.
    /// </summary>
    private void DrawActualDirectionDot()
    {
        var point = Client.ClientData.GalaxyData.PlayerStatusSelf.Direction.GradianToPoint((float)(FlightViewOutline.Width / 2 - OutlineWidth / 2));

        ActualDirection.SetValue(System.Windows.Controls.Canvas.LeftProperty, FlightViewOutline.Width / 2 + (point.X - ActualDirection.Width / 2));
        ActualDirection.SetValue(System.Windows.Controls.Canvas.TopProperty, FlightViewOutline.Height / 2 - (point.Y + ActualDirection.Height / 2));
    }

    /// <summary>
    /// Fills the target and range labels and estimates arrival time. Planet and sundive targets
    /// show a range only in starspace and star targets only in hyperspace; in the other
    /// combinations the labels keep their text and range stays 0. NavTypes without a case clear the
    /// labels, hide the estimate and reset the baseline.
    /// </summary>
    private void UpdateTargetRange()
    {
        if (Client.ClientData.GalaxyData.NavigationTarget == null)
        {
            Target.Text = Strings.Label_Target;
            Range.Text = Strings.Label_Range;
            Estimate.Visibility = System.Windows.Visibility.Hidden;
            _lastMovementDistance = 0;
            _lastMovementTime = DateTimeOffset.UtcNow;
            return;
        }

        var range = 0f;

        switch (Client.ClientData.GalaxyData.NavigationTarget.NavType)
        {
            case NavType.Planet:
                if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace && Client.ClientData.GalaxyData.CurrentStar != null)
                {
                    // TargetId holds the planet letter code, shown as a character after the star
                    // number.
                    Target.Text = $"{Strings.Label_Target} {Strings.Planet} {Client.ClientData.GalaxyData.PlayerStatusSelf.InStar}.{(char)Client.ClientData.GalaxyData.NavigationTarget.TargetId}";

                    var planet = Client.ClientData.GalaxyData.CurrentStar.Planets.Single(p => p.PlanetLetter.ToPlanetLetterChar() == (ushort)Client.ClientData.GalaxyData.NavigationTarget.TargetId);

                    var planetLocation =
                        PlanetRotation.GetPlanetPosition(Client.ClientData.GalaxyData.SelectedGalaxy.FlightStart, Client.ClientData.ServerTimeOffset, planet,
                            Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter);

                    range = SEMath.CalcDistance(Client.ClientData.GalaxyData.PlayerStatusSelf.X, Client.ClientData.GalaxyData.PlayerStatusSelf.Y,
                        planetLocation.X, planetLocation.Y);

                    Range.Text = $"{Strings.Label_Range} {range:#,0.00} {Strings.Unit_AU}";

                    if (SEMath.Equals(_lastMovementDistance, 0))
                        _lastMovementDistance = range;
                }
                break;
            case NavType.Star:
                if (Client.ClientData.GalaxyData.PlayerStatusSelf.InHyperspace)
                {
                    Target.Text = $"{Strings.Label_Target} {Strings.Star} {Client.ClientData.GalaxyData.NavigationTarget.TargetId}";

                    range = SEMath.CalcDistance(Client.ClientData.GalaxyData.PlayerStatusSelf, Client.ClientData.GalaxyData.GalaxyStars.Stars[(int)Client.ClientData.GalaxyData.NavigationTarget.TargetId]);

                    Range.Text = $"{Strings.Label_Range} {range:#,0.00} {Strings.Unit_LY}";

                    if (SEMath.Equals(_lastMovementDistance, 0))
                        _lastMovementDistance = range;
                }
                break;
            case NavType.Sundive:
                if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
                {
                    Target.Text = Strings.Label_Target + " " + Strings.Sundive;
                    range = SEMath.CalcDistance(Client.ClientData.GalaxyData.PlayerStatusSelf,
                        new SEPoint(Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter, Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter));
                    Range.Text = $"{Strings.Label_Range} {range:#,0.00} {Strings.Unit_AU}";
                    if (SEMath.Equals(_lastMovementDistance, 0))
                        _lastMovementDistance = range;
                }
                break;
            default:
                Target.Text = Strings.Label_Target;
                Range.Text = Strings.Label_Range;
                Estimate.Visibility = System.Windows.Visibility.Hidden;
                _lastMovementDistance = 0;
                _lastMovementTime = DateTimeOffset.UtcNow;
                break;
        }

        // An estimate needs a baseline, a changed range and at least one second since the
        // baseline, so quicker updates add up until a full second has passed. Speed is distance
        // covered per second and time left is range over speed: going from 10 AU to 8 AU in 4
        // seconds gives 0.5 AU per second and 16 seconds left. The new range and time become the
        // next baseline.
        if (_lastMovementDistance > 0 && !SEMath.Equals(range, _lastMovementDistance))
        {
            if (DateTimeOffset.UtcNow.Subtract(_lastMovementTime).TotalSeconds >= 1)
            {
                var distanceDelta = _lastMovementDistance - range;
                var timeLeft = new TimeSpan(0, 0, (int)(range / (distanceDelta / DateTimeOffset.UtcNow.Subtract(_lastMovementTime).TotalSeconds)));
                // Minutes are truncated and capped at 999 for display and seconds shown as two
                // digits: 150 seconds show as 2 minutes and 30 seconds.
                Estimate.Text = $"{Strings.Label_Estimate} {(int)Math.Min(timeLeft.TotalMinutes, 999):##0}{Strings.Abbreviation_Single_Minutes}{timeLeft.Seconds:00}{Strings.Abbreviation_Single_Seconds}";
                Estimate.Visibility = System.Windows.Visibility.Visible;
                _lastMovementDistance = range;
                _lastMovementTime = DateTimeOffset.UtcNow;
            }
        }
    }

    /// <summary>
    /// Builds or refreshes the hyperspace scene. Coming from another scene it clears the canvas and
    /// history, drops the current star, sets LastPlanetLetter to -1, sizes the canvas to the whole
    /// galaxy at the current Scale and recenters. It then updates range circles and stars and moves
    /// the canvas so the player plus pan offset sits in the clip center.
    /// </summary>
    private Task DrawHyperSpace(bool drawWithoutDelay)
    {
        if (_lastDrawType != LastDrawType.HyperSpace)
        {
            ActualView.Children.Clear();
            _lastDrawHistory.Clear();
            Client.ClientData.GalaxyData.CurrentStar = null;
            Client.ClientData.GalaxyData.LastPlanetLetter = -1;
            ActualView.Width = ActualView.Height = Client.ClientData.GalaxyData.SelectedGalaxy.GalaxyWidthHeight * Scale;
            CenterOffsetX = CenterOffsetY = 0;
            drawWithoutDelay = true;
        }
        // A running storyboard keeps control of Canvas.Left and Canvas.Top and would override the
        // values set directly below, so it is removed before a jump.
        if (drawWithoutDelay)
        {
            var actualViewStoryboard = ActualView.Resources["ActualViewStoryboard"] as Storyboard;
            if (actualViewStoryboard != null)
            {
                actualViewStoryboard.Remove();
                actualViewStoryboard.BeginAnimation(TranslateTransform.XProperty, null);
                actualViewStoryboard.BeginAnimation(TranslateTransform.YProperty, null);
            }
        }

        _lastDrawType = LastDrawType.HyperSpace;

        var location =
            new SEPoint(Client.ClientData.GalaxyData.PlayerStatusSelf.X, Client.ClientData.GalaxyData.PlayerStatusSelf.Y);

        // A position enters the history only when it differs from the last entry, and the history
        // is trimmed back to three entries.
        if (_lastDrawHistory.IsEmpty || _lastDrawHistory.Last().Value != location)
        {
            _lastDrawHistory.TryAdd(DateTimeOffset.UtcNow, location);
            if (_lastDrawHistory.Count > 3)
                _lastDrawHistory.TryRemove(_lastDrawHistory.First().Key, out _);
        }

        DrawRangeCircles();
        DrawHyperspaceStars();

        // Shifts the canvas so the player's point lands at the clip center: with Scale 3.75, a
        // 1000-unit galaxy, the player at (100, 200), no pan and a 300-pixel clip, left is −375 +
        // 150 = −225 and top is −3000 + 150 = −2850.
        var left = -(Scale * (DrawingOffsetX + location.X + CenterOffsetX)) + ActualViewClip.Width / 2;
        var top = -(Scale * (YInversion - (DrawingOffsetY + location.Y + CenterOffsetY))) + ActualViewClip.Height / 2;

        if (!SEMath.IsInvalidNumber(left) && !SEMath.IsInvalidNumber(top))
            if (!WPFClientSettings.Preferences.DisableAnimation && !drawWithoutDelay)
            {
                if (ActualView.Resources["ActualViewStoryboard"] is not Storyboard storyboard)
                {
                    storyboard = new Storyboard();
                    var translateAnimationX = new DoubleAnimation { Name = "ActualViewStoryboardAnimationX" };
                    var translateAnimationY = new DoubleAnimation { Name = "ActualViewStoryboardAnimationY" };

                    storyboard.SetValue(Timeline.DesiredFrameRateProperty, WPFClientSettings.Preferences.DesiredAnimationFPS);

                    Storyboard.SetTarget(translateAnimationX, ActualView);
                    Storyboard.SetTarget(translateAnimationY, ActualView);
                    Storyboard.SetTargetProperty(translateAnimationX, new PropertyPath("(Canvas.Left)"));
                    Storyboard.SetTargetProperty(translateAnimationY, new PropertyPath("(Canvas.Top)"));


                    storyboard.Children.Add(translateAnimationX);
                    storyboard.Children.Add(translateAnimationY);

                    translateAnimationY.Duration = storyboard.Duration = translateAnimationX.Duration = TimeSpan.FromMilliseconds(Client.ClientData.GalaxyData.SelectedGalaxy.FlightUpdateRate);

                    ActualView.Resources.Add("ActualViewStoryboard", storyboard);
                }

                // Only the To values change per call; no From is set, so each move starts from
                // wherever the previous animation left the canvas.
                storyboard.Children.OfType<DoubleAnimation>().Single(da => da.Name == "ActualViewStoryboardAnimationX").To = left;
                storyboard.Children.OfType<DoubleAnimation>().Single(da => da.Name == "ActualViewStoryboardAnimationY").To = top;
                storyboard.Begin();
            }
            else
            {
                // With animation off or a jump requested, the stored storyboard is stopped so it
                // no longer holds the animated values, and the whole ActualView resource
                // dictionary is cleared before the position is set directly.
                if (ActualView.Resources.Contains("ActualViewStoryboard"))
                {
                    if (ActualView.Resources["ActualViewStoryboard"] is Storyboard storyboard)
                    {
                        storyboard.Children.OfType<DoubleAnimation>().Single(da => da.Name == "ActualViewStoryboardAnimationX").To = 0;
                        storyboard.Children.OfType<DoubleAnimation>().Single(da => da.Name == "ActualViewStoryboardAnimationY").To = 0;
                        storyboard.Stop();
                    }

                    ActualView.Resources.Clear();
                }

                System.Windows.Controls.Canvas.SetLeft(ActualView, left);
                System.Windows.Controls.Canvas.SetTop(ActualView, top);
            }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Builds or refreshes the star-system scene. Coming from another scene it clears the canvas,
    /// sizes it to twice the sling distance at the current Scale and recenters. With no current
    /// star it stops after marking the scene, so the canvas stays empty, and a change of star
    /// forces a jump instead of an animation.
    /// </summary>
    private Task DrawStarSystem(bool drawWithoutDelay)
    {
        if (_lastDrawType != LastDrawType.StarSpace)
        {
            ActualView.Children.Clear();
            _lastDrawHistory.Clear();
            ActualView.Width = ActualView.Height = Scale * 2 * Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceSlingDistance;
            CenterOffsetX = CenterOffsetY = 0;
            drawWithoutDelay = true;
        }
        if (drawWithoutDelay)
        {
            var actualViewStoryboard = ActualView.Resources["ActualViewStoryboard"] as Storyboard;
            if (actualViewStoryboard != null)
            {
                actualViewStoryboard.Remove();
                actualViewStoryboard.BeginAnimation(TranslateTransform.XProperty, null);
                actualViewStoryboard.BeginAnimation(TranslateTransform.YProperty, null);
            }
        }

        _lastDrawType = LastDrawType.StarSpace;

        if (Client.ClientData.GalaxyData.CurrentStar == null)
            return Task.CompletedTask;

        // The StarspaceStar on the canvas tells which star is currently shown; a missing or
        // different one means the view jumps.
        var oldStar = ActualView.Children.OfType<StarspaceStar>().FirstOrDefault();

        if (oldStar == null || oldStar.Info.Star.Id != Client.ClientData.GalaxyData.CurrentStar.Star.Id)
            drawWithoutDelay = true;

        DrawStarspaceStarAndPlanets();

        var location = new SEPoint(Client.ClientData.GalaxyData.PlayerStatusSelf.X, Client.ClientData.GalaxyData.PlayerStatusSelf.Y);
        // In orbit the view centers on the planet's computed position rather than the ship's own X
        // and Y, and the history is not updated.
        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit)
        {
            var planet = Client.ClientData.GalaxyData.CurrentStar.Planets.Single(p => p.PlanetLetter.ToPlanetLetterChar() == (ushort)Client.ClientData.GalaxyData.PlayerStatusSelf.OnPlanet);

            var planetLocation =
                PlanetRotation.GetPlanetPosition(Client.ClientData.GalaxyData.SelectedGalaxy.FlightStart, Client.ClientData.ServerTimeOffset, planet,
                    Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter);

            location = new SEPoint(planetLocation.X, planetLocation.Y);
        }
        else if (_lastDrawHistory.IsEmpty || _lastDrawHistory.Last().Value != location)
        {
            _lastDrawHistory.TryAdd(DateTimeOffset.UtcNow, location);
            if (_lastDrawHistory.Count > 3)
                _lastDrawHistory.TryRemove(_lastDrawHistory.First().Key, out _);
        }

        // Same centering as in hyperspace with the sling-based offsets: Scale 7.5, sling distance
        // 60, center 100 and the player at (110, 100) give a shift of -40, left = −7.5 × 70 + 150
        // = −375 and top = −7.5 × (120 − 60) + 150 = −300.
        var left = -(Scale * (DrawingOffsetX + location.X + CenterOffsetX)) + ActualViewClip.Width / 2;
        var top = -(Scale * (YInversion - (DrawingOffsetY + location.Y + CenterOffsetY))) + ActualViewClip.Height / 2;

        if (!SEMath.IsInvalidNumber(left) && !SEMath.IsInvalidNumber(top))
            if (!WPFClientSettings.Preferences.DisableAnimation && !drawWithoutDelay)
            {
                if (ActualView.Resources["ActualViewStoryboard"] is not Storyboard storyboard)
                {
                    storyboard = new Storyboard();
                    var translateAnimationX = new DoubleAnimation { Name = "ActualViewStoryboardAnimationX" };
                    var translateAnimationY = new DoubleAnimation { Name = "ActualViewStoryboardAnimationY" };

                    storyboard.SetValue(Timeline.DesiredFrameRateProperty, WPFClientSettings.Preferences.DesiredAnimationFPS);

                    Storyboard.SetTarget(translateAnimationX, ActualView);
                    Storyboard.SetTarget(translateAnimationY, ActualView);
                    Storyboard.SetTargetProperty(translateAnimationX, new PropertyPath("(Canvas.Left)"));
                    Storyboard.SetTargetProperty(translateAnimationY, new PropertyPath("(Canvas.Top)"));


                    storyboard.Children.Add(translateAnimationX);
                    storyboard.Children.Add(translateAnimationY);

                    translateAnimationX.Duration = translateAnimationY.Duration =
                        storyboard.Duration = TimeSpan.FromMilliseconds(Client.ClientData.GalaxyData.SelectedGalaxy.FlightUpdateRate);

                    ActualView.Resources.Add("ActualViewStoryboard", storyboard);
                }

                storyboard.Children.OfType<DoubleAnimation>().Single(da => da.Name == "ActualViewStoryboardAnimationX").To = left;
                storyboard.Children.OfType<DoubleAnimation>().Single(da => da.Name == "ActualViewStoryboardAnimationY").To = top;
                storyboard.Begin();
            }
            else
            {
                if (ActualView.Resources.Contains("ActualViewStoryboard"))
                {
                    if (ActualView.Resources["ActualViewStoryboard"] is Storyboard storyboard)
                    {
                        storyboard.Children.OfType<DoubleAnimation>().Single(da => da.Name == "ActualViewStoryboardAnimationX").To = 0;
                        storyboard.Children.OfType<DoubleAnimation>().Single(da => da.Name == "ActualViewStoryboardAnimationY").To = 0;
                        storyboard.Stop();
                    }

                    ActualView.Resources.Clear();
                }

                System.Windows.Controls.Canvas.SetLeft(ActualView, left);
                System.Windows.Controls.Canvas.SetTop(ActualView, top);
            }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Keeps three circles centered on the player in hyperspace: "RangeCircleSystem" from
    /// MaxSystemShipDetectionRange, "RangeCircleTorpedo" from MaxTorpedoRange and
    /// "RangeCircleShields" from VisDist1. Each is created once per canvas with a diameter of range
    /// × 2 × Scale; later calls only move it, so a new size appears after a rebuild clears the
    /// canvas.
    /// </summary>
    private Task DrawRangeCircles()
    {
        for (int i = 0; i < 3; i++)
        {
            string name = string.Empty;

            switch (i)
            {
                case 0:
                    name = "System";
                    break;
                case 1:
                    name = "Torpedo";
                    break;
                case 2:
                    name = "Shields";
                    break;
            }

            // Circles are found by name among ActualView's ellipses; zooming forces a rebuild that
            // clears them, so they come back at the new Scale.
            var rangeCircle = ActualView.Children.OfType<Ellipse>().FirstOrDefault(u => u.Name == "RangeCircle" + name);

            if (rangeCircle == null)
            {
                if (Client.ClientData.GalaxyData.CurrentShip != null)
                {
                    var range = 0;
                    RadialGradientBrush rangeColor = null;

                    switch (i)
                    {
                        case 0:
                            range = Client.ClientData.GalaxyData.CurrentShip.MaxSystemShipDetectionRange;
                            // Each brush runs from transparent black at the center to the range
                            // color at the edge.
                            rangeColor = new RadialGradientBrush(SEColors.TransparentBlack.ToMediaColor(), SEColors.SystemRangeColor.ToMediaColor());
                            break;
                        case 1:
                            range = Client.ClientData.GalaxyData.CurrentShip.MaxTorpedoRange;
                            rangeColor = new RadialGradientBrush(SEColors.TransparentBlack.ToMediaColor(), SEColors.TorpedoRangeColor.ToMediaColor());
                            break;
                        case 2:
                            range = Client.ClientData.GalaxyData.CurrentShip.VisDist1;
                            rangeColor = new RadialGradientBrush(SEColors.TransparentBlack.ToMediaColor(), SEColors.ShieldRangeColor.ToMediaColor());
                            break;
                    }

                    rangeCircle = new Ellipse
                    {
                        Name = "RangeCircle" + name,
                        Fill = rangeColor,
                        Width = rangeCircle?.Height ?? range * 2 * Scale,
                        Height = rangeCircle?.Width ?? range * 2 * Scale
                    };

                    // Uses ActualView.Height − Y × Scale; the hyperspace canvas is
                    // GalaxyWidthHeight × Scale high with no drawing offset, so this is the same
                    // point as the Scale × (YInversion − y) mapping used for ships.
                    System.Windows.Controls.Canvas.SetLeft(rangeCircle, Client.ClientData.GalaxyData.PlayerStatusSelf.X * Scale);
                    System.Windows.Controls.Canvas.SetTop(rangeCircle, ActualView.Height - (Client.ClientData.GalaxyData.PlayerStatusSelf.Y * Scale));

                    // Shifting by half the size centers the circle on the player's point instead
                    // of hanging it from its top-left corner.
                    rangeCircle.RenderTransform = new TranslateTransform(-rangeCircle.Width / 2, -rangeCircle.Height / 2);
                    ActualView.Children.Add(rangeCircle);
                }
            }
            else if (!WPFClientSettings.Preferences.DisableAnimation)
            {
                // Each circle keeps its own "RangeCircleStoryboard", built on its first move and
                // animating Canvas.Left and Canvas.Top over one FlightUpdateRate interval, the
                // same duration as the canvas move.
                if (rangeCircle.Resources["RangeCircleStoryboard"] is not Storyboard storyboard)
                {
                    storyboard = new Storyboard();
                    var translateAnimationX = new DoubleAnimation { Name = "RangeCircleStoryboardAnimationX" };
                    var translateAnimationY = new DoubleAnimation { Name = "RangeCircleStoryboardAnimationY" };

                    storyboard.SetValue(Timeline.DesiredFrameRateProperty, WPFClientSettings.Preferences.DesiredAnimationFPS);

                    Storyboard.SetTarget(translateAnimationX, rangeCircle);
                    Storyboard.SetTarget(translateAnimationY, rangeCircle);
                    Storyboard.SetTargetProperty(translateAnimationX, new PropertyPath("(Canvas.Left)"));
                    Storyboard.SetTargetProperty(translateAnimationY, new PropertyPath("(Canvas.Top)"));


                    storyboard.Children.Add(translateAnimationX);
                    storyboard.Children.Add(translateAnimationY);

                    translateAnimationX.Duration = storyboard.Duration = translateAnimationY.Duration = TimeSpan.FromMilliseconds(Client.ClientData.GalaxyData.SelectedGalaxy.FlightUpdateRate);

                    rangeCircle.Resources.Add("RangeCircleStoryboard", storyboard);
                }

                storyboard.Children.OfType<DoubleAnimation>().Single(da => da.Name == "RangeCircleStoryboardAnimationX").To =
                    Client.ClientData.GalaxyData.PlayerStatusSelf.X * Scale;
                storyboard.Children.OfType<DoubleAnimation>().Single(da => da.Name == "RangeCircleStoryboardAnimationY").To =
                    ActualView.Height - Client.ClientData.GalaxyData.PlayerStatusSelf.Y * Scale;
                storyboard.Begin();
            }
            else
            {
                // With animation off the circle's storyboard is stopped and its resources cleared
                // before the circle is placed directly.
                if (rangeCircle.Resources.Contains("RangeCircleStoryboard"))
                {
                    if (rangeCircle.Resources["RangeCircleStoryboard"] is Storyboard storyboard)
                    {
                        storyboard.Children.OfType<DoubleAnimation>().Single(da => da.Name == "RangeCircleStoryboardAnimationX").To = 0;
                        storyboard.Children.OfType<DoubleAnimation>().Single(da => da.Name == "RangeCircleStoryboardAnimationY").To = 0;
                        storyboard.Stop();
                    }

                    rangeCircle.Resources.Clear();
                }

                System.Windows.Controls.Canvas.SetLeft(rangeCircle, Client.ClientData.GalaxyData.PlayerStatusSelf.X * Scale);
                System.Windows.Controls.Canvas.SetTop(rangeCircle, ActualView.Height - (Client.ClientData.GalaxyData.PlayerStatusSelf.Y * Scale));
            }
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Fills the scale, coordinate and location labels. In starspace the scale is in AU,
    /// coordinates are blank while orbiting, and with a current star the distance label shows the
    /// orbited planet's orbit radius or the straight distance to the star center. In hyperspace the
    /// star labels are hidden and the scale is in LY.
    /// </summary>
    private Task UpdateNavigationLabels()
    {
        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
        {
            ScaleLabel.Text = $"{Strings.Label_Scale} {ViewSizeStarspace} {Strings.Unit_AU}";

            // OnPlanet holds a character code, cast to char for display.
            OnPlanet.Text = Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit
                            ? $"{Strings.Label_Orbiting} {(char)Client.ClientData.GalaxyData.PlayerStatusSelf.OnPlanet}"
                            : string.Empty;

            X.Text = !Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit ? $"X: {Client.ClientData.GalaxyData.PlayerStatusSelf.X:#,0.00}" : string.Empty;
            Y.Text = !Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit ? $"Y: {Client.ClientData.GalaxyData.PlayerStatusSelf.Y:#,0.00}" : string.Empty;

            InStar.Visibility = System.Windows.Visibility.Visible;

            if (Client.ClientData.GalaxyData.CurrentStar != null)
            {
                InStar.Text = $"{Strings.Label_InStar} {Client.ClientData.GalaxyData.CurrentStar.Star.Id}";
                Star.Visibility = System.Windows.Visibility.Visible;

                if (Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit)
                {
                    OnPlanet.Text = $"{Strings.Label_Orbiting} {(char)Client.ClientData.GalaxyData.PlayerStatusSelf.OnPlanet}";
                    OnPlanet.Visibility = System.Windows.Visibility.Visible;

                    var planet = Client.ClientData.GalaxyData.CurrentStar.Planets.Single(p => p.PlanetLetter.ToPlanetLetterChar() == (ushort)Client.ClientData.GalaxyData.PlayerStatusSelf.OnPlanet);

                    Star.Text = $"{Strings.Label_StarDistance} {planet.Orbit:#,0.00} {Strings.Unit_AU}";
                }
                else
                {
                    OnPlanet.Visibility = System.Windows.Visibility.Hidden;
                    Star.Text = $"{Strings.Label_StarDistance} {SEMath.CalcDistance(Client.ClientData.GalaxyData.PlayerStatusSelf, new SEPoint(Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter, Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter)):#,0.00} {Strings.Unit_AU}";
                }
            }
        }
        else
        {
            InStar.Visibility = System.Windows.Visibility.Hidden;
            InStar.Text = string.Empty;
            OnPlanet.Visibility = System.Windows.Visibility.Hidden;
            Star.Visibility = System.Windows.Visibility.Hidden;

            ScaleLabel.Text = $"{Strings.Label_Scale} {ViewSizeHyperspace} {Strings.Unit_LY}";
            X.Text = $"X: {Client.ClientData.GalaxyData.PlayerStatusSelf.X:#,0.00}";
            Y.Text = $"Y: {Client.ClientData.GalaxyData.PlayerStatusSelf.Y:#,0.00}";
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Syncs HyperspaceStar elements with the stars inside the viewport circle around the view
    /// center, the player position plus pan offset. Stars that left the circle are removed, the
    /// remaining ones refreshed, and new ones created, wired to StarClick and placed on the canvas.
    /// </summary>
    private Task DrawHyperspaceStars()
    {
        // Half the view size is the viewport radius: a 160 LY view gives 80 LY, and with the
        // widening below 92 LY.
        var radius = ScaleBase / 2;

        // This is not great, but there is a problem here because it is filling up the entire display with stars when it shouldn't
        if (ViewSizeHyperspace < 320)
            radius *= 1.15f;

        // Measures from the view center, so panning brings stars near the panned point into view.
        bool FindNearbyStars(Star s)
        {
            return SEMath.CalcDistance((float)(Client.ClientData.GalaxyData.PlayerStatusSelf.X + CenterOffsetX), (float)(Client.ClientData.GalaxyData.PlayerStatusSelf.Y + CenterOffsetY), s.X, s.Y) < (radius);
        }

        var nearbyStars = Client.ClientData.GalaxyData.GalaxyStars.Stars.Values
            .Where(FindNearbyStars)
            .ToDictionary(s => s.Id, s => s);

        // The stale stars are copied to a list before removal so Children is not changed while it
        // is being enumerated.
        foreach (HyperspaceStar hs in ActualView.Children.OfType<HyperspaceStar>().Where(hs => nearbyStars.All(nbs => nbs.Key != hs.Info.Id)).ToList())
        {
            ActualView.Children.Remove(hs);
        }

        _ = UpdateVisibleStars();

        // New stars are the nearby ones not already drawn, compared by default equality with the
        // Info of the drawn stars; the constructor flag is true at view sizes of 320 and above.
        // Placement uses the same Y flip as the range circles.
        foreach (var newStar in nearbyStars.Values.Except(ActualView.Children.OfType<HyperspaceStar>().Select(hs => hs.Info)).Select(sl => new HyperspaceStar(sl, ViewSizeHyperspace >= 320)))
        {
            newStar.MouseLeftButtonDown += StarClick;
            newStar.Update();
            System.Windows.Controls.Canvas.SetLeft(newStar, newStar.Info.X * Scale);
            System.Windows.Controls.Canvas.SetTop(newStar, ActualView.Height - (newStar.Info.Y * Scale));

            ActualView.Children.Add(newStar);
        }

        return Task.CompletedTask;
    }

    private Task UpdateVisibleStars()
    {
        // Calls Update on every HyperspaceStar on the canvas and returns a completed task straight
        // away.
        Task.WhenAll(ActualView.Children.OfType<HyperspaceStar>().Select(star => star.Update()));

        return Task.CompletedTask;
    }

    /// <summary>
    /// Builds or refreshes the star-system content, and does nothing without a current star. A
    /// different star clears the canvas, resizes it and clears the history before the new
    /// StarspaceStar is added, while the same star is only updated. Orbit circles are added once
    /// per planet, and planets are placed again on every call because they move.
    /// </summary>
    private Task DrawStarspaceStarAndPlanets()
    {
        if (Client.ClientData.GalaxyData.CurrentStar == null)
            return Task.CompletedTask;

        var oldStar = ActualView.Children.OfType<StarspaceStar>().FirstOrDefault();

        if (oldStar == null || oldStar.Info.Star.Id != Client.ClientData.GalaxyData.CurrentStar.Star.Id)
        {
            // A null oldStar means nothing has been drawn on this canvas yet, so only a change of
            // star needs the clear here.
            if (oldStar != null && oldStar.Info.Star.Id != Client.ClientData.GalaxyData.CurrentStar.Star.Id)
            {
                ActualView.Children.Clear();
                ActualView.Width = ActualView.Height = Scale * 2 * Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceSlingDistance;
                _lastDrawHistory.Clear();
            }

            var starSpaceStar = new StarspaceStar(Client.ClientData.GalaxyData.CurrentStar);

            // The star and every orbit circle share this anchor, so the orbits are concentric with
            // the star element.
            System.Windows.Controls.Canvas.SetLeft(starSpaceStar, Scale * DrawingOffsetX);
            System.Windows.Controls.Canvas.SetTop(starSpaceStar, Scale * (YInversion - DrawingOffsetY));

            starSpaceStar.MouseLeftButtonDown += StarClick;

            ActualView.Children.Add(starSpaceStar);
        }
        else
        {
            oldStar.Update();
        }

        foreach (var planet in Client.ClientData.GalaxyData.CurrentStar.Planets)
        {
            // Orbit circles are named "circle" and tagged with their PlanetStat, so matching
            // PlanetId finds this planet's circle. The diameter is orbit × 2 × Scale: a 5 AU orbit
            // at 7.5 pixels per AU is 75 pixels across.
            var oldOrbitCircle = ActualView.Children.OfType<Ellipse>().FirstOrDefault(u => u.Name == "circle" && u.Tag is PlanetStat cp && cp.PlanetId == planet.PlanetId);

            if (oldOrbitCircle == null)
            {
                oldOrbitCircle = new Ellipse
                {
                    Stroke = SEColors.PlanetOrbitCircle.ToBrushColor(),
                    StrokeThickness = 1,
                    Tag = planet,
                    Name = "circle",
                    Width = planet.Orbit * 2 * Scale,
                    Height = planet.Orbit * 2 * Scale
                };

                System.Windows.Controls.Canvas.SetLeft(oldOrbitCircle, Scale * DrawingOffsetX);
                System.Windows.Controls.Canvas.SetTop(oldOrbitCircle, Scale * (YInversion - DrawingOffsetY));
                oldOrbitCircle.RenderTransform = new TranslateTransform(-oldOrbitCircle.Width / 2, -oldOrbitCircle.Height / 2);

                ActualView.Children.Add(oldOrbitCircle);
            }
        }

        // Draw planets on top of orbits
        foreach (var planet in Client.ClientData.GalaxyData.CurrentStar.Planets)
        {
            // Each planet's position is recomputed from flight start and server time and mapped
            // like ships, so DrawShips can put orbiting ships on the planet's canvas position.
            var oldPlanet = ActualView.Children.OfType<Planet>().FirstOrDefault(u => u.Info.PlanetId == planet.PlanetId);
            var location =
                PlanetRotation.GetPlanetPosition(Client.ClientData.GalaxyData.SelectedGalaxy.FlightStart, Client.ClientData.ServerTimeOffset, planet,
                    Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter);

            if (oldPlanet == null)
            {
                oldPlanet = new Planet(planet);

                oldPlanet.MouseLeftButtonDown += PlanetClick;

                ActualView.Children.Add(oldPlanet);
            }
            else
            {
                oldPlanet.Update();
            }

            System.Windows.Controls.Canvas.SetLeft(oldPlanet, Scale * (DrawingOffsetX + location.X));
            System.Windows.Controls.Canvas.SetTop(oldPlanet, Scale * (YInversion - (DrawingOffsetY + location.Y)));
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Syncs Ship elements with the player states: ships whose player is gone or that are in
    /// another star are removed, the remaining ones are moved, ships for other players in the
    /// player's star are added, and the player's own ship is created or moved last with a higher Z
    /// index. Drawn ships are matched to players by Id and ShipConfigurationId.
    /// </summary>
    private Task DrawShips()
    {
        // A ship is removed when it has no PlayerStatusOthers entry under its UniqueId and is not
        // the player's own (same Id and ShipConfigurationId), or when its InStar differs from the
        // player's; the list is built before anything is removed.
        foreach (Ship viewShip in ActualView.Children.OfType<Ship>().Where(s => (Client.ClientData.GalaxyData.PlayerStatusOthers.All(pso => pso.Key != s.Info.UniqueId) && (s.Info.Id != Client.ClientData.GalaxyData.PlayerStatusSelf.Id || s.Info.ShipConfigurationId != Client.ClientData.GalaxyData.PlayerStatusSelf.ShipConfigurationId)) || s.Info.InStar != Client.ClientData.GalaxyData.PlayerStatusSelf.InStar).ToList())
        {
            ActualView.Children.Remove(viewShip);
        }

        foreach (var viewShip in ActualView.Children.OfType<Ship>())
        {
            // Ships keyed in PlayerStatusOthers are moved here; the player's own ship is found and
            // moved separately at the end.
            if (Client.ClientData.GalaxyData.PlayerStatusOthers.ContainsKey(viewShip.Info.UniqueId))
            {
                var player = Client.ClientData.GalaxyData.PlayerStatusOthers[viewShip.Info.UniqueId];
                // A player reported both in hyperspace and in orbit is skipped this pass, and an
                // error report is sent without waiting for it.
                if (player.InHyperspace && player.InOrbit)
                {
                    _ = Client.ClientData.FlightServiceClient.SendErrorReport($"Error drawing ship {player.Id} in star {player.InStar} on planet {player.OnPlanet}", "Error in DrawShips()");
                    continue;
                }

                viewShip.Update(player);
                viewShip.SetValue(System.Windows.Controls.Panel.ZIndexProperty, 1);

                var x = Scale * (DrawingOffsetX + viewShip.Info.X);
                var y = Scale * (YInversion - (DrawingOffsetY + viewShip.Info.Y));

                // Orbiting ships sit on their planet's current canvas position; without a matching
                // Planet element, for example in hyperspace where none are drawn, the world
                // position is kept.
                if (player.InOrbit)
                {
                    var planet = ActualView.Children.OfType<Planet>().SingleOrDefault(pla => pla.Info.PlanetLetter.ToPlanetLetterChar() == (ushort)player.OnPlanet);

                    if (planet != null)
                    {
                        x = (double)planet.GetValue(System.Windows.Controls.Canvas.LeftProperty);
                        y = (double)planet.GetValue(System.Windows.Controls.Canvas.TopProperty);
                    }
                }

                // The ship's own storyboard glides it to the target; with animation off it is
                // stopped first so the values set directly take effect.
                if (!WPFClientSettings.Preferences.DisableAnimation)
                {
                    viewShip.AnimationX.To = x;
                    viewShip.AnimationY.To = y;
                    viewShip.Storyboard.Begin();
                }
                else
                {
                    viewShip.Storyboard.Stop();
                    System.Windows.Controls.Canvas.SetLeft(viewShip, x);
                    System.Windows.Controls.Canvas.SetTop(viewShip, y);
                }

                // The selection circle shows only while a ship is the selected item and the
                // selected ship matches this one through IsMatch.
                if (Client.ClientData.GalaxyData.SelectedItem == SelectedItem.Ship && (Client.ClientData.GalaxyData.SelectedShip?.IsMatch(viewShip.Info, Client.ClientData.GalaxyData.GalaxyShips) ?? false))
                {
                    viewShip.ShipIcon.SelectedCircle.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    viewShip.ShipIcon.SelectedCircle.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }

        // New ships are other players in the player's star that have no drawn ship with the same
        // Id and ShipConfigurationId.
        foreach (Ship extraShip in Client.ClientData.GalaxyData.PlayerStatusOthers.Values
                     .Where(pso => pso.InStar == Client.ClientData.GalaxyData.PlayerStatusSelf.InStar && !ActualView.Children.OfType<Ship>().Any(s => s.Info.Id == pso.Id && s.Info.ShipConfigurationId == pso.ShipConfigurationId))
                     .Select(p => new Ship(p))
                     .Where(ship => ship.Info.Id != Client.ClientData.GalaxyData.PlayerStatusSelf.Id || ship.Info.InStar == Client.ClientData.GalaxyData.PlayerStatusSelf.InStar)
                     .ToList())
        {
            extraShip.SetValue(System.Windows.Controls.Panel.ZIndexProperty, 1);

            // Placement here happens only at creation; later calls move these ships in the loop
            // above.
            if (extraShip.Info.InOrbit && Client.ClientData.GalaxyData.CurrentStar != null)
            {
                var planet = ActualView.Children.OfType<Planet>().SingleOrDefault(pla => pla.Info.PlanetLetter.ToPlanetLetterChar() == (ushort)extraShip.Info.OnPlanet);

                if (planet != null)
                {
                    System.Windows.Controls.Canvas.SetLeft(extraShip, (double)planet.GetValue(System.Windows.Controls.Canvas.LeftProperty));
                    System.Windows.Controls.Canvas.SetTop(extraShip, (double)planet.GetValue(System.Windows.Controls.Canvas.TopProperty));
                }
            }
            else
            {
                System.Windows.Controls.Canvas.SetLeft(extraShip, Scale * (DrawingOffsetX + extraShip.Info.X));
                System.Windows.Controls.Canvas.SetTop(extraShip, Scale * (YInversion - (DrawingOffsetY + extraShip.Info.Y)));
            }
            
            ActualView.Children.Add(extraShip);
        }

        // The player's ship is matched by Id and ShipConfigurationId; Z index 2 keeps it above
        // other ships and below combat shapes.
        var playerShip = ActualView.Children.OfType<Ship>().FirstOrDefault(u => u.Info.Id == Client.ClientData.GalaxyData.PlayerStatusSelf.Id && Client.ClientData.GalaxyData.PlayerStatusSelf.ShipConfigurationId == u.Info.ShipConfigurationId);

        if (playerShip == null)
        {
            playerShip = new Ship(Client.ClientData.GalaxyData.PlayerStatusSelf);
            playerShip.SetValue(System.Windows.Controls.Panel.ZIndexProperty, 2);

            if (Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit && Client.ClientData.GalaxyData.CurrentStar != null)
            {
                var planet = ActualView.Children.OfType<Planet>().SingleOrDefault(pla => pla.Info.PlanetLetter.ToPlanetLetterChar() == (ushort)Client.ClientData.GalaxyData.PlayerStatusSelf.OnPlanet);

                if (planet != null)
                {
                    System.Windows.Controls.Canvas.SetLeft(playerShip, (double)planet.GetValue(System.Windows.Controls.Canvas.LeftProperty));
                    System.Windows.Controls.Canvas.SetTop(playerShip, (double)planet.GetValue(System.Windows.Controls.Canvas.TopProperty));
                }
            }
            else
            {
                var x = Scale * (DrawingOffsetX + playerShip.Info.X);
                var y = Scale * (YInversion - (DrawingOffsetY + playerShip.Info.Y));

                System.Windows.Controls.Canvas.SetLeft(playerShip, x);
                System.Windows.Controls.Canvas.SetTop(playerShip, y);
            }

            ActualView.Children.Add(playerShip);
        }
        else
        {
            playerShip.SetValue(System.Windows.Controls.Panel.ZIndexProperty, 2);
            playerShip.Update(Client.ClientData.GalaxyData.PlayerStatusSelf);

            var x = Scale * (DrawingOffsetX + playerShip.Info.X);
            var y = Scale * (YInversion - (DrawingOffsetY + playerShip.Info.Y));

            if (Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit && Client.ClientData.GalaxyData.CurrentStar != null)
            {
                var planet = ActualView.Children.OfType<Planet>().SingleOrDefault(pla => pla.Info.PlanetLetter.ToPlanetLetterChar() == (ushort)Client.ClientData.GalaxyData.PlayerStatusSelf.OnPlanet);

                if (planet != null)
                {
                    x = (double)planet.GetValue(System.Windows.Controls.Canvas.LeftProperty);
                    y = (double)planet.GetValue(System.Windows.Controls.Canvas.TopProperty);
                }
            }

            // A move is skipped when SEMath flags either coordinate, leaving the ship at its last
            // position.
            if (!SEMath.IsInvalidNumber(x) && !SEMath.IsInvalidNumber(y))
            {
                if (!WPFClientSettings.Preferences.DisableAnimation)
                {
                    playerShip.AnimationX.To = x;
                    playerShip.AnimationY.To = y;
                    playerShip.Storyboard.Begin();
                }
                else
                {
                    playerShip.Storyboard.Stop();
                    System.Windows.Controls.Canvas.SetLeft(playerShip, x);
                    System.Windows.Controls.Canvas.SetTop(playerShip, y);
                }
            }
        }

        return Task.CompletedTask;
    }
    /// <summary>
    /// Builds the command for a double-click at a point relative to ActualViewClip. A canvas whose
    /// name contains "Outline" yields a heading only; any other adds a velocity: MaxImpulse × 100
    /// in starspace, MaxSafeWarp otherwise, replaced by the navigation target's velocity when the
    /// target is Warp or Star and that velocity is above 0. On a 300-pixel clip a click at (200,
    /// 100) gives the heading arguments (50, 50).
    /// </summary>
    private string DetermineLaunchCommand(string location, System.Windows.Point point)
    {
        string ret;

        if (location.Contains("Outline"))
        {
            // The heading is measured from the center of ActualViewClip, matching the point the
            // caller took relative to it.
            ret = FormattableString.Invariant($"{(Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace ? "IMP" : "WAR")} @{SEMath.PointToGradian(point.X - ActualViewClip.Width / 2, (ActualViewClip.Height / 2) - point.Y)}");
        }
        else
        {
            var launchCommand = Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace ? "IMP" : "WAR";
            var launchVelocity = Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace
                                    ? Client.ClientData.GalaxyData.CurrentShip.MaxImpulse * 100
                                    : Client.ClientData.GalaxyData.PlayerStatusSelf.MaxSafeWarp;

            if (Client.ClientData.GalaxyData.NavigationTarget != null)
            {
                if((Client.ClientData.GalaxyData.NavigationTarget.NavType == NavType.Warp ||
                   Client.ClientData.GalaxyData.NavigationTarget.NavType == NavType.Star))
                {
                    if (Client.ClientData.GalaxyData.NavigationTarget.Velocity > 0)
                    {
                        launchVelocity = Client.ClientData.GalaxyData.NavigationTarget.Velocity;
                    }   
                }
            }
            ret = FormattableString.Invariant($"{launchCommand} @{SEMath.PointToGradian(point.X - ActualViewClip.Width / 2, (ActualViewClip.Height / 2) - point.Y)},{launchVelocity}");
        }

        return ret;
    }
    #endregion

    /// <summary>
    /// Scene currently drawn on ActualView; None makes the next draw rebuild the canvas and skip
    /// animation.
    /// </summary>
    private enum LastDrawType : byte
    {
        None,
        StarSpace,
        HyperSpace
    }
}
