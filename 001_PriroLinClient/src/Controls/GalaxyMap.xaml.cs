  /*
   * Draws a square galaxy onto a canvas as a window: province grid lines, coloured lines between
   * star pairs, a chosen subset of stars, and a circle for the current ship's visibility range.
   * Galaxy coordinates are scaled by canvas size over the galaxy side length, and Y is flipped so
   * galaxy Y grows upward on screen. Each redraw clears the canvas and rebuilds it from client
   * data on load, resize, visibility change and the find commands. The find commands fill
   * `_findStar` and `_findStarIds` after clearing them, and the star filter and `AddStarToMap`
   * read them to decide what to draw and highlight. Closing only hides the window unless `Dispose`
   * ran first, and a canvas click is turned into a province number for the province map.
   */
  using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.StarData;
using PriroLin.Common.Resources.Text;
using PriroLin.Client.Classes;
using PriroLin.Client.Classes.Converters;
namespace PriroLin.Client.Controls;

internal sealed partial class GalaxyMap : Window, IGalaxyMap
{
    /// <summary>
    /// Side length of the square galaxy in galaxy units; it is the divisor for every
    /// galaxy-to-pixel scale below.
    /// </summary>
    private readonly int _galaxyWidthHeight;
    /// <summary>
    /// Ids of important stars, which are always drawn and always labelled.
    /// </summary>
    private readonly Collection<int> _impList;
    /// <summary>
    /// Number of provinces per row and per column; the grid and the click-to-province maths both
    /// use it.
    /// </summary>
    private readonly int _provinceBase;
    /// <summary>
    /// One ellipse reused across redraws; `Children.Clear` removes it and `UpdateLocationCircle`
    /// adds it back.
    /// </summary>
    private readonly Ellipse _myShipLocation = new();
    /// <summary>
    /// Star id from the find dialog; 0 means no single star is being looked up.
    /// </summary>
    private int _findStar;
    /// <summary>
    /// Star ids taken from survey libraries of a team or ship, each parsed from the part of a
    /// planet id before its first '.'.
    /// </summary>
    private readonly List<int> _findStarIds = new();
    /// <summary>
    /// Lets the first `ShowGalaxyMap` size and place the window once.
    /// </summary>
    private bool _firstShowing = true;
    /// <summary>
    /// Set by `Dispose` so that `WindowClosing` lets the close happen and `VisibilityChanged` skips
    /// its redraw.
    /// </summary>
    private bool _dispose;

    public GalaxyMap()
    {
        InitializeComponent();
        // The background follows the display preferences: ResourcesClient rebuilds it when they
        // change.
        GalaxyCanvas.SetBinding(Panel.BackgroundProperty, new Binding(nameof(ResourcesClient.GalaxyMapBackground)) { Source = Classes.Resources.Images.Client });
        // These values are read once and kept in readonly fields, so the map keeps the galaxy
        // selected at construction.
        _galaxyWidthHeight = Client.ClientData.GalaxyData.SelectedGalaxy.GalaxyWidthHeight;
        _impList = ImpList.GetImpNumList(Client.ClientData.GalaxyData.SelectedGalaxy.ImpList);
        _provinceBase = Client.ClientData.GalaxyData.SelectedGalaxy.ProvinceBase;
        GalaxyCanvas.CaptureMouse();
        // The window starts hidden; `ShowGalaxyMap` makes it visible.
        Visibility = Visibility.Hidden;
        Activate();
    }

    private IPriroLinClient Client => this.GetParentClient();
    /// <summary>
    /// Rebuilt on every read, and it is read once per star by the star filter and by
    /// `AddStarToMap`.
    /// </summary>
    private List<int> MyBases => Client.ClientData.GalaxyData.MyBases.Select(ps => ps.StarId).ToList();
    /// <summary>
    /// Pixels per galaxy unit; with a canvas 800 wide and a galaxy 400 across this is 2, so a star
    /// at X 100 sits at left 200.
    /// </summary>
    private double XRatio => GalaxyCanvas.ActualWidth / _galaxyWidthHeight;
    private double YRatio => GalaxyCanvas.ActualHeight / _galaxyWidthHeight;

    bool IGalaxyMap.IsVisible => IsVisible;
    bool IGalaxyMap.Topmost => Topmost;

    public void Dispose()
    {
        // The flag must be set before `Close` so that `WindowClosing` does not cancel the close
        // and hide the window instead.
        _dispose = true;
        Close();
    }

    public async Task ShowGalaxyMap()
    {
        if (_firstShowing)
        {
            // A NaN width is the signal `DrawNeededStars` checks to size and place the window.
            Width = double.NaN;
            await DrawNeededStars();
            _firstShowing = false;
        }

        if (WindowState == WindowState.Minimized)
        {
            WindowState = WindowState.Normal;
        }

        Visibility = Visibility.Visible;
        Focus();
    }

    public Task DrawNeededStars()
    {
        // Runs only while `Width` is NaN; the width is set here, so the block does not repeat.
        // Height is the smaller of the main window height and the screen height, and width is that
        // minus the caption height, so the client area is about square.
        if (double.IsNaN(Width) && Application.Current.MainWindow != null)
        {
            Height = Math.Min(Application.Current.MainWindow.ActualHeight, SystemParameters.FullPrimaryScreenHeight);
            Width = Height - SystemParameters.CaptionHeight;
            var window = (PriroLinClient)Application.Current.MainWindow;
            // A main window that is not maximized gets its top-left corner matched, clamped to
            // zero; a maximized one gets this window at the top, centred horizontally.
            if (window.WindowState < WindowState.Maximized)
            {
                Top = Math.Max(window.Top, 0);
                Left = Math.Max(window.Left, 0);
            }
            else
            {
                Top = 0;
                Left = (window.ActualWidth / 2) - (Width / 2);
            }
        }

        // Clearing also removes the ship ellipse, which `UpdateLocationCircle` adds back just
        // after.
        GalaxyCanvas.Children.Clear();
        DrawGridLines();
        UpdateLocationCircle();

        var cList = Client.ClientData.GalaxyData.ColorsList.ColorItems.Where(ci => ci.Type is ColorType.MapLineWithoutEnds or ColorType.MapLineWithEnds);
        if (cList != null)
        {
            foreach (var colorItem in cList)
            {
                // A line is skipped when either end id is missing from the star collection.
                Client.ClientData.GalaxyData.GalaxyStars.Stars.TryGetValue(colorItem.ColorItemObjectId, out var s1);
                Client.ClientData.GalaxyData.GalaxyStars.Stars.TryGetValue(colorItem.ColorItemObjectId2, out var s2);
                if (s1 == null || s2 == null)
                {
                    continue;
                }

                // The line starts at (0,0) at star s1 and ends at the scaled offset, negated in Y
                // because canvas Y grows downward. Example: s1 at (10,10), s2 at (20,30), ratio 2
                // gives X2 20 and Y2 -40, placed at left 20, top height-20.
                var line = new Line
                {
                    Stroke = colorItem.Color.ToBrushColor(),
                    StrokeThickness = 1,
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    VerticalAlignment = VerticalAlignment.Stretch,
                    X1 = 0,
                    Y1 = 0,
                    X2 = (s2.X - s1.X) * XRatio,
                    Y2 = -(s2.Y - s1.Y) * YRatio,
                    ToolTip = $"{s1.Id}-{s2.Id}"
                };
                Canvas.SetLeft(line, s1.X * XRatio);
                Canvas.SetTop(line, GalaxyCanvas.ActualHeight - (s1.Y * YRatio));
                GalaxyCanvas.Children.Add(line);

                // Only lines with ends also draw both end stars, and such a star can be added
                // again by the star filter below.
                if (colorItem.Type != ColorType.MapLineWithEnds)
                {
                    continue;
                }

                AddStarToMap(s1);
                AddStarToMap(s2);
            }
        }

        // A star is drawn if it is important, one of our bases, the current find result, in a
        // surveyed list, or marked with a star colour item.
        var starList = Client.ClientData.GalaxyData.GalaxyStars.Stars.Values.Where(sl =>
            _impList.Contains(sl.Id) ||
            MyBases.Contains(sl.Id) ||
            sl.Id == _findStar ||
            _findStarIds.Contains(sl.Id) ||
            Client.ClientData.GalaxyData.ColorsList.ColorItems.Any(ci =>
                ci.Type == ColorType.Star && ci.ColorItemObjectId == sl.Id));
        if (starList == null)
        {
            return Task.CompletedTask;
        }

        foreach (var star in starList)
        {
            AddStarToMap(star);
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// The circle is shown only in the galaxy state with a current ship; its diameter is twice
    /// `VisDist1` scaled, so its radius is the visibility distance.
    /// </summary>
    public Task UpdateLocationCircle()
    {
        if (Client.ClientData.GeneralState != ClientGeneralState.Galaxy ||
            Client.ClientData.GalaxyData.CurrentShip == null)
        {
            _myShipLocation.Visibility = Visibility.Collapsed;
            return Task.CompletedTask;
        }

        var x = GalaxyCanvas.ActualWidth / _galaxyWidthHeight;
        var y = GalaxyCanvas.ActualHeight / _galaxyWidthHeight;
        _myShipLocation.Visibility = Visibility.Visible;
        _myShipLocation.Width = 2 * Client.ClientData.GalaxyData.CurrentShip.VisDist1 * x;
        _myShipLocation.Height = 2 * Client.ClientData.GalaxyData.CurrentShip.VisDist1 * y;
        float myX = Client.ClientData.GalaxyData.PlayerStatusSelf.X;
        float myY = Client.ClientData.GalaxyData.PlayerStatusSelf.Y;
        // Inside a star system the player's own X and Y are replaced by that star's coordinates.
        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
        {
            var myStar = Client.ClientData.GalaxyData.GalaxyStars.Stars[Client.ClientData.GalaxyData.PlayerStatusSelf.InStar];
            myX = myStar.X;
            myY = myStar.Y;
        }

        Canvas.SetLeft(_myShipLocation, myX * x);
        Canvas.SetTop(_myShipLocation, GalaxyCanvas.ActualHeight - (myY * y));
        // Shifting by half the size centres the ellipse on the position instead of hanging it from
        // its top-left corner.
        _myShipLocation.RenderTransform = new TranslateTransform(-_myShipLocation.Width / 2, -_myShipLocation.Height / 2);
        if (!GalaxyCanvas.Children.OfType<Ellipse>().Contains(_myShipLocation))
        {
            GalaxyCanvas.Children.Add(_myShipLocation);
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// A `starId` of 0 asks the user for one. The dialog is made topmost when either map is topmost
    /// so it does not open behind them.
    /// </summary>
    public async Task ShowFindStarDialog(int starId = 0)
    {
        await ClearFinds();
        if (starId == 0)
        {
            var dialog = new InputDialog(InputDialog.InputType.Star, Strings.Label_EnterAStarSystemToLookup);
            if (Client.ClientData.GalaxyData.UI.GalaxyMap.Topmost || Client.ClientData.GalaxyData.UI.ProvinceMap.Topmost)
            {
                dialog.Topmost = true;
            }

            dialog.ShowDialog();
            if (!dialog.Validated)
            {
                return;
            }
            // A failed parse leaves `_findStar` at 0, so nothing is highlighted.
            int.TryParse(dialog.Input.Text, out _findStar);
        }
        else
        {
            _findStar = starId;
        }

        await Client.ClientData.GalaxyData.UI.GalaxyMap.ShowGalaxyMap();
        await DrawNeededStars();
        Visibility = Visibility.Visible;
        Focus();
    }

    /// <summary>
    /// A `teamId` of 0 or below opens a team picker. For each library owned by a team member, it is
    /// kept only if it is the most recently updated library for its planet among all owners.
    /// </summary>
    public async Task ShowTeamsPlanets(int teamId = -1)
    {
        await ClearFinds();
        if (teamId <= 0)
        {
            var dialog = new InputDialog(InputDialog.InputType.Team, Strings.ShowTeamsPlanets,
                Strings.Label_PleaseSelectATeamToView);
            dialog.ShowDialog();
            if (!dialog.Validated)
            {
                return;
            }
            teamId = ((ThreePartId)dialog.Input.SelectedItem).Number;
        }
        // User ids of ships whose score line carries this team id.
        var teamShips = Client.ClientData.GalaxyData.ScoreLinesCache.Values.Where(sl => sl.TeamId == teamId)
            .Select(sl => sl.UserId).ToList();
        foreach (var sl in Client.ClientData.GalaxyData.SurveyLibraryList.SurveyLibraries.Where(sl =>
                         teamShips.Contains(sl.OwnerId))
                     .ToList().Where(sl => Client.ClientData.GalaxyData.SurveyLibraryList.SurveyLibraries.Where(sll => sll.PlanetId == sl.PlanetId)
                         .OrderByDescending(sll => sll.LastUpdate).First() == sl))
        {
            // A planet id such as "123.4" yields star 123; `int.Parse` throws if that first part
            // is not an integer.
            _findStarIds.Add(int.Parse(sl.PlanetId.Split('.')[0]));
        }

        await DrawNeededStars();
        Visibility = Visibility.Visible;
        Focus();
    }

    /// <summary>
    /// Unlike the team version, only a negative id opens the picker here. `ClearFinds` and
    /// `DrawNeededStars` return already-completed tasks, so calling them without await still
    /// finishes before the next line runs.
    /// </summary>
    public Task ShowShipsPlanets(int shipId = -1)
    {
        ClearFinds();
        if (shipId < 0)
        {
            var dialog = new InputDialog(InputDialog.InputType.Player, Strings.ShowShipsPlanets,
                Strings.Label_PleaseSelectAPlayerToView);
            dialog.ShowDialog();
            if (!dialog.Validated)
            {
                return Task.CompletedTask;
            }
            shipId = ((ThreePartId)dialog.Input.SelectedItem).Number;
        }

        foreach (var sl in Client.ClientData.GalaxyData.SurveyLibraryList.SurveyLibraries.Where(sl => sl.OwnerId == shipId)
                     .ToList().Where(sl => Client.ClientData.GalaxyData.SurveyLibraryList.SurveyLibraries.Where(sll => sll.PlanetId == sl.PlanetId)
                         .OrderByDescending(sll => sll.LastUpdate).First() == sl))
        {
            _findStarIds.Add(int.Parse(sl.PlanetId.Split('.')[0]));
        }

        DrawNeededStars();
        Visibility = Visibility.Visible;
        Focus();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Draws `_provinceBase - 1` lines each way, one at every inner province border. Example: base
    /// 4 on an 800-wide canvas puts vertical lines at 200, 400 and 600. Line lengths use the
    /// window's actual size, while spacing uses the canvas size.
    /// </summary>
    private Task DrawGridLines()
    {
        // The row height spaces the horizontal lines and the column width spaces the vertical
        // lines.
        var rowHeight = GalaxyCanvas.ActualHeight / _provinceBase;
        var columnWidth = GalaxyCanvas.ActualWidth / _provinceBase;
        for (var i = 1; i < _provinceBase; i++)
        {
            var line = new Line
            {
                Stroke = SEColors.AntiqueWhite.ToBrushColor(),
                StrokeThickness = 0.12,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,
                X1 = 0,
                X2 = ActualWidth,
                Y1 = rowHeight * i,
                Y2 = rowHeight * i
            };
            GalaxyCanvas.Children.Add(line);
            line = new Line
            {
                Stroke = SEColors.AntiqueWhite.ToBrushColor(),
                StrokeThickness = 0.12,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,
                Y1 = 0,
                Y2 = ActualHeight,
                X1 = columnWidth * i,
                X2 = columnWidth * i
            };
            GalaxyCanvas.Children.Add(line);
        }
        return Task.CompletedTask;
    }

    private void ToggleAlwaysOnTop()
    {
        Topmost = !Topmost;
        // The header shows the action the next click will take.
        AlwaysOnTop.Header = Topmost ? Strings.DisableAlwaysOnTop : Strings.AlwaysOnTop;
    }

    /// <summary>
    /// `VisibilityChanged` passes false because it redraws right after.
    /// </summary>
    private Task ClearFinds(bool forceRedraw = true)
    {
        _findStar = 0;
        _findStarIds.Clear();
        if (forceRedraw)
        {
            DrawNeededStars();
        }
        return Task.CompletedTask;
    }

    private Task AddStarToMap(Star star)
    {
        // A star counts as highlighted when it is the found star or in the team or ship list.
        var highlightStar = _findStar == star.Id || _findStarIds.Contains(star.Id);
        // The flag passed is true only for highlighted stars that are not important.
        var item = new HyperspaceStar(star,!_impList.Contains(star.Id) && highlightStar)
        {
            Highlight =
            {
                Width = 6,
                Height = 6,
                RenderTransform = new TranslateTransform(-6 / 2, -6 / 2)
            }
        };
        item.Update();
        item.SelectedCircle.Visibility = Visibility.Collapsed;
        // Three looks: important or highlighted stars show their label. Bases get a small hollow
        // 4-pixel circle without a label. All other stars show only the highlight as a hit target
        // with the id as tooltip.
        if (_impList.Contains(star.Id) | highlightStar)
        {
            item.Label.Visibility = Visibility.Visible;
        }
        else if (MyBases.Contains(star.Id))
        {
            item.Image.Height = item.Image.Width = 4;
            item.Image.Fill = null;
            item.Image.Stroke = SEColors.AntiqueWhite.ToBrushColor();
            item.Image.RenderTransform = new TranslateTransform(-item.Image.Width / 2, -item.Image.Height / 2);
            item.Label.Visibility = Visibility.Collapsed;
        }
        else
        {
            item.Image.Visibility = item.Label.Visibility = Visibility.Collapsed;
            item.Highlight.IsHitTestVisible = true;
            item.Highlight.ToolTip = item.Info.Id;
        }

        Canvas.SetLeft(item, star.X * XRatio);
        Canvas.SetTop(item, GalaxyCanvas.ActualHeight - (star.Y * YRatio));
        if (item.Label.Visibility == Visibility.Visible)
        {
            item.PlaceTextLabel(GalaxyCanvas);
        }
        GalaxyCanvas.Children.Add(item);
        return Task.CompletedTask;
    }

    private async void RefreshDraw(object sender, SizeChangedEventArgs e)
    {
        await DrawNeededStars();
    }

    private async void DetectProv(object sender, MouseButtonEventArgs e)
    {
        var mouseWinClick = e.GetPosition(GalaxyCanvas);
        // Both formulas reduce to fraction times `_provinceBase`; rows count from the bottom.
        // Example: base 10, canvas 500x500, click at (120,80) gives column 3, corrected y 420, row
        // offset 80, province 83.
        var column = (int)(mouseWinClick.X / GalaxyCanvas.ActualWidth * 100 / (100f / _provinceBase)) + 1;
        var yCorrected = GalaxyCanvas.ActualHeight - mouseWinClick.Y;
        var rowOffset =
            (int)(yCorrected / GalaxyCanvas.ActualHeight * 100 /
                  (100f / _provinceBase)) *
            _provinceBase;
        await Client.ClientData.GalaxyData.UI.ProvinceMap.ChangeToProv(column + rowOffset);
    }

    private void GalaxyMapPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // `SystemKey` carries the key when Alt is held, so these are Alt+A, Alt+F and Alt+P.
        switch (e.SystemKey)
        {
            case Key.A:
                ToggleAlwaysOnTop();
                e.Handled = true;
                break;
            case Key.F:
                // Posting defers the modal find dialog until this key handler has returned.
                UIThread.UISyncContext.Post(async _ => await ShowFindStarDialog(), null);
                e.Handled = true;
                break;
            case Key.P:
                Client.ClientData.GalaxyData.UI.ProvinceMap.ShowProvinceMap();
                e.Handled = true;
                break;
        }
    }

    private void WindowClosing(object sender, CancelEventArgs e)
    {
        if (_dispose)
        {
            return;
        }
        // Hiding instead of closing keeps this instance so it can be shown again.
        Visibility = Visibility.Hidden;
        e.Cancel = true;
    }

    private async void VisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Find state is dropped on hide without a redraw, since the redraw follows below.
        if (e.NewValue is false)
        {
            await ClearFinds(false);
        }
        if (!_dispose)
        {
            // The map is redrawn even when it becomes hidden, so it is current when shown again.
            await DrawNeededStars();
        }
    }

    private void CloseClick(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private async void FindStarClick(object sender, RoutedEventArgs e)
    {
        await ShowFindStarDialog();
    }
    
    private async void ShowShipsPlanetsClick(object sender, RoutedEventArgs e)
    {
        await ShowShipsPlanets();
    }

    private async void ShowTeamsPlanetsClick(object sender, RoutedEventArgs e)
    {
        await ShowTeamsPlanets();
    }

    private void AlwaysOnTopClick(object sender, RoutedEventArgs e)
    {
        ToggleAlwaysOnTop();
    }

    private async void GalaxyMapLoaded(object sender, RoutedEventArgs e)
    {
        await DrawNeededStars();
        // The ellipse stroke is set here, after the first draw has already placed it.
        _myShipLocation.Stroke = SEColors.Blue.ToBrushColor();
    }
}
