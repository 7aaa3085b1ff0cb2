/*
 * Builds and runs the flight computer's numbered text menu, a column of TextBlocks named
 * MenuItem1, MenuItem2 and so on, each tagged with the action to run when clicked or picked by
 * number key. DrawComputer chooses a menu, clears every item, lets a Draw method write labels and
 * actions, shows the non-empty items, and then calls UpdateComputerMenu. UpdateComputerMenu runs
 * again from a timer about 60 times a second and adjusts labels and enabled states from live
 * galaxy data. SelectComputerOption reads the clicked item's MenuItemInfo and either draws another
 * menu, opens a dialog, or sends a text command to the server. The shared state is the last drawn
 * menu, the star being scanned and the selections held in Client.ClientData.GalaxyData.
 */
using PriroLin.Client.Classes;
using PriroLin.Client.Classes.Converters;

using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.Resources.Text;
using PriroLin.Common.StarData;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Timer = System.Timers.Timer;

namespace PriroLin.Client.Controls.Flight;

///<summary>
/// Interaction logic for ComputerMenu.xaml
///</summary>
internal sealed partial class ComputerMenu : IComputerMenu, IDisposable
{
    /// <summary>
    /// Payload kept in each item's Tag: the action to run and an optional argument. The shown code
    /// stores a boxed star id, a ship ShortName string, or a PlanetStat here.
    /// </summary>
    private class MenuItemInfo(Action action)
    {
        /// <summary>
        /// Settable so UpdateComputerMenu can change the action of an item that is already drawn,
        /// as the probes menu does with item 1, without replacing the Tag.
        /// </summary>
        public Action Action { get; set; } = action;
        public object? ObjectData { get; set; }
    }

    /// <summary>
    /// What a menu item does when chosen. Inside ComputerMenu this nested enum hides System.Action,
    /// so every bare Action in this class means this enum.
    /// </summary>
    private enum Action : byte
    {
        /// <summary>
        /// An item that shows text but does nothing. SelectComputerOption returns on it before the
        /// click sound plays, and it is used for placeholder labels that UpdateComputerMenu
        /// replaces later.
        /// </summary>
        None = 0,
        /// <summary>
        /// SelectComputerOption has no case for this value. It falls to the default branch, which
        /// redraws the main computer.
        /// </summary>
        MainComputer = 1,
        OperationsComputer = 2,
        CommandComputer = 3,
        TacticalComputer = 4,
        ScienceComputer = 5,
        Colonize = 6,
        ScoopFuel = 7,
        AttackPlanetMenu = 8,
        AbandonPlanet = 9,
        LockLasers = 10,
        FireLasers = 11,
        FireTorpedo = 12,
        NavigateToStar = 13,
        NavigateToPlanet = 14,
        RaiseShields = 15,
        DropShields = 16,
        BaseInventory = 17,
        GalaxyInfo = 18,
        EnterRadioRoom = 19,
        ExitToMenu = 20,
        ScanSystem = 21,
        SendProbeTo = 22,
        Probes = 23,
        SystemLibrary = 24,
        PlanetLibrary = 25,
        ShowShipsPlanets = 26,
        FindStar = 27,
        ShipStatus = 28,
        ShipInformation = 29,
        SearchForShips = 30,
        SelfDestruct = 31,
        ListBases = 32,
        ShowShipsInFlight = 33,
        Radio = 34,
        TargetInformation = 35,
        LaunchMissile = 36,
        LaunchSalvo = 37,
        FaceForward = 38,
        FaceAft = 39,
        FaceStarboard = 40,
        FacePort = 41,
        TargetParentShip = 42,
        TransferCommand = 43,
        TacticalAnalysis = 44,
        OrbitalAssault = 45,
        GroundAssault = 46,
        DrydockMenu = 47,
        DrydockRepairShip = 48,
        DrydockProbes = 49,
        DrydockMissiles = 50,
        DrydockTorpedoes = 51,
        DrydockFighters = 52,
        DrydockTroops = 53,
        DrydockGuns = 54,
        DrydockShipMenu = 55,
        DrydockShip = 56,
        Tune = 57,
        SendSecureMessage = 58,
        Mute = 59,
        Unmute = 60,
        ListMuted = 61,
        PageGuardian = 62,
        SystemGeology = 63,
        SelectPlanet = 64,
        GeologyPlanet = 65,
        GeologyLibrary = 66,
        SurveyPlanet = 67,
        SurveyLibrary = 68,
        SelectedPlanet = 69,
        ProbeChangeTarget = 70,
        ProbeStatus = 71,
        ProbeStop = 72,
        ProbeSearch = 73,
        ProbeDestroy = 74,
        ProbeSystemScan = 75,
        /// <summary>
        /// This value and RecallProbe are not set by any Draw method. UpdateComputerMenu writes
        /// them straight into MenuItem1's existing MenuItemInfo on the probes menu, depending on
        /// whether a probe is out.
        /// </summary>
        LaunchProbeWithInput = 76,
        RecallProbe = 77
    }

    /// <summary>
    /// The menu DrawComputer last finished drawing, exposed read-only to callers outside this
    /// control.
    /// </summary>
    public ComputerMenuItem SelectedComputer => _lastSelectedComputer;

    /// <summary>
    /// DrawComputer compares against this to skip redrawing the same menu, and UpdateComputerMenu
    /// switches on it. It is assigned only after the new menu's items are written.
    /// </summary>
    private ComputerMenuItem _lastSelectedComputer;
    /// <summary>
    /// Drives the periodic UpdateComputerMenu calls. It is started in ComputerMenuLoaded and
    /// stopped in Dispose.
    /// </summary>
    private readonly Timer _refreshTimer = new();
    /// <summary>
    /// Starts 31 seconds in the past so the first exception is always reported: the throttle test
    /// asks whether this time is later than now minus 30 seconds, and now minus 31 is not.
    /// </summary>
    private DateTimeOffset _lastErrorDateTime = DateTimeOffset.UtcNow.AddSeconds(-31);
    /// <summary>
    /// Message of the last reported exception. Together with _lastErrorDateTime it keeps a
    /// repeating error from being reported on every refresh.
    /// </summary>
    private string _lastExceptionMessage = string.Empty;

    /// <summary>
    /// Star id that the system-scan, geology, survey and select-a-planet menus work on. It is set
    /// by the ScanSystem, NavigateToStar, SystemLibrary and ProbeSystemScan actions.
    /// </summary>
    private int _scanSystem;

    public ComputerMenu() => InitializeComponent();

    /// <summary>
    /// Looked up on every access by walking to the parent client. The null-forgiving operator
    /// assumes this control sits under one.
    /// </summary>
    private IPriroLinClient Client => this.GetParentClient()!;

    /// <summary>
    /// Stops the timer before disposing it, so no further Elapsed events queue refreshes for this
    /// control.
    /// </summary>
    public void Dispose()
    {
        _refreshTimer.Stop();
        _refreshTimer.Dispose();
    }

    /// <summary>
    /// Update all text blocks of the flight computer's main panel.
    /// </summary>
    /// <remarks>This function kind of has to be backwards because it checks the results of the resulting CSA and updates objects if
    /// necessary with a check for enable/disable.</remarks>
    public Task UpdateComputerMenu()
    {
        // Any exception from the live data, for example a missing planet in the First call below,
        // is caught and reported, so a bad tick does not escape to the timer.
        try
        {
            // Outside the galaxy view, or before the player's own status has arrived, there is
            // nothing to reflect, so the menu is left as drawn.
            if (Client.ClientData.GeneralState != ClientGeneralState.Galaxy ||
                Client.ClientData.GalaxyData.PlayerStatusSelf == null)
                return Task.CompletedTask;

            // Only these menus have live state. For the others (main, attack, drydock, change
            // ship, radio, geology, survey and select-a-planet) the items stay exactly as their
            // Draw method wrote them.
            switch (_lastSelectedComputer)
            {
                // Item 1 becomes colonize, attack or abandon depending on who owns the planet
                // being orbited. Items 2 and 3 (inventory, drydock) and item 4 (scoop) start
                // disabled and are re-enabled per owner type.
                case ComputerMenuItem.OperationsComputer:
                    SelectedLabel.Text = string.Empty;
                    // Orbit-dependent items need both orbit and a known current star, because the
                    // star's planet list is read below.
                    if (Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit && Client.ClientData.GalaxyData.CurrentStar != null)
                    {
                        // Resets 2 to 4 to disabled and 5 to 6 to enabled on every tick, so an
                        // item a previous owner type enabled does not stay enabled after ownership
                        // changes. Items 7 and 8 are never touched here and keep the enabled state
                        // ClearComputer gave them.
                        MenuItem2.IsEnabled = MenuItem3.IsEnabled = MenuItem4.IsEnabled = false;
                        MenuItem5.IsEnabled = MenuItem6.IsEnabled = true;

                        switch (Client.ClientData.GalaxyData.CurrentPlanetOwnerType)
                        {
                            case BasicOwnerInfo.Abandoned:
                            case BasicOwnerInfo.Unestablished:
                            case BasicOwnerInfo.ImperialBaseUnestablished:
                            case BasicOwnerInfo.ImperialBaseAbandoned:
                            {
                                // Free or abandoned sites can be colonized. Scoop is offered only
                                // when the planet the player sits on has hydrogen left. First
                                // throws if no planet letter matches OnPlanet, and that exception
                                // is caught and reported below.
                                UpdateTextBlock(MenuItem1, @"(1) " + Strings.ColonizePlanet, Action.Colonize, true);
                                if (Client.ClientData.GalaxyData.CurrentStar.Planets.First(ps => ps.PlanetLetter.ToPlanetLetterChar() ==
                                            Client.ClientData.GalaxyData.PlayerStatusSelf.OnPlanet).Hydrogen > 0)
                                    UpdateTextBlock(MenuItem4, @"(4) " + Strings.ScoopFuel, Action.ScoopFuel, true);
                                break;
                            }
                            case BasicOwnerInfo.OwnedOpen:
                            case BasicOwnerInfo.OwnedTeamClosed:
                            {
                                // The attack entry is written disabled and then enabled only when
                                // the galaxy allows attacks on team bases.
                                UpdateTextBlock(MenuItem1, @"(1) " + Strings.AttackPlanetMenu, Action.AttackPlanetMenu, false);
                                if (Client.ClientData.GalaxyData.SelectedGalaxy.AllowTeamBaseAttacks)
                                    MenuItem1.IsEnabled = true;
                                // This case also covers OwnedTeamClosed, so the check lets only OwnedOpen
                                // planets use inventory and drydock.
                                if (Client.ClientData.GalaxyData.CurrentPlanetOwnerType == BasicOwnerInfo.OwnedOpen)
                                    MenuItem2.IsEnabled = MenuItem3.IsEnabled = true;
                                break;
                            }
                            case BasicOwnerInfo.ImperialBaseTeamClosed:
                            case BasicOwnerInfo.ImperialBaseOther:
                            {
                                UpdateTextBlock(MenuItem1, @"(1) " + Strings.AttackPlanetMenu, Action.AttackPlanetMenu, false);
                                if (Client.ClientData.GalaxyData.SelectedGalaxy.AllowTeamBaseAttacks &&
                                    Client.ClientData.GalaxyData.SelectedGalaxy.AllowImpAttacks)
                                    MenuItem1.IsEnabled = true;
                                // Inside the ImperialBaseTeamClosed/ImperialBaseOther case this comparison
                                // never holds, so items 2 and 3 keep the disabled state set above.
                                if (Client.ClientData.GalaxyData.CurrentPlanetOwnerType == BasicOwnerInfo.OwnedOpen)
                                    MenuItem2.IsEnabled = MenuItem3.IsEnabled = true;
                                break;
                            }
                            case BasicOwnerInfo.OwnedOther:
                                // A planet owned by someone else can always be attacked from this
                                // menu, with no galaxy flag involved.
                                UpdateTextBlock(MenuItem1, @"(1) " + Strings.AttackPlanetMenu, Action.AttackPlanetMenu, true);
                                break;
                            case BasicOwnerInfo.ImperialBase:
                            case BasicOwnerInfo.ImperialBaseOpen:
                            {
                                // Attacking these imperial bases depends only on AllowImpAttacks,
                                // while inventory and drydock are open whatever that flag says.
                                UpdateTextBlock(MenuItem1, @"(1) " + Strings.AttackPlanetMenu, Action.AttackPlanetMenu, false);
                                if (Client.ClientData.GalaxyData.SelectedGalaxy.AllowImpAttacks)
                                    MenuItem1.IsEnabled = true;
                                MenuItem2.IsEnabled = MenuItem3.IsEnabled = true;
                                break;
                            }
                            case BasicOwnerInfo.OwnedSelf:
                            case BasicOwnerInfo.ImperialBaseSelf:
                            {
                                // On the player's own planet or imperial base, item 1 turns into
                                // abandon, and inventory and drydock are available.
                                UpdateTextBlock(MenuItem1, @"(1) " + Strings.AbandonPlanet, Action.AbandonPlanet, true);
                                MenuItem2.IsEnabled = MenuItem3.IsEnabled = true;
                                break;
                            }
                            case BasicOwnerInfo.Unknown:
                                // With unknown ownership the item keeps a colonize label but is
                                // disabled, so nothing can be sent until the owner type is known.
                                UpdateTextBlock(MenuItem1, @"(1) " + Strings.ColonizePlanet, Action.Colonize, false);
                                break;
                        }
                    }
                    else
                    {
                        // Out of orbit, or with no current star, every orbit action (1 to 6) is
                        // disabled. Galaxy info is one of these, so it also goes grey here.
                        UpdateTextBlock(MenuItem1, @"(1) " + Strings.ColonizePlanet, Action.Colonize, false);
                        MenuItem2.IsEnabled = MenuItem3.IsEnabled = MenuItem4.IsEnabled = MenuItem5.IsEnabled = MenuItem6.IsEnabled = false;
                    }

                    break;

                case ComputerMenuItem.TacticalComputer:
                    // The label colour is set on every tick because this branch does not redraw
                    // the menu, and the label may have been recoloured by another menu.
                    SelectedLabel.Foreground = SEColors.Red.ToBrushColor();

                    // Without a target, item 2 shows lasers or torpedo as a placeholder with
                    // Action.None, and items 1 to 8 are disabled. Item 9, back to main, stays
                    // usable.
                    if (Client.ClientData.GalaxyData.SelectedShip == null)
                    {
                        SelectedLabel.Text = string.Empty;
                        UpdateTextBlock(MenuItem2, Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace ? "(2) " + Strings.LockLasers : "(2) " + Strings.FireTorpedo, Action.None);
                        MenuItem1.IsEnabled = MenuItem2.IsEnabled = MenuItem3.IsEnabled = MenuItem4.IsEnabled = MenuItem5.IsEnabled = MenuItem6.IsEnabled = MenuItem7.IsEnabled = MenuItem8.IsEnabled = false;
                    }
                    else
                    {
                        // Targets with a Class above zero get the projectile menu instead.
                        // DrawComputer redraws it and this tick ends, because the rest of this
                        // branch assumes the ship menu.
                        if (Client.ClientData.GalaxyData.SelectedShip.Class > 0)
                        {
                            DrawComputer(ComputerMenuItem.TacticalProjectile);
                            return Task.CompletedTask;
                        }

                        SelectedLabel.Text = Strings.Label_Target + " " + Client.ClientData.GalaxyData.SelectedShip.ToStringLong();

                        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
                        {
                            // A pending lock expires six seconds after LockLasers set it. Clearing
                            // it here lets item 2 fall back to Lock if the server never confirmed.
                            if (Client.ClientData.GalaxyData.PendingLockTimeout <= DateTimeOffset.UtcNow &&
                                !string.IsNullOrWhiteSpace(Client.ClientData.GalaxyData.PendingLock))
                                Client.ClientData.GalaxyData.PendingLock = string.Empty;

                            // Item 2 shows Fire while a lock request is pending or when the locked
                            // ship matches the selected one. For example, right after clicking
                            // Lock, Fire appears at once and stays for up to 6 s even before
                            // LockedShip is set.
                            if (!string.IsNullOrWhiteSpace(Client.ClientData.GalaxyData.PendingLock) ||
                                Client.ClientData.GalaxyData.LockedShip?.IsMatch(Client.ClientData.GalaxyData.SelectedShip,
                                    Client.ClientData.GalaxyData.GalaxyShips) == true)
                                UpdateTextBlock(MenuItem2, @"(2) " + Strings.FireLasers, Action.FireLasers);
                            else
                                UpdateTextBlock(MenuItem2, @"(2) " + Strings.LockLasers, Action.LockLasers);
                        }
                        else
                            UpdateTextBlock(MenuItem2, @"(2) " + Strings.FireTorpedo, Action.FireTorpedo);

                        // With a target, all eight action items are re-enabled on every tick,
                        // undoing the disabled state from any earlier tick without a target.
                        MenuItem1.IsEnabled = MenuItem2.IsEnabled = MenuItem3.IsEnabled = MenuItem4.IsEnabled = MenuItem5.IsEnabled = MenuItem6.IsEnabled = MenuItem7.IsEnabled = MenuItem8.IsEnabled = true;
                    }

                    break;

                // Same as the tactical case but for projectile targets. No pending-lock check
                // happens here, so Fire appears only once LockedShip matches.
                case ComputerMenuItem.TacticalProjectile:
                    SelectedLabel.Foreground = SEColors.Red.ToBrushColor();

                    if (Client.ClientData.GalaxyData.SelectedShip == null)
                    {
                        SelectedLabel.Text = string.Empty;
                        UpdateTextBlock(MenuItem2, Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace ? "(2) " + Strings.LockLasers : "(2) " + Strings.FireTorpedo, Action.None);
                        MenuItem1.IsEnabled = MenuItem2.IsEnabled = MenuItem3.IsEnabled = MenuItem4.IsEnabled = MenuItem5.IsEnabled = MenuItem6.IsEnabled = MenuItem7.IsEnabled = MenuItem8.IsEnabled = false;
                    }
                    else
                    {
                        SelectedLabel.Text = Strings.Label_Target + " " + Client.ClientData.GalaxyData.SelectedShip.ToStringLong();

                        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
                        {
                            if (Client.ClientData.GalaxyData.LockedShip?.IsMatch(Client.ClientData.GalaxyData.SelectedShip, Client.ClientData.GalaxyData.GalaxyShips) == true)
                                UpdateTextBlock(MenuItem2, @"(2) " + Strings.FireLasers, Action.FireLasers);
                            else
                                UpdateTextBlock(MenuItem2, @"(2) " + Strings.LockLasers, Action.LockLasers);
                        }
                        else
                            UpdateTextBlock(MenuItem2, @"(2) " + Strings.FireTorpedo, Action.FireTorpedo);

                        // The projectile menu has six items, and item 6 is back to main, so only
                        // items 1 to 6 are re-enabled.
                        MenuItem1.IsEnabled = MenuItem2.IsEnabled = MenuItem3.IsEnabled = MenuItem4.IsEnabled = MenuItem5.IsEnabled = MenuItem6.IsEnabled = true;
                    }

                    break;

                case ComputerMenuItem.ScienceComputer:
                    // Three situations are handled: another star is selected, the player is in a
                    // star system with nothing else selected, or neither.
                    SelectedLabel.Foreground = SEColors.LawnGreen.ToBrushColor();

                    // Example: in star 12 with star 30 selected, the label reads Star 30, scan
                    // (item 1) is disabled, and item 2 navigates to 30 but is enabled only out of
                    // orbit. The star id travels in ObjectData.
                    if (Client.ClientData.GalaxyData.SelectedStar > 0 &&
                        Client.ClientData.GalaxyData.SelectedStar != Client.ClientData.GalaxyData.PlayerStatusSelf.InStar)
                    {
                        MenuItem1.IsEnabled = false;
                        SelectedLabel.Text = $"{Strings.Label_Star} {Client.ClientData.GalaxyData.SelectedStar}";
                        UpdateTextBlock(MenuItem2, $"(2) {Strings.NavigateTo} {Client.ClientData.GalaxyData.SelectedStar}", Action.NavigateToStar,
                            !Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit, Client.ClientData.GalaxyData.SelectedStar);

                        // In orbit with no probe out, sending a probe is not offered. Otherwise
                        // item 3 sends or retargets a probe to the selected star.
                        if (Client.ClientData.GalaxyData.Probe == null && Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit)
                            UpdateTextBlock(MenuItem3, @"(3) " + Strings.SendProbe, Action.None, false);
                        else if (Client.ClientData.GalaxyData.SelectedStar > 0)
                            UpdateTextBlock(MenuItem3, $"(3) {Strings.SendProbeTo} {Client.ClientData.GalaxyData.SelectedStar}", Action.SendProbeTo, true);
                        else
                            UpdateTextBlock(MenuItem3, @"(3) " + Strings.SendProbe, Action.None, false);
                    }
                    else if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
                    {
                        // In a system, scanning is available. If no star was selected, the current
                        // star becomes the selection, so SendProbeTo below has a valid target.
                        MenuItem1.IsEnabled = true;

                        if (Client.ClientData.GalaxyData.SelectedStar <= 0)
                            Client.ClientData.GalaxyData.SelectedStar = Client.ClientData.GalaxyData.PlayerStatusSelf.InStar;
                        SelectedLabel.Text = $"{Strings.Label_Star} {Client.ClientData.GalaxyData.PlayerStatusSelf.InStar}";
                        // This overload changes only the text and enabled state. The Tag stays
                        // NavigateToStar from DrawScienceComputer, and SelectComputerOption
                        // recognises the sundive by this label.
                        UpdateTextBlock(MenuItem2, @"(2) " + Strings.Sundive, true);

                        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit && Client.ClientData.GalaxyData.Probe == null)
                            UpdateTextBlock(MenuItem3, @"(3) " + Strings.SendProbe, Action.None, false);
                        else
                            UpdateTextBlock(MenuItem3, $"(3) {Strings.SendProbeTo} {Client.ClientData.GalaxyData.SelectedStar}", Action.SendProbeTo, true);
                    }
                    else
                    {
                        // Not in starspace and no other star selected: the navigation and probe
                        // items are disabled. Item 2 keeps its Tag but loses any star number from
                        // its label.
                        SelectedLabel.Text = string.Empty;
                        MenuItem1.IsEnabled = false;
                        UpdateTextBlock(MenuItem2, @"(2) " + Strings.NavigateTo, false);
                        UpdateTextBlock(MenuItem3, @"(3) " + Strings.SendProbe, Action.None, false);
                    }

                    break;

                case ComputerMenuItem.ScienceProbes:
                    // The probe menu has to follow the probe's lifecycle, so item 1 flips between
                    // launch and recall.
                    SelectedLabel.Text = Strings.Probe;
                    SelectedLabel.Foreground = SEColors.LawnGreen.ToBrushColor();

                    if (Client.ClientData.GalaxyData.Probe == null)
                    {
                        // The cast assumes Tag is a MenuItemInfo, which DrawScienceProbesComputer
                        // set. Only the action is changed, so the item is not rebuilt on every
                        // tick.
                        MenuItem1.Text = @"(1) " + Strings.LaunchProbe;
                        ((MenuItemInfo)MenuItem1.Tag).Action = Action.LaunchProbeWithInput;
                        MenuItem2.IsEnabled = MenuItem3.IsEnabled = MenuItem4.IsEnabled = MenuItem5.IsEnabled = MenuItem6.IsEnabled = MenuItem7.IsEnabled = false;
                        // Without a probe, only launching makes sense, and it is allowed only when
                        // not in orbit. The other probe commands (2 to 7) are disabled.
                        MenuItem1.IsEnabled = !Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit;
                    }
                    else
                    {
                        MenuItem1.Text = @"(1) " + Strings.RecallProbe;
                        ((MenuItemInfo)MenuItem1.Tag).Action = Action.RecallProbe;
                        MenuItem2.IsEnabled = MenuItem3.IsEnabled = MenuItem4.IsEnabled = MenuItem5.IsEnabled = MenuItem6.IsEnabled = true;
                        // With a probe out, items 2 to 6 are enabled, and the probe's system scan
                        // (item 7) only while the probe is in starspace.
                        MenuItem7.IsEnabled = Client.ClientData.GalaxyData.Probe.InStarspace;
                    }

                    break;

                case ComputerMenuItem.ScienceSystemScan:
                    // The label follows _scanSystem, which may change while this menu is shown.
                    SelectedLabel.Text = $"{Strings.Label_Star} {_scanSystem}";
                    SelectedLabel.Foreground = SEColors.LawnGreen.ToBrushColor();

                    // If the scanned star is the one the player is in, item 2 becomes a sundive.
                    // It keeps its NavigateToStar Tag, whose ObjectData was set to _scanSystem
                    // when drawn. Otherwise it navigates there, enabled only out of orbit.
                    if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStar == _scanSystem)
                        UpdateTextBlock(MenuItem2, $"(2) {Strings.SundiveTo} {_scanSystem}", true);
                    else
                        UpdateTextBlock(MenuItem2, $"(2) {Strings.NavigateTo} {_scanSystem}", Action.NavigateToStar,
                            !Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit, _scanSystem);

                    // Surveys (item 5) need eyes in the system: either the player or the probe
                    // must be in the scanned star.
                    MenuItem5.IsEnabled = Client.ClientData.GalaxyData.PlayerStatusSelf.InStar == _scanSystem ||
                                          (Client.ClientData.GalaxyData.Probe != null &&
                                           Client.ClientData.GalaxyData.Probe.InStar == _scanSystem);

                    // DrawScienceSystemScanComputer writes nothing when the star has no library on
                    // file, leaving item 1 empty. In that case this falls back to the science
                    // computer.
                    if (MenuItem1.Text.Length == 0)
                        DrawComputer(ComputerMenuItem.ScienceComputer);

                    break;

                case ComputerMenuItem.ScienceSelectedPlanet:
                    // No planet selected: the items keep whatever DrawScienceSystemSelectedPlanet
                    // left.
                    if (Client.ClientData.GalaxyData.SelectedPlanet != null)
                    {
                        var menuitem = MenuItem1.Tag as MenuItemInfo;
                        // Refreshes only when MenuItem1's stored planet is not the same object as
                        // SelectedPlanet (object operands compare by reference), so a new
                        // selection is redrawn once rather than on every tick. The Tag actions are
                        // kept, and only their ObjectData is replaced.
                        if (menuitem != null &&
                            menuitem.ObjectData != Client.ClientData.GalaxyData.SelectedPlanet)
                        {
                            SelectedLabel.Text = Strings.Label_Planet + " " + Client.ClientData.GalaxyData.SelectedPlanet.PlanetId;
                            SelectedLabel.Foreground = SEColors.LawnGreen.ToBrushColor();
                            MenuItem1.Text = @"(1) " + Strings.GeologyOf + @" " + Client.ClientData.GalaxyData.SelectedPlanet.PlanetId;
                            ((MenuItemInfo)MenuItem1.Tag).ObjectData = Client.ClientData.GalaxyData.SelectedPlanet;
                            MenuItem2.Text = @"(2) " + Strings.SurveyOf + @" " + Client.ClientData.GalaxyData.SelectedPlanet.PlanetId;
                            ((MenuItemInfo)MenuItem2.Tag).ObjectData = Client.ClientData.GalaxyData.SelectedPlanet;
                            // A survey is possible when the player or the probe is in the planet's
                            // star.
                            MenuItem2.IsEnabled = Client.ClientData.GalaxyData.PlayerStatusSelf.InStar == Client.ClientData.GalaxyData.SelectedPlanet.StarId ||
                                                  (Client.ClientData.GalaxyData.Probe != null &&
                                                   Client.ClientData.GalaxyData.Probe.InStar == Client.ClientData.GalaxyData.SelectedPlanet.StarId);
                            MenuItem3.Text = @"(3) " + Strings.NavigateTo + @" " + Client.ClientData.GalaxyData.SelectedPlanet.PlanetId;
                            // Navigating to a planet needs the player in that star and not already
                            // at that planet. For example, in star 7 on planet b, planet 7c
                            // enables the item and planet 7b disables it.
                            MenuItem3.IsEnabled = Client.ClientData.GalaxyData.PlayerStatusSelf.InStar ==
                                                  Client.ClientData.GalaxyData.SelectedPlanet.StarId &&
                                                  Client.ClientData.GalaxyData.PlayerStatusSelf.OnPlanet !=
                                                  Client.ClientData.GalaxyData.SelectedPlanet.PlanetLetter.ToPlanetLetterChar();
                        }
                    }

                    break;

                case ComputerMenuItem.CommandComputer:
                    SelectedLabel.Text = string.Empty;
                    // If either shield is below what is available, item 4 raises. Only when both
                    // are fully up does it drop. Example: fore 50 of 100 and aft 80 of 80 gives
                    // Raise.
                    if (Client.ClientData.GalaxyData.PlayerStatusSelf.ShieldForeActive < Client.ClientData.GalaxyData.PlayerStatusSelf.ShieldForeAvailable ||
                        Client.ClientData.GalaxyData.PlayerStatusSelf.ShieldAftActive < Client.ClientData.GalaxyData.PlayerStatusSelf.ShieldAftAvailable)
                        UpdateTextBlock(MenuItem4, @"(4) " + Strings.RaiseShields, Action.RaiseShields);
                    else
                        UpdateTextBlock(MenuItem4, @"(4) " + Strings.DropShields, Action.DropShields);
                    break;
            }
        }
        catch (Exception ex)
        {
            // Throttles reports: the same message within 30 seconds is swallowed. Since this runs
            // about 60 times a second, a fault that repeats on every tick would otherwise send a
            // report each tick. A different message is reported at once.
            if (_lastErrorDateTime > DateTimeOffset.UtcNow.AddSeconds(-30) && ex.Message == _lastExceptionMessage)
                return Task.CompletedTask;

            _lastErrorDateTime = DateTimeOffset.UtcNow;
            _lastExceptionMessage = ex.Message;
            // The selected menu goes into the report context, so the failing branch can be
            // identified.
            Client.ClientData.FlightServiceClient.SendErrorReport(ex.ToString(), $@"UpdateComputerMenu - {_lastSelectedComputer}");
        }

        return Task.CompletedTask;
    }

    public Task DrawComputer(ComputerMenuItem computerMenu)
    {
        // Redrawing the menu already shown is skipped. This also stops loops, because
        // UpdateComputerMenu can call back into DrawComputer.
        if (computerMenu == _lastSelectedComputer)
            return Task.CompletedTask;
        // Every item is emptied, re-enabled and untagged first, so nothing from the previous menu
        // survives on items the new menu does not write.
        ClearComputer();

        // Each case highlights its button without asking it to redraw (redrawComputer false).
        // SelectComputerIcon would otherwise call DrawComputer again while _lastSelectedComputer
        // still holds the old menu, which would recurse without end.
        switch (computerMenu)
        {
            case ComputerMenuItem.OperationsComputer:
                SelectComputerIcon(OperationsButton, false);
                DrawOperationsComputer();
                break;

            case ComputerMenuItem.CommandComputer:
                SelectComputerIcon(CommandButton, false);
                DrawCommandComputer();
                break;

            case ComputerMenuItem.TacticalComputer:
                SelectComputerIcon(TacticalButton, false);
                DrawTacticalComputer();
                break;

            case ComputerMenuItem.TacticalProjectile:
                SelectComputerIcon(TacticalButton, false);
                DrawTacticalProjectileComputer();
                break;

            case ComputerMenuItem.ScienceComputer:
                SelectComputerIcon(ScienceButton, false);
                DrawScienceComputer();
                break;

            case ComputerMenuItem.OperationsAttack:
                SelectComputerIcon(OperationsButton, false);
                DrawOperationsAttackComputer();
                break;

            case ComputerMenuItem.OperationsDrydock:
                SelectComputerIcon(OperationsButton, false);
                DrawOperationsDrydockComputer();
                break;

            case ComputerMenuItem.OperationsChangeShip:
                SelectComputerIcon(OperationsButton, false);
                DrawOperationsChangeShipComputer();
                break;

            case ComputerMenuItem.CommandRadio:
                SelectComputerIcon(CommandButton, false);
                DrawCommandRadioComputer();
                break;

            case ComputerMenuItem.ScienceSystemScan:
                SelectComputerIcon(ScienceButton, false);
                DrawScienceSystemScanComputer();
                break;

            case ComputerMenuItem.ScienceSystemScanGeology:
                SelectComputerIcon(ScienceButton, false);
                DrawScienceSystemScanGeologyComputer();
                break;

            case ComputerMenuItem.ScienceSystemScanSurvey:
                SelectComputerIcon(ScienceButton, false);
                DrawScienceSystemScanSurveyComputer();
                break;

            case ComputerMenuItem.ScienceProbes:
                SelectComputerIcon(ScienceButton, false);
                DrawScienceProbesComputer();
                break;

            case ComputerMenuItem.ScienceSelectAPlanet:
                SelectComputerIcon(ScienceButton, false);
                DrawScienceSystemSelectAPlanet();
                break;

            case ComputerMenuItem.ScienceSelectedPlanet:
                SelectComputerIcon(ScienceButton, false);
                DrawScienceSystemSelectedPlanet();
                break;

            // Main and any unlisted value highlight no button and show the main menu.
            default:
                SelectComputerIcon(null, false);
                DrawMainComputer();
                break;
        }

        // Only items that the Draw method gave text become visible. The rest stay collapsed from
        // ClearComputer.
        ShowComputer();
        // Set before the update so UpdateComputerMenu's switch sees the new menu. When a Draw
        // method redirected (tactical to projectile), this overwrites the inner call's value, and
        // the update below redirects again, leaving TacticalProjectile in the end.
        _lastSelectedComputer = computerMenu;
        // Applies live enabled states immediately instead of waiting up to one timer tick.
        UpdateComputerMenu();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Changes only text and enabled state and leaves the Tag, and so the item's action, untouched.
    /// A null control, for example when FindName found no such item, is ignored.
    /// </summary>
    private static Task UpdateTextBlock(TextBlock textBlock, string content, bool enabled)
    {
        if (textBlock != null)
        {
            textBlock.Text = content;
            textBlock.IsEnabled = enabled;
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Replaces the Tag with a fresh MenuItemInfo, dropping any previous ObjectData, but leaves
    /// IsEnabled as it was.
    /// </summary>
    private static Task UpdateTextBlock(TextBlock textBlock, string content, Action action)
    {
        if (textBlock != null)
        {
            textBlock.Text = content;
            textBlock.Tag = new MenuItemInfo(action);
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// The ObjectData is attached after the Tag is replaced, so the payload lands on the new
    /// MenuItemInfo.
    /// </summary>
    private static Task UpdateTextBlock(TextBlock textBlock, string content, Action action, object objectData)
    {
        if (textBlock != null)
        {
            UpdateTextBlock(textBlock, content, action);
            ((MenuItemInfo)textBlock.Tag).ObjectData = objectData;
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Sets action and enabled state together. The Tag is still rebuilt, so ObjectData is cleared.
    /// </summary>
    private static Task UpdateTextBlock(TextBlock textBlock, string content, Action action, bool enabled)
    {
        if (textBlock != null)
        {
            UpdateTextBlock(textBlock, content, action);
            textBlock.IsEnabled = enabled;
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// The full form: text, action, enabled state and payload, applied in that order through the
    /// narrower overloads.
    /// </summary>
    private static Task UpdateTextBlock(TextBlock textBlock, string content, Action action, bool enabled, object objectData)
    {
        if (textBlock != null)
        {
            UpdateTextBlock(textBlock, content, action, enabled);
            ((MenuItemInfo)textBlock.Tag).ObjectData = objectData;
        }

        return Task.CompletedTask;
    }

    private void ClearComputer()
    {
        // Only TextBlocks directly inside ComputerStackPanel count as menu items.
        foreach (var textBlock in ComputerStackPanel.Children.OfType<TextBlock>())
        {
            textBlock.Visibility = Visibility.Collapsed;
            textBlock.Text = string.Empty;
            // Re-enabling everything here is what makes items enabled by default.
            // UpdateComputerMenu then only has to disable what does not apply.
            textBlock.IsEnabled = true;
            textBlock.Tag = null;
        }
    }

    /// <summary>
    /// All is used only to walk the sequence. The lambda always returns true, so every item with
    /// non-blank text is made visible.
    /// </summary>
    private void ShowComputer() =>
        (from tb in ComputerStackPanel.Children.OfType<TextBlock>() where !string.IsNullOrWhiteSpace(tb.Text) select tb)
        .All(textBlock =>
        {
            textBlock.Visibility = Visibility.Visible;
            return true;
        });

    /// <summary>
    /// This method is supported because
    /// (1) the fonts are different between the buttons causing errors in centering
    /// (2) we want the ability to only select the icons but not redraw for certain cases
    /// </summary>
    /// <param name="icon">The icon to select</param>
    private Task SelectComputerIcon(FrameworkElement? icon, bool redrawComputer = true)
    {
        // Every button is reset to the unselected style first, so at most the one button picked
        // below shows as selected.
        foreach (var control in ComputerButtons.Children.OfType<FrameworkElement>())
        {
            control.Style = Resources["BlueCommandButton"] as Style;
        }
        
        // A null icon, or one that is not among the computer buttons, means the main computer.
        // Only the title changes, and nothing is redrawn.
        if (icon == null || !ComputerButtons.Children.Contains(icon))
        {
            // Skipped before the control is loaded, because Client is found by walking up to the
            // parent client.
            if (IsLoaded)
                Client.UI.FlightCollection?.SetActiveComputerText(Strings.MainComputer);
            return Task.CompletedTask;
        }
        
        icon.Style = Resources["BlueCommandButtonSelected"] as Style;
        // Matched by control name, so renaming a button in the XAML silently drops it from this
        // switch.
        switch (icon.Name)
        {
            case @"OperationsButton":
                if (redrawComputer)
                    DrawComputer(ComputerMenuItem.OperationsComputer);
                Client.UI.FlightCollection.SetActiveComputerText(Strings.OperationsComputer);
                break;

            case @"TacticalButton":
                if (redrawComputer)
                    DrawComputer(ComputerMenuItem.TacticalComputer);

                Client.UI.FlightCollection.SetActiveComputerText(Strings.TacticalComputer);
                break;

            case @"CommandButton":
                if (redrawComputer)
                    DrawComputer(ComputerMenuItem.CommandComputer);

                Client.UI.FlightCollection.SetActiveComputerText(Strings.CommandComputer);
                break;
            
            case @"ScienceButton":
                if (redrawComputer)
                    DrawComputer(ComputerMenuItem.ScienceComputer);
                Client.UI.FlightCollection.SetActiveComputerText(Strings.ScienceComputer);
                break;
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Each main item carries the action that draws its computer.
    /// </summary>
    private Task DrawMainComputer()
    {
        UpdateTextBlock(MenuItem1, @"(1) " + Strings.OperationsComputer, Action.OperationsComputer);
        UpdateTextBlock(MenuItem2, @"(2) " + Strings.CommandComputer, Action.CommandComputer);
        UpdateTextBlock(MenuItem3, @"(3) " + Strings.TacticalComputer, Action.TacticalComputer);
        UpdateTextBlock(MenuItem4, @"(4) " + Strings.ScienceComputer, Action.ScienceComputer);
        return Task.CompletedTask;
    }

    private Task DrawOperationsComputer()
    {
        // A placeholder disabled with Action.None. UpdateComputerMenu replaces the text, action
        // and enabled state depending on planet ownership.
        UpdateTextBlock(MenuItem1, @"(1) Colonize/Abandon/Attack Planet", Action.None, false);
        UpdateTextBlock(MenuItem2, @"(2) " + Strings.BaseInventory + @" Base Inventory", Action.BaseInventory);
        UpdateTextBlock(MenuItem3, @"(3) " + Strings.Drydock, Action.DrydockMenu);
        // Scoop is drawn enabled. UpdateComputerMenu disables it unless the orbited planet is
        // colonizable and has hydrogen.
        UpdateTextBlock(MenuItem4, @"(4) " + Strings.ScoopFuel, Action.ScoopFuel);
        UpdateTextBlock(MenuItem5, @"(5) " + Strings.ViewGalaxyInformation, Action.GalaxyInfo);
        UpdateTextBlock(MenuItem6, @"(6) " + Strings.EnterRadioRoom, Action.EnterRadioRoom);
        UpdateTextBlock(MenuItem7, @"(7) " + Strings.ExitToMenus, Action.ExitToMenu);
        UpdateTextBlock(MenuItem8, @"(8) " + Strings.MainComputer, Action.MainComputer);
        return Task.CompletedTask;
    }

    private Task DrawScienceComputer()
    {
        UpdateTextBlock(MenuItem1, @"(1) " + Strings.ScanSystem, Action.ScanSystem);
        UpdateTextBlock(MenuItem2, @"(2) " + Strings.NavigateTo, Action.NavigateToStar);
        UpdateTextBlock(MenuItem3, @"(3) " + Strings.SendProbe, Action.SendProbeTo);
        UpdateTextBlock(MenuItem4, @"(4) " + Strings.Probes, Action.Probes);
        UpdateTextBlock(MenuItem5, @"(5) " + Strings.SystemLibrary, Action.SystemLibrary);
        UpdateTextBlock(MenuItem6, @"(6) " + Strings.PlanetLibrary, Action.PlanetLibrary);
        UpdateTextBlock(MenuItem7, @"(7) " + Strings.ShowShipsPlanets, Action.ShowShipsPlanets);
        UpdateTextBlock(MenuItem8, @"(8) " + Strings.FindStar, Action.FindStar);
        UpdateTextBlock(MenuItem9, @"(9) " + Strings.MainComputer, Action.MainComputer);
        return Task.CompletedTask;
    }

    private Task DrawCommandComputer()
    {
        UpdateTextBlock(MenuItem1, @"(1) " + Strings.ShipStatus, Action.ShipStatus);
        UpdateTextBlock(MenuItem2, @"(2) " + Strings.ShipInformation, Action.ShipInformation);
        UpdateTextBlock(MenuItem3, @"(3) " + Strings.SearchForShips, Action.SearchForShips);
        // A placeholder. UpdateComputerMenu turns it into raise or drop from the shield values.
        UpdateTextBlock(MenuItem4, @"(4) Drop/Raise Shields", Action.None);
        UpdateTextBlock(MenuItem5, @"(5) " + Strings.SelfDestruct, Action.SelfDestruct);
        UpdateTextBlock(MenuItem6, @"(6) " + Strings.ListBases, Action.ListBases);
        UpdateTextBlock(MenuItem7, @"(7) " + Strings.ShowShipsInFlight, Action.ShowShipsInFlight);
        UpdateTextBlock(MenuItem8, @"(8) " + Strings.Radio, Action.Radio);
        UpdateTextBlock(MenuItem9, @"(9) " + Strings.MainComputer, Action.MainComputer);
        return Task.CompletedTask;
    }

    private Task DrawTacticalComputer()
    {
        // Projectile targets use the other tactical menu. The nested DrawComputer does the full
        // draw, so this method stops here.
        if (Client.ClientData.GalaxyData.SelectedShip?.Class > 0)
        {
            DrawComputer(ComputerMenuItem.TacticalProjectile);
            return Task.CompletedTask;
        }

        // Shows the short Id. The UpdateComputerMenu pass that follows replaces it with the long
        // form from ToStringLong.
        SelectedLabel.Text = Client.ClientData.GalaxyData.SelectedShip != null
            ? $"{Strings.Label_Target} {Client.ClientData.GalaxyData.SelectedShip.Id}"
            : string.Empty;
        SelectedLabel.Foreground = SEColors.Red.ToBrushColor();

        UpdateTextBlock(MenuItem1, @"(1) " + Strings.TargetInformation, Action.TargetInformation);
        // A placeholder for lock, fire or torpedo, chosen by UpdateComputerMenu from starspace and
        // lock state.
        UpdateTextBlock(MenuItem2, @"(2) Lock/Fire Lasers/Torpedo", Action.None);
        UpdateTextBlock(MenuItem3, @"(3) " + Strings.LaunchMissile, Action.LaunchMissile);
        UpdateTextBlock(MenuItem4, @"(4) " + Strings.LaunchSalvo, Action.LaunchSalvo);
        UpdateTextBlock(MenuItem5, @"(5) " + Strings.FaceForward, Action.FaceForward);
        UpdateTextBlock(MenuItem6, @"(6) " + Strings.FaceAft, Action.FaceAft);
        UpdateTextBlock(MenuItem7, @"(7) " + Strings.FaceStarboard, Action.FaceStarboard);
        UpdateTextBlock(MenuItem8, @"(8) " + Strings.FacePort, Action.FacePort);
        UpdateTextBlock(MenuItem9, @"(9) " + Strings.MainComputer, Action.MainComputer);
        return Task.CompletedTask;
    }

    /// <summary>
    /// A smaller tactical menu for projectile targets: no facing commands, but item 5 targets the
    /// parent ship.
    /// </summary>
    private Task DrawTacticalProjectileComputer()
    {
        SelectedLabel.Text = Client.ClientData.GalaxyData.SelectedShip != null
            ? $"{Strings.Label_Target} {Client.ClientData.GalaxyData.SelectedShip.Id}"
            : string.Empty;
        SelectedLabel.Foreground = SEColors.Red.ToBrushColor();

        UpdateTextBlock(MenuItem1, @"(1) " + Strings.TargetInformation, Action.TargetInformation);
        UpdateTextBlock(MenuItem2, @"(2) Lock/Fire Lasers/Torpedo", Action.None);
        UpdateTextBlock(MenuItem3, @"(3) " + Strings.LaunchMissile, Action.LaunchMissile);
        UpdateTextBlock(MenuItem4, @"(4) " + Strings.LaunchSalvo, Action.LaunchSalvo);
        // TargetParentShip re-targets by the selected projectile's Id and returns to the ship
        // menu.
        UpdateTextBlock(MenuItem5, @"(5) " + Strings.TargetParentShip, Action.TargetParentShip);
        UpdateTextBlock(MenuItem6, @"(6) " + Strings.MainComputer, Action.MainComputer);
        return Task.CompletedTask;
    }

    /// <summary>
    /// The attack submenu reached from item 1 of the operations computer. Item 5 goes back there.
    /// </summary>
    private Task DrawOperationsAttackComputer()
    {
        UpdateTextBlock(MenuItem1, @"(1) " + Strings.TransferCommand, Action.TransferCommand);
        UpdateTextBlock(MenuItem2, @"(2) " + Strings.TacticalAnalysis, Action.TacticalAnalysis);
        UpdateTextBlock(MenuItem3, @"(3) " + Strings.OribalAssault_ATT_, Action.OrbitalAssault);
        UpdateTextBlock(MenuItem4, @"(4) " + Strings.GroundAssault_OCC_, Action.GroundAssault);
        UpdateTextBlock(MenuItem5, @"(5) " + Strings.OperationsComputer, Action.OperationsComputer);
        return Task.CompletedTask;
    }

    /// <summary>
    /// The drydock submenu: repair, load each kind of stock, change ships. Item 9 goes back to
    /// operations.
    /// </summary>
    private Task DrawOperationsDrydockComputer()
    {
        UpdateTextBlock(MenuItem1, @"(1) " + Strings.RepairShip, Action.DrydockRepairShip);
        UpdateTextBlock(MenuItem2, @"(2) " + Strings.TransferProbes, Action.DrydockProbes);
        UpdateTextBlock(MenuItem3, @"(3) " + Strings.TransferMissiles, Action.DrydockMissiles);
        UpdateTextBlock(MenuItem4, @"(4) " + Strings.TransferTorpedoes, Action.DrydockTorpedoes);
        UpdateTextBlock(MenuItem5, @"(5) " + Strings.TransferFighters, Action.DrydockFighters);
        UpdateTextBlock(MenuItem6, @"(6) " + Strings.TransferTroops, Action.DrydockTroops);
        UpdateTextBlock(MenuItem7, @"(7) " + Strings.TransferGuns, Action.DrydockGuns);
        UpdateTextBlock(MenuItem8, @"(8) " + Strings.ChangeShips, Action.DrydockShipMenu);
        UpdateTextBlock(MenuItem9, @"(9) " + Strings.OperationsComputer, Action.OperationsComputer);
        return Task.CompletedTask;
    }

    private Task DrawOperationsChangeShipComputer()
    {
        // Only active entries of the Ship class are offered as replacement ships.
        var stock = Client.ClientData.GalaxyData.GalaxyShips.Where(sc => sc is { Class: Common.FlightService.ShipBaselineClass.Ship, Active: true });

        var menuItem = 1;

        // Items are numbered in list order from 1. Example: three ships fill items 1 to 3, and
        // item 4 returns to drydock. Each ship's ShortName is the payload sent by DrydockShip.
        foreach (var ship in stock)
        {
            UpdateTextBlock((TextBlock?)FindName($@"MenuItem{menuItem}"), $@"({menuItem}) {ship.LongName}", Action.DrydockShip, ship.ShortName);
            menuItem++;
        }

        // The back item always sits right after the last ship. With no ships it becomes item 1.
        UpdateTextBlock((TextBlock?)FindName($@"MenuItem{menuItem}"), $@"({menuItem}) {Strings.Drydock}", Action.DrydockMenu);

        return Task.CompletedTask;
    }

    private Task DrawCommandRadioComputer()
    {
        UpdateTextBlock(MenuItem1, @"(1) " + Strings.TuneRadioChannel, Action.Tune);
        UpdateTextBlock(MenuItem2, @"(2) " + Strings.SendSecureMessage, Action.SendSecureMessage);
        UpdateTextBlock(MenuItem3, @"(3) " + Strings.Mute, Action.Mute);
        UpdateTextBlock(MenuItem4, @"(4) " + Strings.Unmute, Action.Unmute);
        UpdateTextBlock(MenuItem5, @"(5) " + Strings.ListMuted, Action.ListMuted);
        // Drawn disabled, and its action does nothing in SelectComputerOption.
        UpdateTextBlock(MenuItem6, @"(6) " + Strings.PageGuardian, Action.PageGuardian, false);
        UpdateTextBlock(MenuItem7, @"(7) " + Strings.CommandComputer, Action.CommandComputer);
        return Task.CompletedTask;
    }

    private Task DrawScienceSystemScanComputer()
    {
        // The scan menu is drawn only when a library for the star is on file. Otherwise no item is
        // written, which UpdateComputerMenu detects by MenuItem1 being empty and answers by
        // falling back to the science computer.
        if (Client.ClientData.GalaxyData.SystemLibraryList.SystemLibraries.ContainsKey(_scanSystem))
        {
            UpdateTextBlock(MenuItem1, $"(1) {Strings.LibraryOf} {_scanSystem}", Action.SystemGeology);
            // Carries the star id so NavigateToStar targets this star, and so the sundive relabel
            // in UpdateComputerMenu keeps the right target.
            UpdateTextBlock(MenuItem2, @"(2) " + Strings.NavigateTo, Action.NavigateToStar, _scanSystem);
            UpdateTextBlock(MenuItem3, @"(3) " + Strings.SelectPlanet, Action.SelectPlanet);
            UpdateTextBlock(MenuItem4, @"(4) " + Strings.SystemGeologies, Action.GeologyLibrary);
            UpdateTextBlock(MenuItem5, @"(5) " + Strings.SystemSurveys, Action.SurveyLibrary);
            UpdateTextBlock(MenuItem6, @"(6) " + Strings.ScienceComputer, Action.ScienceComputer);
        }
        else
            Client.AddInfoText($"{Strings.SystemLibrary} {_scanSystem} {Strings.NotOnFile.ToLower()}.", SEColors.Yellow);

        return Task.CompletedTask;
    }

    private Task DrawScienceSystemScanGeologyComputer()
    {
        // Item 1 goes back to the scan menu and carries the star id, so ScanSystem keeps scanning
        // the same star.
        UpdateTextBlock(MenuItem1, @"(1) " + Strings.SystemScan, Action.ScanSystem, _scanSystem);
        Client.ClientData.GalaxyData.SystemLibraryList.SystemLibraries.TryGetValue(_scanSystem, out var systemLib);
        var menuItem = 2;
        // Planets fill items from 2 on. Example: three planets use items 2 to 4, the survey link
        // is item 5 and the back item is item 6.
        if (systemLib != null)
            foreach (var ps in systemLib.Planets)
            {
                UpdateTextBlock((TextBlock?)FindName($@"MenuItem{menuItem}"), $@"({menuItem}) {Strings.GeologyOf} {ps.PlanetId}", Action.GeologyPlanet, ps);
                menuItem++;
            }

        // The survey link is enabled only when the player or the probe is in the scanned star, the
        // same rule as item 5 of the scan menu.
        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStar == _scanSystem ||
            (Client.ClientData.GalaxyData.Probe != null && Client.ClientData.GalaxyData.Probe.InStar == _scanSystem))
            UpdateTextBlock((TextBlock?)FindName($@"MenuItem{menuItem}"), $@"({menuItem}) {Strings.SurveyPlanets}", Action.SurveyLibrary, true);
        else
            UpdateTextBlock((TextBlock?)FindName($@"MenuItem{menuItem}"), $@"({menuItem}) {Strings.SurveyPlanets}", Action.SurveyLibrary, false);
        
        menuItem++;
        UpdateTextBlock((TextBlock?)FindName($@"MenuItem{menuItem}"), $@"({menuItem}) {Strings.ScienceComputer}", Action.ScienceComputer);

        return Task.CompletedTask;
    }

    private Task DrawScienceSystemScanSurveyComputer()
    {
        // Mirrors the geology menu, but each planet's item requests a survey of that planet.
        // Example: two planets take items 2 and 3, geology is 4 and back is 5.
        UpdateTextBlock(MenuItem1, @"(1) " + Strings.SystemScan, Action.ScanSystem, _scanSystem);
        Client.ClientData.GalaxyData.SystemLibraryList.SystemLibraries.TryGetValue(_scanSystem, out var systemLib);
        var menuItem = 2;
        if (systemLib != null)
            foreach (var ps in systemLib.Planets)
            {
                UpdateTextBlock((TextBlock?)FindName($@"MenuItem{menuItem}"), $@"({menuItem}) {Strings.Survey} {ps.PlanetId}", Action.SurveyPlanet, ps);
                menuItem++;
            }

        UpdateTextBlock((TextBlock?)FindName($@"MenuItem{menuItem}"), $@"({menuItem}) {Strings.SystemGeologies}", Action.GeologyLibrary);
        menuItem++;
        UpdateTextBlock((TextBlock?)FindName($@"MenuItem{menuItem}"), $@"({menuItem}) {Strings.ScienceComputer}", Action.ScienceComputer);

        return Task.CompletedTask;
    }

    private Task DrawScienceSystemSelectAPlanet()
    {
        // Planets start at item 1 here. Choosing one stores it as the selected planet and opens
        // the selected-planet menu.
        Client.ClientData.GalaxyData.SystemLibraryList.SystemLibraries.TryGetValue(_scanSystem, out var systemLib);
        var menuItem = 1;
        if (systemLib != null)
            foreach (var ps in systemLib.Planets)
            {
                UpdateTextBlock((TextBlock?)FindName($@"MenuItem{menuItem}"), $@"({menuItem}) {Strings.SelectPlanet} {ps.PlanetId}", Action.SelectedPlanet, ps);
                menuItem++;
            }

        UpdateTextBlock((TextBlock?)FindName($@"MenuItem{menuItem}"), $@"({menuItem}) {Strings.ScienceComputer}", Action.ScienceComputer);

        return Task.CompletedTask;
    }

    private Task DrawScienceSystemSelectedPlanet()
    {
        // With no planet selected, nothing is written, so the menu shows no items.
        if (Client.ClientData.GalaxyData.SelectedPlanet == null)
            return Task.CompletedTask;

        SelectedLabel.Text = Strings.Label_Planet + " " + Client.ClientData.GalaxyData.SelectedPlanet.PlanetId;
        SelectedLabel.Foreground = SEColors.LawnGreen.ToBrushColor();
        UpdateTextBlock(MenuItem1, @"(1) " + Strings.GeologyOf + @" " + Client.ClientData.GalaxyData.SelectedPlanet.PlanetId, Action.GeologyPlanet, Client.ClientData.GalaxyData.SelectedPlanet);

        // A survey needs the player or the probe in the planet's star. The planet travels as
        // ObjectData either way.
        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStar == Client.ClientData.GalaxyData.SelectedPlanet.StarId ||
            (Client.ClientData.GalaxyData.Probe != null && Client.ClientData.GalaxyData.Probe.InStar == Client.ClientData.GalaxyData.SelectedPlanet.StarId))
            UpdateTextBlock(MenuItem2, @"(2) " + Strings.SurveyOf + @" " + Client.ClientData.GalaxyData.SelectedPlanet.PlanetId, Action.SurveyPlanet, true, Client.ClientData.GalaxyData.SelectedPlanet);
        else
            UpdateTextBlock(MenuItem2, @"(2) " + Strings.SurveyOf + @" " + Client.ClientData.GalaxyData.SelectedPlanet.PlanetId, Action.SurveyPlanet,
                false, Client.ClientData.GalaxyData.SelectedPlanet);

        // Navigation to the planet is offered only within the same star and when not already on
        // that planet.
        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStar == Client.ClientData.GalaxyData.SelectedPlanet.StarId &&
            Client.ClientData.GalaxyData.PlayerStatusSelf.OnPlanet != Client.ClientData.GalaxyData.SelectedPlanet.PlanetLetter.ToPlanetLetterChar())
            UpdateTextBlock(MenuItem3, @"(3) " + Strings.NavigateTo + @" " + Client.ClientData.GalaxyData.SelectedPlanet.PlanetId, Action.NavigateToPlanet, true);
        else
            UpdateTextBlock(MenuItem3, @"(3) " + Strings.NavigateTo + @" " + Client.ClientData.GalaxyData.SelectedPlanet.PlanetId, Action.NavigateToPlanet, false);

        UpdateTextBlock(MenuItem4, @"(4) " + Strings.ScienceComputer, Action.ScienceComputer);

        return Task.CompletedTask;
    }

    private Task DrawScienceProbesComputer()
    {
        // A placeholder label. UpdateComputerMenu sets launch or recall, and its action, on each
        // tick.
        UpdateTextBlock(MenuItem1, @"(1) Launch/Recall Probe", Action.None);
        UpdateTextBlock(MenuItem2, @"(2) " + Strings.ChangeTarget, Action.ProbeChangeTarget);
        UpdateTextBlock(MenuItem3, @"(3) " + Strings.ProbeStatus, Action.ProbeStatus);
        UpdateTextBlock(MenuItem4, @"(4) " + Strings.Stop, Action.ProbeStop);
        UpdateTextBlock(MenuItem5, @"(5) " + Strings.SensorSweep, Action.ProbeSearch);
        UpdateTextBlock(MenuItem6, @"(6) " + Strings.DestroyProbe, Action.ProbeDestroy);
        UpdateTextBlock(MenuItem7, @"(7) " + Strings.SystemScan, Action.ProbeSystemScan);
        UpdateTextBlock(MenuItem8, @"(8) " + Strings.ScienceComputer, Action.ScienceComputer);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Timer event to refresh the flight computer.
    /// </summary>
    private void TimerElapsed(object? sender, System.Timers.ElapsedEventArgs e) => UIThread.UISyncContext.Post(async _ =>
    {
        // Elapsed runs on a thread-pool thread for System.Timers.Timer, so the update is posted
        // through UIThread.UISyncContext instead of touching controls here. It also requires the
        // client to be at least in the flight state.
        if (Client is { ClientData.GeneralState: ClientGeneralState.Galaxy } &&
            Client.ClientData.GalaxyData.PlayerStatusSelf != null && Client.ClientData.State >= ClientState.Flight)
            await UpdateComputerMenu();
    }, null);

    #region --- Events ---

    /// <summary>
    /// Event handler for a click on one of the computer buttons.
    /// </summary>
    /// <param name="sender">Button control calling this.</param>
    private async void SelectComputerIcon(object sender, EventArgs e) => await SelectComputerIcon(sender as Button);

    /// <summary>
    /// Keyboard path: number n selects the control named MenuItem{n}. Unknown numbers and disabled
    /// items are ignored, the same as a click on a disabled item.
    /// </summary>
    public void SelectMenuOption(int numberPressed)
    {
        var control = (TextBlock?)FindName($@"MenuItem{numberPressed}");

        if (control == null)
            return;

        // The mouse event args are passed as null. SelectComputerOption does not read them.
        if (control.IsEnabled)
            SelectComputerOption(control, null!);
    }

    private async void SelectComputerOption(object sender, MouseButtonEventArgs e)
    {
        try
        {
            // Disabled items and items without a MenuItemInfo Tag, such as cleared ones, do
            // nothing.
            if (sender is not TextBlock { IsEnabled: true } textBlock || textBlock.Tag is not MenuItemInfo menuInfo)
                return;

            // Each case either draws another menu, opens a dialog, or sends a command string to
            // the server. Cancelled dialogs break out without sending anything.
            switch (menuInfo.Action)
            {
                case Action.CommandComputer:
                    await DrawComputer(ComputerMenuItem.CommandComputer);
                    break;

                case Action.TacticalComputer:
                    await DrawComputer(ComputerMenuItem.TacticalComputer);
                    break;

                case Action.ScienceComputer:
                    await DrawComputer(ComputerMenuItem.ScienceComputer);
                    break;

                case Action.Colonize:
                    // Sends a fixed command string. The server's reply, not this code, decides the
                    // outcome.
                    await Client.SendCommandToServer(@"EST", this);
                    break;

                case Action.AbandonPlanet:
                    // Abandoning is sent only after an explicit Yes. Any other answer breaks out.
                    if (InputDialog.Show(InputDialog.InputType.YesNo, Strings.VerifyAbandonPlanet, Strings.Label_Confirmation, true) != MessageBoxResult.Yes)
                        break;
                    await Client.SendCommandToServer(@"ABA", this);
                    break;

                case Action.AttackPlanetMenu:
                    await DrawComputer(ComputerMenuItem.OperationsAttack);
                    break;

                case Action.BaseInventory:
                    await Client.SendCommandToServer(@"INV", this);
                    break;

                case Action.ScoopFuel:
                    await Client.SendCommandToServer(@"SCO", this);
                    break;

                case Action.GalaxyInfo:
                    await Client.UpdateRightPanel(Client.ClientData.GalaxyData.SelectedGalaxy);
                    break;

                case Action.EnterRadioRoom:
                    await Client.SendCommandToServer(@"RAD", this);
                    break;

                case Action.ExitToMenu:
                    await Client.SendCommandToServer(@"END", this);
                    break;

                case Action.OperationsComputer:
                    await DrawComputer(ComputerMenuItem.OperationsComputer);
                    break;

                case Action.TransferCommand:
                    {
                        // The typed ship number is appended unchanged after the command word.
                        var dialog = new InputDialog(InputDialog.InputType.Text, Strings.TransferCommand, Strings.Label_EnterShipNumberToTransferCommandTo);
                        dialog.ShowDialog();
                        if (!dialog.Validated)
                            break;

                        await Client.SendCommandToServer(@"TRA " + dialog.Input.Text, this);
                        break;
                    }

                case Action.TacticalAnalysis:
                    await Client.SendCommandToServer(@"TRA", this);
                    break;

                case Action.OrbitalAssault:
                    {
                        // When the client is attack leader, the command goes without a fighter
                        // count. Otherwise the player is asked how many fighters to launch, with
                        // the fighter stock passed to the dialog.
                        if (Client.ClientData.GalaxyData.AttackLeader)
                        {
                            await Client.SendCommandToServer(@"ATT", this);
                            break;
                        }

                        // InputType.Attack with the current stock is passed so the dialog can
                        // bound the entry. The entered text is appended as typed.
                        var dialog = new InputDialog(InputDialog.InputType.Attack, Strings.Fighters, Strings.Label_EnterNumberOfFightersToLaunch,
                            Client.ClientData.GalaxyData.PlayerStatusSelf.StockFighter);
                        dialog.ShowDialog();
                        if (!dialog.Validated)
                            break;
                        
                        await Client.SendCommandToServer(@"ATT " + dialog.Input.Text, this);
                        break;
                    }

                case Action.GroundAssault:
                    {
                        var dialog = new InputDialog(InputDialog.InputType.Attack, Strings.Troops, Strings.Label_EnterNumberOfTroopsToLaunch,
                            Client.ClientData.GalaxyData.PlayerStatusSelf.StockTroops);
                        dialog.ShowDialog();
                        if (!dialog.Validated)
                            break;
                        
                        await Client.SendCommandToServer(@"OCC " + dialog.Input.Text, this);
                        break;
                    }

                case Action.DrydockMenu:
                    await DrawComputer(ComputerMenuItem.OperationsDrydock);
                    break;

                case Action.DrydockRepairShip:
                    await Client.SendCommandToServer(@"DRY REP", this);
                    break;

                case Action.DrydockProbes:
                    {
                        var fieldTitle = Strings.Probes;
                        var info = Strings.Label_EnterNumberOfProbesToLoad;
                        // Each drydock load dialog gets the current ship's maximum for that item,
                        // or 0 when no ship is known. The command joins kind and count with a
                        // comma, e.g. "DRY PRO,5".
                        var dialog = new InputDialog(InputDialog.InputType.Drydock, fieldTitle, info, Client.ClientData.GalaxyData.CurrentShip?.MaxProbe ?? 0);
                        dialog.ShowDialog();
                        if (!dialog.Validated)
                            break;

                        await Client.SendCommandToServer(@"DRY PRO," + dialog.Input.Text, this);
                        break;
                    }

                case Action.DrydockMissiles:
                    {
                        var fieldTitle = Strings.Missiles;
                        var info = Strings.Label_EnterNumberOfMissilesToLoad;
                        var dialog = new InputDialog(InputDialog.InputType.Drydock, fieldTitle, info, Client.ClientData.GalaxyData.CurrentShip?.MaxMissile ?? 0);
                        dialog.ShowDialog();
                        if (!dialog.Validated)
                            break;

                        await Client.SendCommandToServer(@"DRY MIS," + dialog.Input.Text, this);
                        break;
                    }

                case Action.DrydockTorpedoes:
                    {
                        var fieldTitle = Strings.Torpedoes;
                        var info = Strings.Label_EnterNumberOfTorpedoesToLoad;
                        var dialog = new InputDialog(InputDialog.InputType.Drydock, fieldTitle, info, Client.ClientData.GalaxyData.CurrentShip?.MaxTorpedo ?? 0);
                        dialog.ShowDialog();
                        if (!dialog.Validated)
                            break;

                        await Client.SendCommandToServer(@"DRY TOR," + dialog.Input.Text, this);
                        break;
                    }

                case Action.DrydockFighters:
                    {
                        var fieldTitle = Strings.Fighters;
                        var info = Strings.Label_EnterNumberOfFightersToLoad;
                        var dialog = new InputDialog(InputDialog.InputType.Drydock, fieldTitle, info, Client.ClientData.GalaxyData.CurrentShip?.MaxFighter ?? 0);
                        dialog.ShowDialog();
                        if (!dialog.Validated)
                            break;

                        await Client.SendCommandToServer(@"DRY FIG," + dialog.Input.Text, this);
                        break;
                    }

                case Action.DrydockTroops:
                    {
                        var fieldTitle = Strings.Troops;
                        var info = Strings.Label_EnterNumberOfTroopsToLoad;
                        var dialog = new InputDialog(InputDialog.InputType.Drydock, fieldTitle, info, Client.ClientData.GalaxyData.CurrentShip?.MaxTroop ?? 0);
                        dialog.ShowDialog();
                        if (!dialog.Validated)
                            break;

                        await Client.SendCommandToServer(@"DRY TRO," + dialog.Input.Text, this);
                        break;
                    }

                case Action.DrydockGuns:
                    {
                        var fieldTitle = Strings.Guns;
                        var info = Strings.Label_EnterNumberOfGunsToLoad;
                        var dialog = new InputDialog(InputDialog.InputType.Drydock, fieldTitle, info, Client.ClientData.GalaxyData.CurrentShip?.MaxGun ?? 0);
                        dialog.ShowDialog();
                        if (!dialog.Validated)
                            break;

                        await Client.SendCommandToServer(@"DRY GUN," + dialog.Input.Text, this);
                        break;
                    }

                case Action.DrydockShipMenu:
                    await DrawComputer(ComputerMenuItem.OperationsChangeShip);
                    break;

                case Action.DrydockShip:
                    {
                        // Changing ships asks for confirmation only when the hull is damaged, the
                        // current ship is not free, and the player is at a listed imperial base.
                        // The key is "star.planet"; for example star 42 on planet c gives "42.c".
                        if (Client.ClientData.GalaxyData.PlayerStatusSelf.HullDamage > 0 &&
                            Client.ClientData.GalaxyData.CurrentShip?.IsFree == false &&
                            Client.ClientData.GalaxyData.SelectedGalaxy.ImpList.Contains(
                                $@"{Client.ClientData.GalaxyData.PlayerStatusSelf.InStar}.{(char)Client.ClientData.GalaxyData.PlayerStatusSelf.OnPlanet}"))
                        {
                            var dialog = new InputDialog(InputDialog.InputType.YesNo, Strings.DamagedShip,
                                Strings.DiscardDamagedShipConfirmation);
                            dialog.ShowDialog();
                            if (!dialog.Validated)
                                break;

                            // The confirmed form appends ",Y" after the ship's ShortName. In all
                            // other cases only the name is sent.
                            await Client.SendCommandToServer(@"DRY " + menuInfo.ObjectData + @",Y", this);
                        }
                        else
                            await Client.SendCommandToServer(@"DRY " + menuInfo.ObjectData, this);

                        break;
                    }

                case Action.ScanSystem:
                    // The ObjectData must be a boxed int (the star id set by the geology and
                    // survey back items). Without it the current star is scanned, and with no
                    // current star _scanSystem keeps its old value.
                    if (menuInfo.ObjectData != null)
                        _scanSystem = (int)menuInfo.ObjectData;
                    else
                    {
                        if (Client.ClientData.GalaxyData.CurrentStar != null)
                            _scanSystem = Client.ClientData.GalaxyData.CurrentStar.Star.Id;
                    }
                    await DrawComputer(ComputerMenuItem.ScienceSystemScan);
                    break;

                case Action.NavigateToStar:
                    // A star id in ObjectData (from the science or scan menus) replaces
                    // _scanSystem. Without one, the NAV below uses whatever _scanSystem already
                    // holds.
                    if (menuInfo.ObjectData != null)
                        _scanSystem = (int)menuInfo.ObjectData;
                    // A sundive is recognised by the label text, so it depends on how
                    // Strings.Sundive and Strings.SundiveTo are worded.
                    if (textBlock.Text.EndsWith(@"Sundive") || textBlock.Text.StartsWith($"(2) {Strings.SundiveTo} "))
                    {
                        if (Client.ClientData.GalaxyData.CurrentStar != null)
                        {
                            // Declining the sundive returns before the command and the click
                            // sound.
                            if (InputDialog.Show(InputDialog.InputType.YesNo, Strings.SundiveConfirmation, Strings.Label_Confirmation, true) ==
                                MessageBoxResult.No)
                                return;

                            // A sundive always targets the star the player is in, whatever
                            // _scanSystem held.
                            _scanSystem = Client.ClientData.GalaxyData.CurrentStar.Star.Id;
                        }
                    }

                    await Client.SendCommandToServer($@"NAV {_scanSystem}", this);
                    break;

                case Action.SendProbeTo:
                    // Without a probe, this launches one toward the selected star. With one out,
                    // it retargets it using the comma form. Either way the probes menu opens next
                    // so its state can be followed.
                    if (Client.ClientData.GalaxyData.Probe == null)
                        await Client.SendCommandToServer($@"PRO {Client.ClientData.GalaxyData.SelectedStar}", this);
                    else
                        await Client.SendCommandToServer($@"PRO NAV,{Client.ClientData.GalaxyData.SelectedStar}", this);

                    await DrawComputer(ComputerMenuItem.ScienceProbes);
                    break;

                case Action.Probes:
                    await DrawComputer(ComputerMenuItem.ScienceProbes);
                    break;

                case Action.SystemLibrary:
                    {
                        var dialog = new InputDialog(InputDialog.InputType.Star, Strings.Label_EnterAStarSystemToLookup);
                        dialog.ShowDialog();
                        if (!dialog.Validated)
                            break;

                        // A non-numeric entry makes TryParse set _scanSystem to 0. The scan menu
                        // then draws only if a library is on file for that id.
                        int.TryParse(dialog.Input.Text, out _scanSystem);
                        await DrawComputer(ComputerMenuItem.ScienceSystemScan);
                        break;
                    }

                case Action.PlanetLibrary:
                    await Client.ClientData.GalaxyData.UI.PlanetLibrary.ShowPlanetLibrary();
                    break;

                case Action.FindStar:
                    await Client.ClientData.GalaxyData.UI.GalaxyMap.ShowFindStarDialog();
                    break;

                case Action.ShowShipsPlanets:
                    await Client.ClientData.GalaxyData.UI.GalaxyMap.ShowShipsPlanets();
                    break;

                case Action.LaunchProbeWithInput:
                    {
                        var dialog = new InputDialog(InputDialog.InputType.Star, Strings.Label_EnterStarToLaunchProbeTo);
                        dialog.ShowDialog();
                        if (!dialog.Validated)
                            break;

                        await Client.SendCommandToServer(@"PRO " + dialog.Input.Text, this);
                        break;
                    }
                
                case Action.RecallProbe:
                    await Client.SendCommandToServer(@"PRO", this);
                    break;

                case Action.ProbeChangeTarget:
                    {
                        var dialog = new InputDialog(InputDialog.InputType.Star, Strings.Label_EnterStarToLaunchProbeTo);
                        dialog.ShowDialog();
                        if (!dialog.Validated)
                            break;

                        await Client.SendCommandToServer(@"PRO NAV," + dialog.Input.Text, this);
                        break;
                    }

                case Action.ProbeStatus:
                    await Client.SendCommandToServer(@"PRO STA", this);
                    break;

                case Action.ProbeStop:
                    await Client.SendCommandToServer(@"PRO STO", this);
                    break;

                case Action.ProbeSearch:
                    await Client.SendCommandToServer(@"PRO SEA", this);
                    break;

                case Action.ProbeDestroy:
                    if (InputDialog.Show(InputDialog.InputType.YesNo, Strings.DestroyProbeConfirmation, Strings.Label_Confirmation, true) !=
                        MessageBoxResult.Yes)
                        break;

                    await Client.SendCommandToServer(@"PRO DES", this);
                    break;

                case Action.ProbeSystemScan:
                    // Scans the system the probe is in. With no probe, the previous _scanSystem is
                    // scanned.
                    if (Client.ClientData.GalaxyData.Probe != null)
                        _scanSystem = Client.ClientData.GalaxyData.Probe.InStar;
                    await DrawComputer(ComputerMenuItem.ScienceSystemScan);
                    break;

                case Action.SystemGeology:
                    // The right panel shows the system's library object. With none on file,
                    // nothing happens apart from the click sound.
                    Client.ClientData.GalaxyData.SystemLibraryList.SystemLibraries.TryGetValue(_scanSystem, out var systemLib);
                    if (systemLib == null)
                        break;

                    await Client.UpdateRightPanel(systemLib);
                    break;

                case Action.SelectPlanet:
                    await DrawComputer(ComputerMenuItem.ScienceSelectAPlanet);
                    break;

                case Action.GeologyPlanet:
                    if (menuInfo.ObjectData == null)
                        break;

                    await Client.UpdateRightPanel(menuInfo.ObjectData);
                    break;

                case Action.GeologyLibrary:
                    await DrawComputer(ComputerMenuItem.ScienceSystemScanGeology);
                    break;

                case Action.SurveyPlanet:
                    // The planet id from the stored PlanetStat is sent. Any other payload is
                    // ignored.
                    if (menuInfo.ObjectData is not PlanetStat surveyPlanet)
                        break;

                    await Client.SendCommandToServer($@"SUR {surveyPlanet.PlanetId}", this);
                    break;

                case Action.SurveyLibrary:
                    await DrawComputer(ComputerMenuItem.ScienceSystemScanSurvey);
                    break;

                case Action.SelectedPlanet:
                    // Selecting sets both the selection kind and the planet before the redraw,
                    // because DrawScienceSystemSelectedPlanet reads SelectedPlanet and draws
                    // nothing when it is null.
                    if (menuInfo.ObjectData is PlanetStat planet)
                    {
                        Client.ClientData.GalaxyData.SelectedItem = SelectedItem.Planet;
                        Client.ClientData.GalaxyData.SelectedPlanet = planet;
                    }
                    await DrawComputer(ComputerMenuItem.ScienceSelectedPlanet);
                    break;

                case Action.NavigateToPlanet:
                    if (Client.ClientData.GalaxyData.SelectedPlanet == null)
                        break;

                    await Client.SendCommandToServer($@"NAV {Client.ClientData.GalaxyData.SelectedPlanet.PlanetId}", this);
                    break;

                case Action.ShipStatus:
                    await Client.UpdateRightPanel(Client.ClientData.GalaxyData.PlayerStatusSelf);
                    break;

                case Action.ShipInformation:
                    await Client.SendCommandToServer(@"WHO", this);
                    break;

                case Action.SearchForShips:
                    await Client.SendCommandToServer(@"SEA", this);
                    break;

                case Action.RaiseShields:
                    // Raises to the larger of the two available shield values. Example: fore 80
                    // and aft 120 send "SHI 120". The invariant culture keeps the number free of
                    // locale formatting.
                    await Client.SendCommandToServer(FormattableString.Invariant($@"SHI {Math.Max(Client.ClientData.GalaxyData.PlayerStatusSelf.ShieldForeAvailable, Client.ClientData.GalaxyData.PlayerStatusSelf.ShieldAftAvailable)}"), this);
                    break;

                case Action.DropShields:
                    await Client.SendCommandToServer(@"SHI 0", this);
                    break;

                case Action.SelfDestruct:
                    if (InputDialog.Show(InputDialog.InputType.YesNo, Strings.DestroyShipConfirmation, Strings.Label_Confirmation, true) != MessageBoxResult.Yes)
                        break;

                    await Client.SendCommandToServer(@"DES", this);
                    break;

                case Action.ListBases:
                    await Client.SendCommandToServer(@"BAS", this);
                    break;

                case Action.ShowShipsInFlight:
                    await Client.SendCommandToServer(@"USE", this);
                    break;

                case Action.Radio:
                    await DrawComputer(ComputerMenuItem.CommandRadio);
                    break;

                case Action.Tune:
                    new TuneDialog().Show();
                    break;

                case Action.SendSecureMessage:
                    new SendMessageDialog().Show();
                    break;

                case Action.Mute:
                    {
                        var dialog = new InputDialog(InputDialog.InputType.Text, Strings.MutePlayerOrPlanet, Strings.Label_EnterPlayerOrPlanetToMute);
                        dialog.ShowDialog();
                        if (!dialog.Validated)
                            break;

                        await Client.SendCommandToServer(@"MUT " + dialog.Input.Text, this);
                        break;
                    }

                case Action.Unmute:
                    {
                        var dialog = new InputDialog(InputDialog.InputType.Text, Strings.UnmutePlayerOrPlanet, Strings.Label_EnterPlayerOrPlanetToUnmute);
                        dialog.ShowDialog();
                        if (!dialog.Validated)
                            break;

                        await Client.SendCommandToServer(@"UNM " + dialog.Input.Text, this);
                        break;
                    }

                case Action.ListMuted:
                    await Client.SendCommandToServer(@"MUT", this);
                    break;

                case Action.PageGuardian:
                    break;

                case Action.TargetInformation:
                    if (Client.ClientData.GalaxyData.SelectedShip == null)
                        break;
                    await Client.SendCommandToServer($@"WHO {Client.ClientData.GalaxyData.SelectedShip.Id}", this);
                    break;

                case Action.LockLasers:
                    if (Client.ClientData.GalaxyData.SelectedShip == null)
                        break;

                    // The lock request and the pending marker use the same ToStringShort text.
                    // UpdateComputerMenu shows Fire while the marker is set.
                    await Client.SendCommandToServer(@"LOC " + Client.ClientData.GalaxyData.SelectedShip.ToStringShort(), this);

                    Client.ClientData.GalaxyData.PendingLock = Client.ClientData.GalaxyData.SelectedShip.ToStringShort();
                    // The marker lives six seconds. After that UpdateComputerMenu clears it unless
                    // LockedShip confirms the lock.
                    Client.ClientData.GalaxyData.PendingLockTimeout = DateTimeOffset.UtcNow.AddSeconds(6);
                    break;

                case Action.FireLasers:
                    await Client.SendCommandToServer(@"FIR", this);
                    break;

                case Action.FireTorpedo:
                    // These target commands are enabled only while a ship is selected, because the
                    // tactical update disables items 1 to 8 without a target. The short form names
                    // the target.
                    await Client.SendCommandToServer(@"TOR " + Client.ClientData.GalaxyData.SelectedShip?.ToStringShort(), this);
                    break;

                case Action.LaunchMissile:
                    await Client.SendCommandToServer(@"MIS " + Client.ClientData.GalaxyData.SelectedShip?.ToStringShort(), this);
                    break;

                case Action.LaunchSalvo:
                    await Client.SendCommandToServer(@"SAL " + Client.ClientData.GalaxyData.SelectedShip?.ToStringShort(), this);
                    break;

                case Action.FaceForward:
                    await Client.SendCommandToServer(@"FOR " + Client.ClientData.GalaxyData.SelectedShip?.ToStringShort(), this);
                    break;

                case Action.FaceAft:
                    await Client.SendCommandToServer(@"AFT " + Client.ClientData.GalaxyData.SelectedShip?.ToStringShort(), this);
                    break;

                case Action.FaceStarboard:
                    await Client.SendCommandToServer(@"STB " + Client.ClientData.GalaxyData.SelectedShip?.ToStringShort(), this);
                    break;

                case Action.FacePort:
                    await Client.SendCommandToServer(@"PRT " + Client.ClientData.GalaxyData.SelectedShip?.ToStringShort(), this);
                    break;

                case Action.TargetParentShip:
                    if (Client.ClientData.GalaxyData.SelectedShip == null)
                        break;

                    // The Id is read before the selection is cleared, then re-issued as a TAR
                    // command through the input box.
                    var ship = Client.ClientData.GalaxyData.SelectedShip.Id;
                    Client.ClientData.GalaxyData.SelectedShip = null;

                    await Client.UI.InputBox.ProcessCommand($@"TAR {ship}", false, false, true);
                    // _lastSelectedComputer is TacticalProjectile here, so this redraws. If the
                    // new target's Class is above zero, the projectile menu comes straight back.
                    await DrawComputer(ComputerMenuItem.TacticalComputer);
                    break;

                // Placeholder items return before the click sound plays.
                case Action.None:
                    return;

                // Catches Action.MainComputer and any action without its own case, and shows the
                // main menu.
                default:
                    await DrawComputer(ComputerMenuItem.MainComputer);
                    break;
            }

            // Reached after every handled action, including a cancelled dialog, but not after
            // Action.None or a declined sundive, which return early.
            PriroLin.Client.Classes.Resources.Sounds.MenuButton.Play();
        }
        catch (Exception ex)
        {
            // The clicked item's Uid is put into the report context. When the sender is not a
            // TextBlock, an empty string is used.
            string target = (sender as TextBlock)?.Uid ?? string.Empty;
            await Client.ClientData.FlightServiceClient.SendErrorReport(ex.ToString(), $@"SelectComputerOption: {target}");
        }
    }

    /// <summary>
    /// Event handler for the ComputerMenu control.
    /// </summary>
    /// <param name="sender">ComputerMenu control.</param>
    /// <param name="e">Event arguments.</param>
    private async void ComputerMenuLoaded(object sender, RoutedEventArgs e)
    {
        // The main menu is drawn before the timer starts, so the first refresh finds a menu in
        // place.
        await DrawComputer(ComputerMenuItem.MainComputer);

        _refreshTimer.Elapsed += TimerElapsed;
        // 16.666... ms is 1000 / 60, so the menu refreshes about 60 times a second.
        _refreshTimer.Interval = 16.666666666666668d;
        _refreshTimer.Start();
    }

    #endregion --- Events ---
}
