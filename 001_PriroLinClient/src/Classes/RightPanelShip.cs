/*
 * Shows one ship or entity as a horizontal row of an icon and a two-line text in the right panel,
 * and turns mouse clicks on it into selection changes and server commands. The constructor builds
 * the children, hooks up both mouse handlers and calls Update, which rebuilds the text by
 * comparing the player's own hyperspace or starspace state with the entity's and highlights the
 * row when it matches the selected ship. A right click builds a context menu whose items carry
 * command text in their Tag. Clicking an item confirms or asks for input where needed, then sends
 * the command, split on ':' into steps sent in order. Client is resolved through GetParentClient
 * on every access rather than stored.
 */
using PriroLin.Client.Classes.Converters;
using PriroLin.Client.Controls;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.Resources.Text;
using PriroLin.Common.StarData;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SEColors = PriroLin.Common.SEColors;

namespace PriroLin.Client.Classes;

internal class RightPanelShip : StackPanel
{
    /// <summary>
    /// Holds the name line and the location or distance line; Update overwrites it on each call.
    /// </summary>
    private readonly TextBlock _textBlock = new()
    {
        Foreground = PriroLin.Client.Classes.Resources.UI.TextBaseColor
    };

    internal RightPanelShip(PlayerStatusOther item)
    {
        Orientation = Orientation.Horizontal;
        PlayerStatusOther = item;
        // Given a background brush because WPF does not hit-test an element whose background is
        // null, so the icon area can receive the clicks handled below.
        Ship = new ShipIcon(PlayerStatusOther)
        {
            Background = SEColors.TransparentBlackWithHitDetection.ToBrushColor()
        };
        // Order sets the layout: icon on the left, text to its right in the horizontal stack.
        Children.Add(Ship);
        Children.Add(_textBlock);
        MouseLeftButtonDown += RightPanelShipMouseLeftButtonDown;
        MouseRightButtonDown += RightPanelShipMouseRightButtonDown;
        // Update already reads Client here, so the client must be reachable from the panel while
        // it is being constructed.
        Update(item);
    }

    internal PlayerStatusOther PlayerStatusOther { get; set; }
    internal ShipIcon Ship { get; set; }

    private IPriroLinClient Client => this.GetParentClient();

    /// <summary>
    /// Picks the text from four cases: own ship in hyperspace, entity in the same star, entity in
    /// hyperspace, or entity in another star.
    /// </summary>
    public void Update(PlayerStatusOther item)
    {
        PlayerStatusOther = item;
        Ship.Update(PlayerStatusOther);
        // SingleOrDefault throws if two configurations share the id; if none matches, the early
        // return leaves the previous text and background untouched.
        var shipConfiguration = Client.ClientData.GalaxyData.GalaxyShips.SingleOrDefault(s => s.Id == item.ShipConfigurationId);
        if (shipConfiguration == null) return;
        var selfShip = Client.ClientData.GalaxyData.PlayerStatusSelf;
        if (selfShip.InHyperspace)
        {
            // on probe, displaying info about self or other
            if (item.InStarspace)
            {
                // is entity in starspace
                _textBlock.Text = $"{item.Id} - {item.Handle} - {shipConfiguration.LongName}{Environment.NewLine}{Strings.InStar} {item.InStar}";
                // OnPlanet is cast to char so the planet shows as its letter rather than a number.
                if (item.InOrbit)
                {
                    _textBlock.Text += $" {Strings.OrbitingPlanet.ToLower()} {(char)item.OnPlanet}";
                }
            }
            else
            {
                // is entity in hyperspace
                _textBlock.Text = $"{item.Id} - {item.Handle} - {shipConfiguration.LongName}{Environment.NewLine}{SEMath.CalcDistance(Client.ClientData.GalaxyData.PlayerStatusSelf, item):0.##} {Strings.Unit_LY}";
            }
        }
        else
        {
            // entity is in starspace
            if (item.InStar == Client.ClientData.GalaxyData.PlayerStatusSelf.InStar)
            {
                // Without the current star's planet list no orbit position can be computed, so the
                // text and highlight stay as they were.
                if (Client.ClientData.GalaxyData.CurrentStar == null) return;
                // in the same star
                var myPos = selfShip.InOrbit ? 
                    PlanetRotation.GetPlanetPosition(Client.ClientData.GalaxyData.SelectedGalaxy.FlightStart, Client.ClientData.ServerTimeOffset, Client.ClientData.GalaxyData.CurrentStar.Planets.Single(pl => pl.PlanetLetter.ToPlanetLetterChar() == Client.ClientData.GalaxyData.PlayerStatusSelf.OnPlanet), Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter)
                    : new SEPoint(Client.ClientData.GalaxyData.PlayerStatusSelf.X, Client.ClientData.GalaxyData.PlayerStatusSelf.Y);
                // An orbiting entity's position is its planet's rotating position at the current
                // server-adjusted time; otherwise its raw X and Y are used. Planets.Single throws
                // if no planet carries that letter.
                var itPos = item.InOrbit ?
                    PlanetRotation.GetPlanetPosition(Client.ClientData.GalaxyData.SelectedGalaxy.FlightStart, Client.ClientData.ServerTimeOffset, Client.ClientData.GalaxyData.CurrentStar.Planets.Single(pl => pl.PlanetLetter.ToPlanetLetterChar() == item.OnPlanet), Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter)
                    : new SEPoint(item.X, item.Y);
                _textBlock.Text = $"{item.Id} - {item.Handle} - {shipConfiguration.LongName}{Environment.NewLine}";
                // The "0.##" format keeps at most two decimals and drops trailing zeros: 1.236
                // shows as "1.24", 2.50 as "2.5", 3 as "3".
                _textBlock.Text += item.InOrbit ? $"{Strings.OrbitingPlanet} {(char)item.OnPlanet}" : $"{SEMath.CalcDistance(myPos, itPos):0.##} {Strings.Unit_AU}";
            }
            else if (item.InHyperspace)
            {
                // entity in the hyperspace
                var dist = SEMath.CalcDistance(item, Client.ClientData.GalaxyData.GalaxyStars.Stars[Client.ClientData.GalaxyData.PlayerStatusSelf.InStar]);
                _textBlock.Text = $"{item.Id} - {item.Handle} - {shipConfiguration.LongName}{Environment.NewLine}{dist:0.##} {Strings.Unit_LY}";
            }
            else
            {
                // Entity is in the starspace of a different star, so only its star and, if
                // orbiting, its planet letter are shown.
                _textBlock.Text = $"{item.Id} - {item.Handle} - {shipConfiguration.LongName}{Environment.NewLine}{Strings.InStar} {item.InStar}";
                if (item.InOrbit)
                {
                    _textBlock.Text += $" {Strings.OrbitingPlanet.ToLower()} {(char)item.OnPlanet}";
                }
            }
        }

        // Red highlight only when the selected ship matches this entity; null clears the highlight
        // for every other case, including no selection.
        Background = Client.ClientData.GalaxyData.SelectedShip?.IsMatch(PlayerStatusOther, Client.ClientData.GalaxyData.GalaxyShips) is true ? SEColors.AlphaSelectionRed.ToBrushColor() : null;
    }

    /// <summary>
    /// The Tag carries the command text that RpsMiClick reads back and sends; header and tag are
    /// independent, so menu labels can be localized.
    /// </summary>
    private MenuItem CreateMenuItem(string header, string tag)
    {
        var rpsMi = new MenuItem
        {
            Header = header,
            Tag = tag
        };
        rpsMi.Click += RpsMiClick;
        return rpsMi;
    }

    /// <summary>
    /// Selects this entity, switches the computer menu, then refreshes the right panel and the
    /// flight view so the new selection shows everywhere.
    /// </summary>
    private void RightPanelShipMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        Client.ClientData.GalaxyData.SelectedShip = new SelectedShip(PlayerStatusOther, Client.ClientData.GalaxyData.GalaxyShips);
        Client.ClientData.GalaxyData.SelectedItem = SelectedItem.Ship;
        // Only the player's own probe opens the science probes menu; everything else opens the
        // tactical computer. Single throws if the configuration id is missing.
        if (PlayerStatusOther.Id == Client.ClientData.GalaxyData.PlayerStatusSelf.Id &&
            Client.ClientData.GalaxyData.GalaxyShips.Single(gs => gs.Id == PlayerStatusOther.ShipConfigurationId).ShortName == "PRO")
        {
            Client.ChangeComputerMenu(ComputerMenuItem.ScienceProbes);
        }
        else
        {
            Client.ChangeComputerMenu(ComputerMenuItem.TacticalComputer);
        }

        // Highlight is set at once instead of waiting for the next Update.
        Background = SEColors.AlphaSelectionRed.ToBrushColor();
        Client.UpdateRightPanelVisibleShips();
        Client.UI.FlightCollection.FlightView.UpdateSelectionsAndColors();
    }


    private void RightPanelShipMouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (sender is RightPanelShip item)
        {
            var cm = new ContextMenu();
            var shipConfiguration = Client.ClientData.GalaxyData.GalaxyShips.Single(gs => gs.Id == item.PlayerStatusOther.ShipConfigurationId);
            // Probes get "+" and missiles "-" before the id in LOC, MIS and TOR targets; other
            // ships get no prefix.
            var targetIdPrefix = "";
            switch (shipConfiguration.ShortName)
            {
                case "PRO":
                    targetIdPrefix = "+";
                    break;

                case "MIS":
                    targetIdPrefix = "-";
                    break;
            }
            // The player's own probe or missile gets control commands; the switch has no default,
            // so any other own configuration leaves the menu empty.
            if (item.PlayerStatusOther.Id == Client.ClientData.GalaxyData.PlayerStatusSelf.Id)
            {
                // entity is self -- show command to self
                switch (shipConfiguration.ShortName)
                {
                    case "PRO":
                        // show probe-specific options
                        cm.Items.Add(CreateMenuItem(Strings.SearchForShips, "PRO SEA"));
                        cm.Items.Add(CreateMenuItem(Strings.Status, "PRO STA"));
                        cm.Items.Add(CreateMenuItem(Strings.Stop, "PRO STO"));
                        cm.Items.Add(CreateMenuItem(Strings.Redirect, "REDIRECT"));
                        // "PRO" with no argument is the recall command.
                        cm.Items.Add(CreateMenuItem(Strings.Recall, "PRO")); // PRO ''
                        if (item.PlayerStatusOther.InStarspace)
                        {
                            // SYS stuff only available in starspace
                            cm.Items.Add(CreateMenuItem(Strings.Library, "PRO LIB"));
                            cm.Items.Add(CreateMenuItem(Strings.Environment, "PRO ENV"));
                        }

                        // Laser and missile options need the player to be in starspace at the same
                        // star as the probe.
                        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace && item.PlayerStatusOther.InStar == Client.ClientData.GalaxyData.PlayerStatusSelf.InStar)
                        {
                            // locate the probe the ship is locked onto and fire a laser from the ship
                            if (Client.ClientData.GalaxyData.LockedShip?.IsMatch(item.PlayerStatusOther, Client.ClientData.GalaxyData.GalaxyShips) != true)
                            {
                                // ship isn't locked or probe not selected, show a lock and fire
                                cm.Items.Add(CreateMenuItem(Strings.LockAndFire, $"LOC {targetIdPrefix}{item.PlayerStatusOther.Id}:FIR"));
                            }
                            else if (Client.ClientData.GalaxyData.LockedShip?.IsMatch(item.PlayerStatusOther, Client.ClientData.GalaxyData.GalaxyShips) == true)
                            {
                                // Only offered when the lock already matches, so a plain "FIR" is
                                // enough; the unlocked case sends "LOC +5:FIR", which RpsMiClick
                                // splits into "LOC +5" then "FIR".
                                cm.Items.Add(CreateMenuItem(Strings.Fire, "FIR"));
                            }
                            // Missiles are offered only when the player is not orbiting a planet.
                            if (Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit == false)
                            {
                                cm.Items.Add(CreateMenuItem(Strings.FireMissile, $"MIS {targetIdPrefix}{item.PlayerStatusOther.Id}"));
                            }
                        }

                        // From hyperspace a torpedo needs the target in hyperspace too, while a
                        // missile is offered either way.
                        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InHyperspace)
                        {
                            if (item.PlayerStatusOther.InHyperspace)
                            {
                                cm.Items.Add(CreateMenuItem(Strings.FireTorpedo, $"TOR {targetIdPrefix}{item.PlayerStatusOther.Id}"));
                            }
                            cm.Items.Add(CreateMenuItem(Strings.FireMissile, $"MIS {targetIdPrefix}{item.PlayerStatusOther.Id}"));
                        }

                        // Destroy asks for confirmation in RpsMiClick before being sent.
                        cm.Items.Add(CreateMenuItem(Strings.Destroy, "PRO DES")); // PRO 'DES'
                        break;

                    case "MIS":
                        // show missile-specific options
                        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace && item.PlayerStatusOther.InStar == Client.ClientData.GalaxyData.PlayerStatusSelf.InStar)
                        {
                            // locate the missile the ship is locked onto and fire a laser from the ship
                            if (Client.ClientData.GalaxyData.LockedShip?.IsMatch(item.PlayerStatusOther, Client.ClientData.GalaxyData.GalaxyShips) != true)
                            {
                                // ship isn't locked or probe not selected, show a lock and fire
                                cm.Items.Add(CreateMenuItem(Strings.LockAndFire, $"LOC {targetIdPrefix}{item.PlayerStatusOther.Id}:FIR"));
                            }
                            else if (Client.ClientData.GalaxyData.LockedShip?.IsMatch(item.PlayerStatusOther, Client.ClientData.GalaxyData.GalaxyShips) == true)
                            {
                                cm.Items.Add(CreateMenuItem(Strings.Fire, "FIR"));
                            }
                        }
                        else
                        {
                            // Away from the missile's star, only a torpedo between two hyperspace
                            // positions is offered.
                            if (Client.ClientData.GalaxyData.PlayerStatusSelf.InHyperspace && item.PlayerStatusOther.InHyperspace)
                            {
                                cm.Items.Add(CreateMenuItem(Strings.FireTorpedo, $"TOR {targetIdPrefix}{item.PlayerStatusOther.Id}"));
                            }
                        }
                        // Destroy is always offered for the own missile, whatever its position.
                        cm.Items.Add(CreateMenuItem(Strings.Destroy, "MIS DES"));
                        break;
                }
            }
            else
            {
                // For other entities in the same star, a laser needs the player in starspace;
                // otherwise a torpedo is offered.
                if (item.PlayerStatusOther.InStar == Client.ClientData.GalaxyData.PlayerStatusSelf.InStar)
                {
                    if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
                    {
                        // locate the ship the ship is locked onto and fire a laser from the ship
                        if (Client.ClientData.GalaxyData.LockedShip?.IsMatch(item.PlayerStatusOther, Client.ClientData.GalaxyData.GalaxyShips) != true)
                        {
                            // ship isn't locked or probe not selected, show a lock and fire
                            cm.Items.Add(CreateMenuItem(Strings.LockAndFire, $"LOC {targetIdPrefix}{item.PlayerStatusOther.Id}:FIR"));
                        }
                        else if (Client.ClientData.GalaxyData.LockedShip?.IsMatch(item.PlayerStatusOther, Client.ClientData.GalaxyData.GalaxyShips) == true)
                        {
                            cm.Items.Add(CreateMenuItem(Strings.Fire, "FIR"));
                        }
                    }
                    else
                    {
                        cm.Items.Add(CreateMenuItem(Strings.FireTorpedo, $"TOR {targetIdPrefix}{item.PlayerStatusOther.Id}"));
                    }

                    // Same rule as for probes: no missile while the player orbits.
                    if (Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit == false)
                    {
                        cm.Items.Add(CreateMenuItem(Strings.FireMissile, $"MIS {targetIdPrefix}{item.PlayerStatusOther.Id}"));
                    }
                }
                else if (Client.ClientData.GalaxyData.PlayerStatusSelf.InHyperspace && item.PlayerStatusOther.InStarspace)
                {
                    cm.Items.Add(CreateMenuItem(Strings.FireMissile, $"MIS {targetIdPrefix}{item.PlayerStatusOther.Id}"));
                }
                // Identify is added for every entity that is not the player, whatever its
                // position.
                cm.Items.Add(CreateMenuItem(Strings.IdentifyShip, $"WHO {item.PlayerStatusOther.Id}"));
            }
            // Opening the menu is the only place it is shown; it is not attached to the panel's
            // ContextMenu property.
            cm.IsOpen = true;
        }
    }

    /// <summary>
    /// async void because it is an event handler, so exceptions from the awaited calls are not
    /// returned to a caller.
    /// </summary>
    private async void RpsMiClick(object sender, RoutedEventArgs e)
    {
        if (sender is MenuItem rpsMi)
        {
            // Tag is read as text; an empty result matches no case and is sent as-is by the loop
            // below.
            var command = rpsMi.Tag.ToString() ?? string.Empty;
            switch (command)
            {
                case "REDIRECT":
                    // Blocks on a modal dialog asking for the star to send the probe to;
                    // cancelling returns without sending.
                    var id = new InputDialog(InputDialog.InputType.Star, Strings.Label_EnterAStarSystemToRedirectProbeTo);
                    id.ShowDialog();
                    if (id.Validated)
                    {
                        // TryParse leaves amount at 0 when the text is not a number; an input of
                        // "12" gives "PRO NAV,12".
                        int.TryParse(id.Input.Text, out var amount);
                        command = "PRO NAV," + amount;
                    }
                    else
                    {
                        return;
                    }
                    break;

                case "PRO ENV":
                case "PRO LIB":
                    // These two go through the input box's command processing instead of the
                    // server loop, and the return stops them from being sent twice.
                    await Client.UI.InputBox.ProcessCommand(command, false, false, true);
                    return;

                case "PRO DES":
                    // Answering No cancels the destroy; any other result falls through to sending.
                    if (InputDialog.Show(InputDialog.InputType.YesNo, Strings.AreYouSureYouWantToDestroyYourProbe, Strings.Label_Confirmation, true) == MessageBoxResult.No) return;
                    break;

                case "MIS DES":
                    if (InputDialog.Show(InputDialog.InputType.YesNo, Strings.AreYouSureYouWantToDestroyYourMissile, Strings.Label_Confirmation, true) == MessageBoxResult.No) return;
                    break;
            }
            // Each ':'-separated part is awaited before the next, so "LOC -7:FIR" sends the lock
            // before the fire; commands without ':' are sent once.
            foreach (var com in command.Split(':'))
            {
                await Client.SendCommandToServer(com, this);
            }
        }
    }
}
