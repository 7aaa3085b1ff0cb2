/*
 * A flight-window toolbar that turns the client's galaxy state into server commands. The HYPER
 * button sends "WAR", and it is enabled or disabled through the public INavButtons method. The
 * NAVIGATE button builds a fresh context menu of destinations each time it is clicked: the
 * selected star, planets, imperial stars, base stars and the last star or planet. Each item stores
 * its destination text in Uid. Every item's click runs NavMenuItemClick, which may ask for typed
 * input or a sundive confirmation and then sends "NAV <destination>".
 */
using PriroLin.Client.Classes;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.Resources.Text;
using PriroLin.Common.StarData;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace PriroLin.Client.Controls.Flight
{
    public partial class NavButtons : UserControl, INavButtons
    {
        //************************
        //*** class properties ***
        private const string CommandInput = "INPUT";

        /// <summary>
        /// Looked up again through the parent element chain on every access rather than stored, so
        /// each handler reads whatever client the control currently sits under.
        /// </summary>
        private IPriroLinClient Client => FrameworkElementExtensions.GetParentClient(this);

        //*********************
        //*** initializaion ***
        // Constructor
        public NavButtons()
        {
            InitializeComponent();
        }

        /***********************/
        /*** INavButtons API ***/

        /// <summary>
        /// Set the state of the HYPER button on the Flight Window.
        /// </summary>
        /// <param name="enabled">True to enable the HYPER button (i.e. warp to the current star),
        /// False to disable it (i.e. no star selected, etc.)</param>
        /// <returns>Task</returns>
        public Task SetHyperButtonState(bool enabled)
        {
            // Only flips the WPF property, so the call must happen on the UI thread; the work is
            // synchronous, hence the completed task.
            HyperButton.IsEnabled = enabled;
            return Task.CompletedTask;
        }

        /* INavButtons API ***/
        /***********************/

        /// <summary>
        /// This routine creates a menu item that looks like:
        /// 127 [ ^ 123.45 u ]
        /// </summary>
        /// <param name="id">Star, Planet or Imp identifier</param>
        /// <param name="distance">Distance from current position, pre-formatted text</param>
        /// <param name="unit">Unit of measure for the distance, typically LY or AU</param>
        /// <param name="gradDirection">The direction, expressed in Gradians, from your current position
        /// to the destination position.</param>
        /// <returns>A widget to use as the contents of a MenuItem control.</returns>
        private static StackPanel BuildMenuItem(string id, string distance, string unit, double gradDirection)
        {
            // Layout is left to right: the id text and "[", then a small arrow, then the distance,
            // unit and "]".
            StackPanel itemSp = new() { Orientation = Orientation.Horizontal };
            TextBlock tb = new() { Text = $"{id}   [ " };
            itemSp.Children.Add(tb);

            // The geometry is an arrow pointing up inside a 10x10 box, spun about its center.
            // Gradians run 400 to a full turn, so 100 gradians becomes 90 degrees, which WPF turns
            // clockwise.
            Path path = new()
            {
                Width = 10,
                Height = 10,
                Stroke = Classes.Resources.UI.TextBaseColor,
                Fill = Classes.Resources.UI.TextBaseColor,
                Data = Geometry.Parse("M5,3 L2,4 L5,1 L8,4 L5,3 M4.5,3 L4.5,10 L5.5,10 L5.5,3"),
                RenderTransformOrigin = new System.Windows.Point(0.5, 0.5),
                RenderTransform = new RotateTransform(gradDirection / 400d * 360d)
            };
            itemSp.Children.Add(path);

            tb = new() { Text = $" {distance} {unit} ]" };
            itemSp.Children.Add(tb);

            return itemSp;
        }

        /// <summary>
        /// Handle a click on the HYPER button on the toolbar, which starts a hyper-jump.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void HyperButtonClick(object sender, RoutedEventArgs e)
        {
            // A guard so that "WAR" goes out only while the button is in its enabled state.
            if (!HyperButton.IsEnabled)
            {
                return;
            }

            Client.SendCommandToServer("WAR", this);
        }

        /// <summary>
        ///   Handle a click on the NAVIGATE button on the toolbar, which opens a menu of destinations.
        /// </summary>
        /// <param name="sender">   Object.  </param>
        /// <param name="e">        Event arguments.    </param>
        private void NavigateButtonClick(object sender, RoutedEventArgs e)
        {

            // Build the context menu.
            ContextMenu cm = new();
            // p0 is the origin for light-year distances and bearings. It starts at the player's
            // X/Y but becomes the containing star's coordinates while the player is in starspace.
            SEPoint? p0 = new(Client.ClientData.GalaxyData.PlayerStatusSelf.X, Client.ClientData.GalaxyData.PlayerStatusSelf.Y);

            if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
            {
                Star s = Client.ClientData.GalaxyData.GalaxyStars.Stars[Client.ClientData.GalaxyData.PlayerStatusSelf.InStar];
                p0 = new(s.X, s.Y);
            }

            // p1 is the origin for AU distances to planets. It is the player's X/Y unless the
            // player is orbiting, in which case it is that planet's computed position.
            SEPoint? p1 = new(Client.ClientData.GalaxyData.PlayerStatusSelf.X, Client.ClientData.GalaxyData.PlayerStatusSelf.Y);

            if (Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit
                && Client.ClientData.GalaxyData.CurrentStar != null)
            {
                // Single throws unless exactly one planet's letter, converted by
                // ToPlanetLetterChar, equals OnPlanet.
                PlanetStat planet = Client.ClientData.GalaxyData.CurrentStar.Planets.Single(p => p.PlanetLetter.ToPlanetLetterChar() == Client.ClientData.GalaxyData.PlayerStatusSelf.OnPlanet);
                // Planet positions depend on the galaxy's FlightStart and the server time offset,
                // so they move over time; this is one reason the menu is rebuilt on every click.
                SEPoint pos = PlanetRotation.GetPlanetPosition(Client.ClientData.GalaxyData.SelectedGalaxy.FlightStart, Client.ClientData.ServerTimeOffset, planet, Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter);
                p1 = new(pos.X, pos.Y);
            }

            // The CommandInput Uid marks the free-text entry. Every other item carries its
            // destination (star id or planet letter) in Uid for NavMenuItemClick.
            MenuItem inputMi = new() { Header = Strings.InputDestination, Uid = CommandInput };
            inputMi.Click += NavMenuItemClick;
            cm.Items.Add(inputMi);

            // Selected Star
            if (Client.ClientData.GalaxyData.SelectedStar > 0
                && Client.ClientData.GalaxyData.PlayerStatusSelf.InStar != Client.ClientData.GalaxyData.SelectedStar)
            {
                // The selected star is offered only when one is selected (id above 0) and it is
                // not the star the player is already in.
                cm.Items.Add(new MenuItem() { Header = "--------------------", IsEnabled = false });

                // Stars is indexed by star id here and in every later lookup.
                Star selectedStar = Client.ClientData.GalaxyData.GalaxyStars.Stars[Client.ClientData.GalaxyData.SelectedStar];
                // "#,##0" rounds to whole light years with grouping, so 1234.6 shows as "1,235".
                inputMi = new MenuItem() { Header = BuildMenuItem(
                    $"{Strings.Star} {selectedStar.Id}",
                    SEMath.CalcDistance(p0, new SEPoint(selectedStar.X, selectedStar.Y)).ToString("#,##0"),
                    Strings.Unit_LY,
                    SEMath.PointToGradian(selectedStar.X - p0.X, selectedStar.Y - p0.Y)),
                    Uid = Client.ClientData.GalaxyData.SelectedStar.ToString()
                };
                inputMi.Click += NavMenuItemClick;
                cm.Items.Add(inputMi);
            }


            // Planets
            if (Client.ClientData.GalaxyData.CurrentStar != null)
            {
                cm.Items.Add(new MenuItem() { Header = "--------------------", IsEnabled = false });

                // Planets are listed in letter order. The "* " prefix marks planets where one of
                // MyBases has a matching PlanetId. "0.00" gives two decimals, so 1.234 AU shows as
                // "1.23".
                foreach (PlanetStat planet in Client.ClientData.GalaxyData.CurrentStar.Planets.OrderBy(p => p.PlanetLetter))
                {
                    SEPoint pos = PlanetRotation.GetPlanetPosition(Client.ClientData.GalaxyData.SelectedGalaxy.FlightStart, Client.ClientData.ServerTimeOffset, planet, Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter);
                    string pp = Client.ClientData.GalaxyData.MyBases.Any(mb => mb.PlanetId == planet.PlanetId) ? $"* {Strings.Planet} " : $"{Strings.Planet} ";
                    inputMi = new MenuItem()
                    {
                        Header = BuildMenuItem(
                            pp + planet.PlanetLetter,
                            SEMath.CalcDistance(p1.X, p1.Y, pos.X, pos.Y).ToString("0.00"),
                            Strings.Unit_AU,
                            SEMath.PointToGradian(pos.X - p1.X, pos.Y - p1.Y)),
                        Uid = planet.PlanetLetter
                    };
                    inputMi.Click += NavMenuItemClick;
                    cm.Items.Add(inputMi);
                }
            }

            // Imp Stars
            cm.Items.Add(new MenuItem() { Header = $"-- {Strings.ImperialStars}: --", IsEnabled = false });
            // Each ImpList entry is parsed as the integer before its first '.', and that integer
            // is used as the star id.
            foreach (string s in Client.ClientData.GalaxyData.SelectedGalaxy.ImpList)
            {
                int id = Convert.ToInt32(s[..s.IndexOf('.')]);
                Star impStar = Client.ClientData.GalaxyData.GalaxyStars.Stars[id];
                inputMi = new MenuItem()
                {
                    Header = BuildMenuItem(
                        $"{Strings.Imp} {id}",
                        SEMath.CalcDistance(p0, new SEPoint(impStar.X, impStar.Y)).ToString("#,##0"),
                        Strings.Unit_LY,
                        SEMath.PointToGradian(impStar.X - p0.X, impStar.Y - p0.Y)),
                    Uid = impStar.Id.ToString()
                };
                inputMi.Click += NavMenuItemClick;
                cm.Items.Add(inputMi);
            }

            // Your base stars
            if (!Client.ClientData.GalaxyData.MyBases.IsEmpty)
            {
                // The header appears only when bases exist; with no bases the loop below runs zero
                // times.
                cm.Items.Add(new MenuItem() { Header = $"-- {Strings.YourBases}: --", IsEnabled = false });
            }
            // Each base is mapped to its star and sorted by star id. There is no distinct step, so
            // a star with two bases is listed twice.
            foreach (Star star in from b in Client.ClientData.GalaxyData.MyBases
                                      select Client.ClientData.GalaxyData.GalaxyStars.Stars[b.StarId] into v
                                      orderby v.Id
                                      select v)
            {
                inputMi = new MenuItem()
                {
                    Header = BuildMenuItem(
                        $"{Strings.Star} {star.Id}",
                        SEMath.CalcDistance(p0, new SEPoint(star.X, star.Y)).ToString("#,##0"),
                        Strings.Unit_LY,
                        SEMath.PointToGradian(star.X - p0.X, star.Y - p0.Y)),
                    Uid = star.Id.ToString()
                };
                inputMi.Click += NavMenuItemClick;
                cm.Items.Add(inputMi);
            }

            // If we are in hyperspace then we can see the last star as well
            if (Client.ClientData.GalaxyData.PlayerStatusSelf.InHyperspace
                && Client.ClientData.GalaxyData.LastStarNumber > 0)
            {
                // The last star is offered only in hyperspace and only when LastStarNumber is set
                // (above 0). Otherwise the else branch may offer the last planet.
                cm.Items.Add(new MenuItem() { Header = "-----------------", IsEnabled = false });

                // The bearing and distance use p0, the same origin as the other light-year
                // entries.
                Star lastStar = Client.ClientData.GalaxyData.GalaxyStars.Stars[Client.ClientData.GalaxyData.LastStarNumber];
                inputMi = new MenuItem()
                {
                    Header = BuildMenuItem(
                        $"{Strings.LastStar} ({lastStar.Id})",
                        SEMath.CalcDistance(p0, new SEPoint(lastStar.X, lastStar.Y)).ToString("#,##0"),
                        Strings.Unit_LY,
                        SEMath.PointToGradian(lastStar.X - p0.X, lastStar.Y - p0.Y)),
                    Uid = lastStar.Id.ToString()
                };
                inputMi.Click += NavMenuItemClick;
                cm.Items.Add(inputMi);
            }
            // If are in the star system and we've been there before, we can see the last planet as well
            else if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace
                   && Client.ClientData.GalaxyData.LastPlanetLetter >= (int)'a')
            {
                // LastPlanetLetter holds a character code; values below 'a' mean no last planet.
                cm.Items.Add(new MenuItem() { Header = "-----------------", IsEnabled = false });

                // If CurrentStar is null, planet becomes null and no item is added, though the
                // separator above has already been added. Single throws if the letter matches zero
                // planets or more than one.
                PlanetStat? planet = Client.ClientData.GalaxyData.CurrentStar?.Planets.Single(p => p.PlanetLetter == ((char)Client.ClientData.GalaxyData.LastPlanetLetter).ToString());
                if (planet != null)
                {
                    // Measured from p1 in AU, like the planet list above.
                    SEPoint pos = PlanetRotation.GetPlanetPosition(Client.ClientData.GalaxyData.SelectedGalaxy.FlightStart, Client.ClientData.ServerTimeOffset, planet, Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter);
                    inputMi = new MenuItem()
                    {
                        Header = BuildMenuItem(
                            $"{Strings.LastPlanet} ({planet.PlanetLetter})",
                            SEMath.CalcDistance(p1.X, p1.Y, pos.X, pos.Y).ToString("0.00"),
                            Strings.Unit_AU,
                            SEMath.PointToGradian(pos.X - p1.X, pos.Y - p1.Y)),
                        Uid = planet.PlanetLetter
                    };
                    inputMi.Click += NavMenuItemClick;
                    cm.Items.Add(inputMi);
                }
            }
            // Nothing is shown until this line, so the whole menu appears at once.
            cm.IsOpen = true;
        }

        /// <summary>
        /// Handle a click on a menu item.
        /// </summary>
        /// <param name="sender">   MenuItem.  </param>
        /// <param name="e">        Event args. </param>
        private void NavMenuItemClick(object sender, RoutedEventArgs e)
        {
            // Only MenuItem senders carry a Uid destination; anything else is ignored.
            if (sender is not MenuItem mi)
            {
                return;
            }

            string coords = mi.Uid;
            // The input entry replaces its marker Uid with whatever the user types, and that text
            // is sent as is.
            if (coords == CommandInput)
            {
                InputDialog d = new(InputDialog.InputType.Text, Strings.InputDestination, Strings.Label_EnterADestination);
                d.ShowDialog();
                // A cancelled or unvalidated dialog sends nothing.
                if (!d.Validated)
                {
                    return;
                }
                coords = d.Input.Text;
            }

            // Navigating to the id of the star the player is in, while in starspace, counts as a
            // sundive. This applies to typed input as well as menu items. Short-circuiting means
            // the Yes/No dialog is shown only in that case, and No aborts the command.
            if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace
                && coords == Client.ClientData.GalaxyData.PlayerStatusSelf.InStar.ToString()
                && InputDialog.Show(InputDialog.InputType.YesNo, Strings.SundiveConfirmation, Strings.Label_Confirmation, true) == MessageBoxResult.No)
            {
                return;
            }
            // The destination goes out as text after "NAV", for example "NAV 127" for a star id or
            // "NAV b" for a planet letter.
            Client.SendCommandToServer($"NAV {coords}", this);
        }
    }
}
