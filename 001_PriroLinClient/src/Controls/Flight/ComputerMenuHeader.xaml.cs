/*
 * Draws the flight computer header: the ship icon, ammunition counts, hull gauge, fore and aft
 * shield display, a dot that points toward the selected target, and either the laser or the
 * torpedo tube status. UpdateComputerMenuHeader is the one public entry point. On each call it
 * re-reads the player's status from the parent client's galaxy data and rewrites the controls, so
 * it has to run on the WPF UI thread every time that data changes. Private fields cache the last
 * shield values and the ship's maximum stocks, so some colours and the ship icon are rebuilt only
 * when their inputs change. TorpedoTubeMouseDown sends load commands to the server, and
 * ClickForStatus passes the player's own status to the right panel.
 */
using PriroLin.Client.Classes;
using PriroLin.Client.Classes.Converters;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.PlayerData;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.Resources.Text;
using PriroLin.Common.StarData;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace PriroLin.Client.Controls.Flight;

/// <summary>
/// Interaction logic for ComputerMenuHeader.xaml
/// </summary>
internal sealed partial class ComputerMenuHeader : UserControl, IComputerMenuHeader
{
    #region Constructor

    public ComputerMenuHeader()
    {
        // InitializeComponent must run first, because the named XAML elements used below are null
        // until it has built the tree.
        InitializeComponent();

        // The shield and hull labels are fixed at construction. The weapon label changes with the
        // player's position, so it is set on each update instead.
        ShieldsLabel.Text = "- " + Strings.Shields + " -";
        HullLabel.Text = "- " + Strings.Hull + " -";
    }

    #endregion


    #region Privates

    /// <summary>
    /// The -1 starting values are sentinels. The first comparison against live data then differs,
    /// which forces the first update to compute the percentages and colours.
    /// </summary>
    float _lastForeShieldValue = -1;
    double _lastForeShieldPercentage = -1;
    float _lastAftShieldValue = -1;
    double _lastAftShieldPercentage = -1;
    /// <summary>
    /// Holds the average of the fore and aft percentages last used to colour the horizontal shield
    /// bar. Comparing against it skips repainting when neither side has changed.
    /// </summary>
    double _lastAllShieldAverage = -1;

    /// <summary>
    /// Compared on every update to decide whether the ship icon and the cached maximum stocks must
    /// be rebuilt.
    /// </summary>
    int _lastShipId = -1;

    /// <summary>
    /// These maximum stocks are captured when the ship icon is rebuilt and reused as the
    /// denominators in GetStockColor on later updates.
    /// </summary>
    int _maxTorpedo;
    int _maxMissile;
    int _maxProbe;

    /// <summary>
    /// Resolved through the visual parent each time it is read, so the control must already be
    /// placed under a client before any update or click handler runs.
    /// </summary>
    private IPriroLinClient Client => this.GetParentClient();

    #endregion


    #region Publics

    /// <summary>
    /// Awaiting this also covers the error report that may be sent while the target dot is
    /// resolved.
    /// </summary>
    public async Task UpdateComputerMenuHeader()
    {
        await UpdateShieldsAndWeapons();
    }

    #endregion


    #region Methods

    /// <summary>
    /// A zero maximum returns gray before the division, so a ship that cannot carry an item never
    /// divides by zero. Worked cases with a maximum of 8: a stock of 5 gives 0.625, which is green.
    /// A stock of 4 gives exactly 0.5, which is yellow because the test is strictly greater. A
    /// stock of 0 is red.
    /// </summary>
    private static System.Windows.Media.SolidColorBrush GetStockColor(int stock, int maxValue)
    {
        if (maxValue == 0)
            return SEColors.Gray.ToBrushColor();

        float currentStockPercentage = (float)(stock) / (float)(maxValue);

        if (currentStockPercentage > 0.5)
            return SEColors.Green.ToBrushColor();

        if (currentStockPercentage > 0)
            return SEColors.Yellow.ToBrushColor();

        return SEColors.Red.ToBrushColor();
    }

    /// <summary>
    /// hullDamage is a fraction in which 0 means undamaged. Exactly 0, compared through
    /// SEMath.Equals, gives green, 0.25 gives light yellow, and 0.5 or more gives light red.
    /// </summary>
    private static System.Windows.Media.Color GetHullColor(float hullDamage)
    {

        if (SEMath.Equals(hullDamage, 0))
            return SEColors.HullDisplayGreen.ToMediaColor();

        if (hullDamage < 0.5)
            return SEColors.HullDisplayYellowLight.ToMediaColor();
        else
            return SEColors.HullDisplayRedLight.ToMediaColor();
    }

    /// <summary>
    /// Uses the same thresholds as GetHullColor but returns the darker brush for the hull outline,
    /// so the fill and the stroke always fall in the same band.
    /// </summary>
    private static System.Windows.Media.SolidColorBrush GetHullDarkColor(float hullDamage)
    {
        if (SEMath.Equals(hullDamage, 0))
            return SEColors.HullDisplayGreen.ToBrushColor();

        if (hullDamage < 0.5)
            return SEColors.HullDisplayYellowDark.ToBrushColor();
        else
            return SEColors.HullDisplayRedDark.ToBrushColor();
    }

    private async Task UpdateShieldsAndWeapons()
    {
        // Without a current ship there are no maximum values to compare against, so nothing is
        // updated and every control keeps its previous state.
        if (this.Client.ClientData.GalaxyData.CurrentShip is null)
            return;

        WeaponLabel.Text =
            this.Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace
                ? "- " + Strings.Lasers + " -"
                : "- " + Strings.Torpedoes + " -";

        // The icon and the maximum stocks are rebuilt only when the cached id differs. On later
        // calls the existing icon stays in place.
        if (_lastShipId != this.Client.ClientData.GalaxyData.CurrentShip.Id)
        {
            ShipIcon.Children.Clear();
            ShipIcon shipIcon = new(this.Client.ClientData.GalaxyData.PlayerStatusSelf, true);
            // The header draws its own shield graphic, so the icon's shields, its highlight and
            // its rotation are switched off. The icon always appears upright and unmarked here.
            shipIcon.ForeShield.Visibility = shipIcon.AftShield.Visibility = System.Windows.Visibility.Collapsed;

            // Centres the icon in its canvas. For example, a 100-wide canvas and a 40-wide icon
            // give a left offset of 50 − 20 = 30.
            shipIcon.SetValue(Canvas.LeftProperty, (ShipIcon.Width / 2) - (shipIcon.Width / 2));
            shipIcon.SetValue(Canvas.TopProperty, (ShipIcon.Height / 2) - (shipIcon.Height / 2));
            shipIcon.HighlightColor.Visibility = System.Windows.Visibility.Collapsed;
            shipIcon.RenderTransform = null;

            ShipIcon.Children.Add(shipIcon);

            _lastShipId = this.Client.ClientData.GalaxyData.PlayerStatusSelf.ShipConfigurationId;
            _maxTorpedo = this.Client.ClientData.GalaxyData.CurrentShip.MaxTorpedo;
            _maxMissile = this.Client.ClientData.GalaxyData.CurrentShip.MaxMissile;
            _maxProbe = this.Client.ClientData.GalaxyData.CurrentShip.MaxProbe;
        }

        TorpedoCount.Text = this.Client.ClientData.GalaxyData.PlayerStatusSelf.StockTorpedo.ToString();
        MissileCount.Text = this.Client.ClientData.GalaxyData.PlayerStatusSelf.StockMissile.ToString();
        ProbeCount.Text = this.Client.ClientData.GalaxyData.PlayerStatusSelf.StockProbe.ToString();

        TorpedoCount.Foreground = GetStockColor(this.Client.ClientData.GalaxyData.PlayerStatusSelf.StockTorpedo, _maxTorpedo);
        MissileCount.Foreground = GetStockColor(this.Client.ClientData.GalaxyData.PlayerStatusSelf.StockMissile, _maxMissile);
        ProbeCount.Foreground = GetStockColor(this.Client.ClientData.GalaxyData.PlayerStatusSelf.StockProbe, _maxProbe);

        // Both gradient stops get the same offset, which puts a hard edge between the intact and
        // destroyed parts of the hull bar at the damage fraction. A damage of 0.3, for example,
        // puts the edge 30% along the bar.
        HullValue.Offset
            = HullDestroyed.Offset
            = this.Client.ClientData.GalaxyData.PlayerStatusSelf.HullDamage;
        HullValue.Color = GetHullColor(this.Client.ClientData.GalaxyData.PlayerStatusSelf.HullDamage);
        HullStatus.Stroke = GetHullDarkColor(this.Client.ClientData.GalaxyData.PlayerStatusSelf.HullDamage);
        // The 0.00% format multiplies the fraction by 100, so a damage of 0.125 is shown as
        // 12.50%.
        HullStatus.ToolTip = $"{Strings.Label_HullDamage} {this.Client.ClientData.GalaxyData.PlayerStatusSelf.HullDamage:0.00%}";

        #region Shields

        // Recomputes only when the active fore shield value has changed since the last update. The
        // cached percentage is still used below for the average.
        if (!SEMath.Equals(_lastForeShieldValue, this.Client.ClientData.GalaxyData.PlayerStatusSelf.ShieldForeActive))
        {
            // The ship definition is found by ShipConfigurationId. Single throws if no entry, or
            // more than one entry, has that id. For example, an active value of 30 against a
            // maximum of 60 gives 0.5.
            _lastForeShieldPercentage = this.Client.ClientData.GalaxyData.PlayerStatusSelf.ShieldForeActive /
                                        this.Client.ClientData.GalaxyData.GalaxyShips
                                            .Single(s => s.Id == this.Client.ClientData.GalaxyData.PlayerStatusSelf.ShipConfigurationId)
                                            .MaxShieldFore;

            // Three bands: above 0.6666 is green, above 0.3333 is yellow, and anything else is
            // red. With 0.5 the colour is yellow.
            if (_lastForeShieldPercentage > 0.6666)
            {
                ShieldForeColor2.Color = SEColors.ShieldDisplayGreenDark.ToMediaColor();
                ShieldForeColor3.Color = SEColors.ShieldDisplayGreenMid.ToMediaColor();
                ShieldForeColor4.Color = SEColors.ShieldDisplayGreenLight.ToMediaColor();
                ShieldCrossVerticalFore.Fill = SEColors.ShieldDisplayGreenLight.ToBrushColor();
            }
            else if (_lastForeShieldPercentage > 0.3333)
            {
                ShieldForeColor2.Color = SEColors.ShieldDisplayYellowDark.ToMediaColor();
                ShieldForeColor3.Color = SEColors.ShieldDisplayYellowMid.ToMediaColor();
                ShieldForeColor4.Color = SEColors.ShieldDisplayYellowLight.ToMediaColor();
                ShieldCrossVerticalFore.Fill = SEColors.ShieldDisplayYellowLight.ToBrushColor();
            }
            else
            {
                ShieldForeColor2.Color = SEColors.ShieldDisplayRedDark.ToMediaColor();
                ShieldForeColor3.Color = SEColors.ShieldDisplayRedMid.ToMediaColor();
                ShieldForeColor4.Color = SEColors.ShieldDisplayRedLight.ToMediaColor();
                ShieldCrossVerticalFore.Fill = SEColors.ShieldDisplayRedLight.ToBrushColor();
            }

            // The cache is updated only after the colours are applied, so a throwing lookup above
            // leaves the old value in place and the next update tries again.
            _lastForeShieldValue = this.Client.ClientData.GalaxyData.PlayerStatusSelf.ShieldForeActive;
        }

        // Mirrors the fore shield block for the aft shield. Here First is used, which takes the
        // first matching ship definition and throws only when none matches.
        if (!SEMath.Equals(_lastAftShieldValue, this.Client.ClientData.GalaxyData.PlayerStatusSelf.ShieldAftActive))
        {
            _lastAftShieldPercentage = this.Client.ClientData.GalaxyData.PlayerStatusSelf.ShieldAftActive /
                                       this.Client.ClientData.GalaxyData.GalaxyShips
                                           .First(s => s.Id == this.Client.ClientData.GalaxyData.PlayerStatusSelf.ShipConfigurationId)
                                           .MaxShieldAft;

            if (_lastAftShieldPercentage > 0.6666)
            {
                ShieldAftColor2.Color = SEColors.ShieldDisplayGreenDark.ToMediaColor();
                ShieldAftColor3.Color = SEColors.ShieldDisplayGreenMid.ToMediaColor();
                ShieldAftColor4.Color = SEColors.ShieldDisplayGreenLight.ToMediaColor();
                ShieldCrossVerticalAft.Fill = SEColors.ShieldDisplayGreenLight.ToBrushColor();
            }
            else if (_lastAftShieldPercentage > 0.3333)
            {
                ShieldAftColor2.Color = SEColors.ShieldDisplayYellowDark.ToMediaColor();
                ShieldAftColor3.Color = SEColors.ShieldDisplayYellowMid.ToMediaColor();
                ShieldAftColor4.Color = SEColors.ShieldDisplayYellowLight.ToMediaColor();
                ShieldCrossVerticalAft.Fill = SEColors.ShieldDisplayYellowLight.ToBrushColor();
            }
            else
            {
                ShieldAftColor2.Color = SEColors.ShieldDisplayRedDark.ToMediaColor();
                ShieldAftColor3.Color = SEColors.ShieldDisplayRedMid.ToMediaColor();
                ShieldAftColor4.Color = SEColors.ShieldDisplayRedLight.ToMediaColor();
                ShieldCrossVerticalAft.Fill = SEColors.ShieldDisplayRedLight.ToBrushColor();
            }

            _lastAftShieldValue = this.Client.ClientData.GalaxyData.PlayerStatusSelf.ShieldAftActive;
        }

        // Uses both cached percentages, so the average stays correct when only one side changed in
        // this update. For example, fore 0.8 and aft 0.4 average to 0.6, which colours the
        // horizontal bar yellow.
        double allAverage = (_lastForeShieldPercentage + _lastAftShieldPercentage) / 2;
        if (!SEMath.Equals(_lastAllShieldAverage, allAverage))
        {
            _lastAllShieldAverage = allAverage;
            if (_lastAllShieldAverage > 0.6666)
            {
                ShieldCrossHorizontal.Fill = SEColors.ShieldDisplayGreenLight.ToBrushColor();
            }
            else if (_lastAllShieldAverage > 0.3333)
            {
                ShieldCrossHorizontal.Fill = SEColors.ShieldDisplayYellowLight.ToBrushColor();
            }
            else
            {
                ShieldCrossHorizontal.Fill = SEColors.ShieldDisplayRedLight.ToBrushColor();
            }
        }
        #endregion
        #region Target Direction Dot

        if (this.Client.ClientData.GalaxyData.SelectedShip is null)
        {
            TargetDirectionDot.Visibility = System.Windows.Visibility.Collapsed;
        }
        else
        {

            // Starts as null so that a lookup failure, which is caught below, leads to the final
            // else branch and hides the dot.
            PlayerStatusOther? targetPlayer = null;
            try
            {
                // SingleOrDefault returns null when no other player matches the selection and
                // throws when several match. The throw is reported to the server instead of ending
                // the update.
                targetPlayer =
                    this.Client.ClientData.GalaxyData.PlayerStatusOthers.Values.SingleOrDefault(p =>
                        this.Client.ClientData.GalaxyData.SelectedShip.IsMatch(p,
                            this.Client.ClientData.GalaxyData.GalaxyShips));
            }
            catch (Exception exception)
            {
                await this.Client.ClientData.FlightServiceClient.SendErrorReport(exception.ToString(),
                    "Error updating TargetDirectionDot.");
            }

            // Both players are in the same star system, so their local coordinates are comparable.
            // A player in orbit has no free position, so the orbited planet's position at the
            // current server-adjusted time is used instead.
            if (targetPlayer is not null && this.Client.ClientData.GalaxyData.PlayerStatusSelf.InStar == targetPlayer.InStar && this.Client.ClientData.GalaxyData.CurrentStar is not null)
            {
                SEPoint playerLocation;
                if (this.Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit)
                {
                    // Single throws if the letter in OnPlanet matches no planet of the current
                    // star.
                    PlanetStat currentPlanet = this.Client.ClientData.GalaxyData.CurrentStar.Planets
                        .Single(p => p.PlanetLetter.ToPlanetLetterChar() ==
                            this.Client.ClientData.GalaxyData.PlayerStatusSelf.OnPlanet);

                    playerLocation = PlanetRotation.GetPlanetPosition(this.Client.ClientData.GalaxyData.SelectedGalaxy.FlightStart,
                        this.Client.ClientData.ServerTimeOffset, currentPlanet,
                        this.Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter);
                }
                else
                    playerLocation = new SEPoint(this.Client.ClientData.GalaxyData.PlayerStatusSelf.X, this.Client.ClientData.GalaxyData.PlayerStatusSelf.Y);

                SEPoint targetLocation;
                if (targetPlayer.InOrbit)
                {
                    PlanetStat targetPlanet = this.Client.ClientData.GalaxyData.CurrentStar.Planets
                        .Single(p => p.PlanetLetter.ToPlanetLetterChar() ==
                                     targetPlayer.OnPlanet);
                    targetLocation = PlanetRotation.GetPlanetPosition(this.Client.ClientData.GalaxyData.SelectedGalaxy.FlightStart,
                        this.Client.ClientData.ServerTimeOffset, targetPlanet,
                        this.Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter);
                }
                else
                    targetLocation = new SEPoint(targetPlayer.X, targetPlayer.Y);

                // Computes the bearing from player to target in gradians and makes it relative to
                // the ship's heading by adding 400 − Direction, where 400 gradians is a full turn.
                // The radius is the circle's radius minus half the dot. For a 100-wide circle and
                // a 10-wide dot, that is 45, which keeps the dot inside the rim.
                SEPoint targetLocationRotated = SEMath.GradianToPoint(
                    SEMath.PointToGradian(targetLocation.X - playerLocation.X, targetLocation.Y - playerLocation.Y) + (400 - this.Client.ClientData.GalaxyData.PlayerStatusSelf.Direction) ,
                    (float)(WeaponCircle.Width / 2 - TargetDirectionDot.Width / 2));

                TargetDirectionDot.Visibility = System.Windows.Visibility.Visible;
                // Canvas Y grows downward, so the rotated Y is subtracted from the centre while X
                // is added. Half the dot size is then removed to centre it on that point.
                TargetDirectionDot.SetValue(Canvas.TopProperty, (WeaponCircle.Height / 2) - (double)targetLocationRotated.Y - (TargetDirectionDot.Height / 2));
                TargetDirectionDot.SetValue(Canvas.LeftProperty, (WeaponCircle.Width / 2) + (double)targetLocationRotated.X - (TargetDirectionDot.Width / 2));
            }
            else if (targetPlayer is not null && this.Client.ClientData.GalaxyData.PlayerStatusSelf.InHyperspace && targetPlayer.InStarspace)
            {
                // When the player is in hyperspace and the target is in a star system, the dot
                // points at that system's star. The target's InStar indexes the galaxy star list
                // and is compared with the player's own coordinates.
                Star star = this.Client.ClientData.GalaxyData.GalaxyStars.Stars[targetPlayer.InStar];

                SEPoint targetLocationRotated = SEMath.GradianToPoint(
                    SEMath.PointToGradian(star.X - this.Client.ClientData.GalaxyData.PlayerStatusSelf.X, star.Y - this.Client.ClientData.GalaxyData.PlayerStatusSelf.Y) + (400 - this.Client.ClientData.GalaxyData.PlayerStatusSelf.Direction),
                    (float)(WeaponCircle.Width / 2 - TargetDirectionDot.Width / 2));

                TargetDirectionDot.Visibility = System.Windows.Visibility.Visible;
                TargetDirectionDot.SetValue(Canvas.TopProperty, (WeaponCircle.Height / 2) - (double)targetLocationRotated.Y - (TargetDirectionDot.Height / 2));
                TargetDirectionDot.SetValue(Canvas.LeftProperty, (WeaponCircle.Width / 2) + (double)targetLocationRotated.X - (TargetDirectionDot.Width / 2));
            }
            else
            {
                TargetDirectionDot.Visibility = System.Windows.Visibility.Collapsed;
            }

        }
        #endregion
        #region Weapons

        // In a star system the torpedo tube paths are hidden and the lasers are shown. The
        // visibility test limits the loop to paths that are still visible.
        if (this.Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
        {
            foreach (Path path in WeaponCanvas.Children.OfType<Path>().Where(uii => uii.Visibility == System.Windows.Visibility.Visible))
            {
                path.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Checking only the fore laser is enough because both lasers are always shown or
            // hidden together in this method.
            if (LaserFore.Visibility != System.Windows.Visibility.Visible)
            {
                LaserFore.Visibility = System.Windows.Visibility.Visible;
                LaserAft.Visibility = System.Windows.Visibility.Visible;
            }

            // A full charge shows green, any partial charge shows yellow, and zero or less shows
            // red. The aft laser below uses the same rule.
            if (this.Client.ClientData.GalaxyData.PlayerStatusSelf.LaserFore == this.Client.ClientData.GalaxyData.CurrentShip.MaxLaserFore)
            {
                LaserForeColor1.Color = SEColors.LaserDisplayGreenDark.ToMediaColor();
                LaserForeColor2.Color = SEColors.LaserDisplayGreenLight.ToMediaColor();
            }
            else if (this.Client.ClientData.GalaxyData.PlayerStatusSelf.LaserFore > 0)
            {
                LaserForeColor1.Color = SEColors.LaserDisplayYellowDark.ToMediaColor();
                LaserForeColor2.Color = SEColors.LaserDisplayYellowLight.ToMediaColor();
            }
            else
            {
                LaserForeColor1.Color = SEColors.LaserDisplayRedDark.ToMediaColor();
                LaserForeColor2.Color = SEColors.LaserDisplayRedLight.ToMediaColor();
            }

            if (this.Client.ClientData.GalaxyData.PlayerStatusSelf.LaserAft == this.Client.ClientData.GalaxyData.CurrentShip.MaxLaserAft)
            {
                LaserAftColor1.Color = SEColors.LaserDisplayGreenDark.ToMediaColor();
                LaserAftColor2.Color = SEColors.LaserDisplayGreenLight.ToMediaColor();
            }
            else if (this.Client.ClientData.GalaxyData.PlayerStatusSelf.LaserAft > 0)
            {
                LaserAftColor1.Color = SEColors.LaserDisplayYellowDark.ToMediaColor();
                LaserAftColor2.Color = SEColors.LaserDisplayYellowLight.ToMediaColor();
            }
            else
            {
                LaserAftColor1.Color = SEColors.LaserDisplayRedDark.ToMediaColor();
                LaserAftColor2.Color = SEColors.LaserDisplayRedLight.ToMediaColor();
            }
        }
        else
        {
            // Each path's Tag holds a 1-based tube number. Tubes up to the count of loaded bays
            // are shown and coloured by their state: 1 is green, 0 is dark gray, −1 is red, and
            // any other value hides the tube.
            foreach (Path path in WeaponCanvas.Children.OfType<Path>())
            {
                int torpedoTubeIndex = Convert.ToInt32(path.Tag);
                if (torpedoTubeIndex <= this.Client.ClientData.GalaxyData.PlayerStatusSelf.TorpedoBaysLoaded.Count)
                {
                    path.Visibility = System.Windows.Visibility.Visible;
                    switch (this.Client.ClientData.GalaxyData.PlayerStatusSelf.TorpedoBaysLoaded[torpedoTubeIndex - 1])
                    {
                        case 1:
                            path.Fill = SEColors.Green.ToBrushColor();
                            break;
                        case 0:
                            path.Fill = SEColors.DarkGray.ToBrushColor();
                            break;
                        case -1:
                            path.Fill = SEColors.Red.ToBrushColor();
                            break;
                        default:
                            path.Visibility = System.Windows.Visibility.Collapsed;
                            break;
                    }
                }
                else if (torpedoTubeIndex <= 12)
                {
                    path.Visibility = System.Windows.Visibility.Collapsed;
                }
                else if (torpedoTubeIndex >= 13)
                {
                    path.Visibility = System.Windows.Visibility.Visible;
                }
            }

            // Outside star systems the lasers are hidden together, and only when they are not
            // already collapsed.
            if (LaserFore.Visibility != System.Windows.Visibility.Collapsed)
            {
                LaserFore.Visibility = System.Windows.Visibility.Collapsed;
                LaserAft.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        #endregion
    }

    #endregion


    #region Event Handlers

    #region Common Events

    /// <summary>
    /// Walks from the clicked tube down in steps of 4 and stops at the first tube that exists and
    /// has state 0, sending "LOA n" for it. If the walk reaches tubes 1 to 4 without finding one, a
    /// bare "LOA" is sent instead.
    /// </summary>
    private void TorpedoTubeMouseDown(object? sender, MouseButtonEventArgs e)
    {
        if (sender is Path path)
        {
            //Load/Unload torpedo tube
            int torpedoTubeIndex = Convert.ToInt32(path.Tag);
            // Example with 12 bays and tag 10: tube 10 is checked, then 6, then 2. If tubes 10 and
            // 6 are non-zero, tube 2 sends "LOA 2" when its state is 0 and "LOA" otherwise. With
            // tag 7 and only 2 bays, tubes 7 and 3 both exceed the count, so nothing is sent.
            for (int i = torpedoTubeIndex; i > 0; i -= 4)
            {
                if (i <= this.Client.ClientData.GalaxyData.PlayerStatusSelf.TorpedoBaysLoaded.Count)
                {
                    if (this.Client.ClientData.GalaxyData.PlayerStatusSelf.TorpedoBaysLoaded[i - 1] == 0 || i <= 4)
                    {
                        this.Client.SendCommandToServer(this.Client.ClientData.GalaxyData.PlayerStatusSelf.TorpedoBaysLoaded[i - 1] == 0 ? $"LOA {i}" : "LOA", this);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills the right panel with the player's own status, independent of any selected target.
    /// </summary>
    private void ClickForStatus(object? sender, MouseButtonEventArgs e)
    {
        this.Client.UpdateRightPanel(this.Client.ClientData.GalaxyData.PlayerStatusSelf);
    }

    #endregion

    #endregion
}
