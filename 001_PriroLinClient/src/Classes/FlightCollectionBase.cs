/*
 * A WPF user control that hosts the flight screen's parts and connects them to the parent client.
 * Key presses are turned into text commands for the input box, into highlight colors for the
 * selected item, or into changes of computer menu, map and layout. Navigation commands go through
 * confirmation prompts before they are sent to the flight service. The client's shared chat, info
 * and input boxes are moved between the flight, full-screen chat and full-screen info grids as the
 * client state changes. Each move clears all six host grids first, because a WPF element can sit
 * in only one parent panel at a time.
 */
using static PriroLin.Client.Classes.Resources;
using PriroLin.Client.Controls;
using PriroLin.Client.Controls.Flight;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.Client.WPFClient;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.Resources.Text;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PriroLin.Client.Classes
{
    /// <summary>
    /// Outside its properties the control keeps no state of its own; every decision reads the
    /// parent client's ClientData, Settings and shared UI controls at the moment of the call.
    /// </summary>
    class FlightCollectionBase : UserControl, INotifyPropertyChanged, IFlightCollection, IDisposable
    {
        #region PROPERTIES

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each of the three grid-visibility flags raises PropertyChanged on every set, even when
        /// the value does not change. UpdateView sets exactly one of them to true for each layout,
        /// so the layout can switch through bindings to these properties.
        /// </summary>
        private bool _flightGridVisibility = true;
        public bool FlightGridVisibility
        {
            get => _flightGridVisibility;
            set
            {
                _flightGridVisibility = value;
                OnPropertyChanged(nameof(FlightGridVisibility));
            }
        }

        private bool _chatViewGridVisibility = true;
        public bool ChatViewGridVisibility
        {
            get => _chatViewGridVisibility;
            set
            {
                _chatViewGridVisibility = value;
                OnPropertyChanged(nameof(ChatViewGridVisibility));
            }
        }

        private bool _infoViewGridVisibility = true;
        public bool InfoViewGridVisibility
        {
            get => _infoViewGridVisibility;
            set
            {
                _infoViewGridVisibility = value;
                OnPropertyChanged(nameof(InfoViewGridVisibility));
            }
        }

        /// <summary>
        /// Default sub-controls are created with the control and can be replaced through the
        /// setters. Dispose releases ComputerMenu, RightPanel and FlightView, each guarded against
        /// null.
        /// </summary>
        public IComputerMenu ComputerMenu { get; set; } = new ComputerMenu();
        public IFlightView FlightView { get; set; } = new FlightView();
        /// <summary>
        /// The six host grids start empty. UpdateView fills them with the client's shared ChatBox,
        /// InfoBox and InputBox, and ClearChatInfoVisuals empties them.
        /// </summary>
        public Grid FlightViewChatBox { get; set; } = new Grid();
        public Grid FlightViewInfoBox { get; set; } = new Grid();
        public Grid FlightViewInputBox { get; set; } = new Grid();
        public Grid ChatViewChatBox { get; set; } = new Grid();
        public Grid ChatViewInputBox { get; set; } = new Grid();
        public Grid InfoViewInfoBox { get; set; } = new Grid();
        public IComputerMenuHeader ComputerMenuHeader { get; set; } = new ComputerMenuHeader();
        /// <summary>
        /// The map buttons are created with a horizontal layout.
        /// </summary>
        public MapButtons MapButtons { get; set; } = new Controls.Flight.MapButtons(System.Windows.Controls.Orientation.Horizontal);
        public IRightPanel RightPanel { get; set; } = new RightPanel();
        public IDisplayBars DisplayBars { get; set; } = new DisplayBars();
        /// <summary>
        /// Holds the name of the active computer. It starts from the MainComputer string, falls
        /// back to empty when that string is null, and is changed through SetActiveComputerText.
        /// </summary>
        public TextBlock ActiveComputer { get; set; } = new() { Text = Strings.MainComputer ?? string.Empty };
        public INavButtons NavButtons { get; set; } = new NavButtons();

        #endregion

        #region METHODS

        /// <summary>
        /// Resolved through GetParentClient on every access, so the client is looked up again each
        /// time the property is read.
        /// </summary>
        private IPriroLinClient Client => this.GetParentClient();

        /// <summary>
        /// ClearChatInfoVisuals has no await, so it runs to completion before the call returns. The
        /// shared boxes are therefore detached from this control before the sub-controls are
        /// disposed.
        /// </summary>
        public void Dispose()
        {
            ClearChatInfoVisuals();
            ComputerMenu?.Dispose();
            RightPanel?.Dispose();
            FlightView?.Dispose();
        }

        #endregion

        #region EVENTS

        /// <summary>
        /// Once the control has loaded, sends keyboard focus to the box that fits the current
        /// state. If chat or info already has focus, focus is left where it is.
        /// </summary>
        internal async void FlightCollectionBaseLoaded(object sender, RoutedEventArgs e) => await UpdateFocus();

        /// <summary>
        /// The Control branch runs only when Control is the sole modifier held. Any other
        /// combination, including Control with Shift, falls to the default branch. When e.Handled
        /// stays false, the key goes on to the focused control, normally the input box.
        /// </summary>
        internal void FlightCollectionBasePreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            bool handled = false;
            // The input box's ChatAction value decides whether bare keys count as flight hotkeys
            // or are left for typing. Tab switches between the two values in HandleKey.
            bool isHotkeys = Client.UI.InputBox.ChatAction == "hotkeys";
            switch (Keyboard.Modifiers)
            {
                case ModifierKeys.Control:
                    Key key = e.Key;
                    handled = true;
                    // WPF reports F10 as a system key, with e.Key set to Key.System. The actual
                    // key is taken from SystemKey so that Ctrl+F10 can reach the Macro10 case.
                    if (e.SystemKey == Key.F10)
                    {
                        key = Key.F10;
                    }
                    switch (key)
                    {
                        case Key.R:
                            // Highlight changes are posted to the UI synchronization context
                            // rather than awaited here, so the key handler returns at once. Each
                            // color key picks the color that HighlightItem stores for the selected
                            // star or ship.
                            UIThread.UISyncContext.Post(async state => await this.HighlightItem(SEColors.Red), null); break;
                        case Key.O:
                            UIThread.UISyncContext.Post(async state => await this.HighlightItem(SEColors.Orange), null); break;
                        case Key.Y:
                            UIThread.UISyncContext.Post(async state => await this.HighlightItem(SEColors.Yellow), null); break;
                        case Key.G:
                            UIThread.UISyncContext.Post(async state => await this.HighlightItem(SEColors.Green), null); break;
                        case Key.B:
                            UIThread.UISyncContext.Post(async state => await this.HighlightItem(SEColors.Blue), null); break;
                        case Key.T:
                            UIThread.UISyncContext.Post(async state => await this.HighlightItem(SEColors.Turquoise), null); break;
                        case Key.P:
                            UIThread.UISyncContext.Post(async state => await this.HighlightItem(SEColors.Purple), null); break;
                        case Key.W:
                            UIThread.UISyncContext.Post(async state => await this.HighlightItem(SEColors.White), null); break;
                        case Key.Space:
                            UIThread.UISyncContext.Post(async state => await this.HighlightItem(SEColors.TransparentBlack), null); break;
                        case Key.Up:
                            // With Ctrl held, the arrow keys send FOR, AFT, PRT and STB only in
                            // hotkeys mode. In command mode the key is marked unhandled and
                            // reaches the input box.
                            if (isHotkeys) { _ = Client.UI.InputBox.ProcessCommand("FOR", false, false); } else { handled = false; } break;
                        case Key.Down:
                            if (isHotkeys) { _ = Client.UI.InputBox.ProcessCommand("AFT", false, false); } else { handled = false; } break;
                        case Key.Left:
                            if (isHotkeys) { _ = Client.UI.InputBox.ProcessCommand("PRT", false, false); } else { handled = false; } break;
                        case Key.Right:
                            if (isHotkeys) { _ = Client.UI.InputBox.ProcessCommand("STB", false, false); } else { handled = false; } break;
                        case Key.F1:
                            // Ctrl+F1 through Ctrl+F12 run the matching user macro, using an empty
                            // string when a macro is unset. Each call is fire-and-forget.
                            _ = Client.UI.InputBox.ProcessCommand(Settings.Macros.Macro1 ?? string.Empty, true, false, true, true); break;
                        case Key.F2:
                            _ = Client.UI.InputBox.ProcessCommand(Settings.Macros.Macro2 ?? string.Empty, true, false, true, true); break;
                        case Key.F3:
                            _ = Client.UI.InputBox.ProcessCommand(Settings.Macros.Macro3 ?? string.Empty, true, false, true, true); break;
                        case Key.F4:
                            _ = Client.UI.InputBox.ProcessCommand(Settings.Macros.Macro4 ?? string.Empty, true, false, true, true); break;
                        case Key.F5:
                            _ = Client.UI.InputBox.ProcessCommand(Settings.Macros.Macro5 ?? string.Empty, true, false, true, true); break;
                        case Key.F6:
                            _ = Client.UI.InputBox.ProcessCommand(Settings.Macros.Macro6 ?? string.Empty, true, false, true, true); break;
                        case Key.F7:
                            _ = Client.UI.InputBox.ProcessCommand(Settings.Macros.Macro7 ?? string.Empty, true, false, true, true); break;
                        case Key.F8:
                            _ = Client.UI.InputBox.ProcessCommand(Settings.Macros.Macro8 ?? string.Empty, true, false, true, true); break;
                        case Key.F9:
                            _ = Client.UI.InputBox.ProcessCommand(Settings.Macros.Macro9 ?? string.Empty, true, false, true, true); break;
                        case Key.F10:
                            _ = Client.UI.InputBox.ProcessCommand(Settings.Macros.Macro10 ?? string.Empty, true, false, true, true); break;
                        case Key.F11:
                            _ = Client.UI.InputBox.ProcessCommand(Settings.Macros.Macro11 ?? string.Empty, true, false, true, true); break;
                        case Key.F12:
                            _ = Client.UI.InputBox.ProcessCommand(Settings.Macros.Macro12 ?? string.Empty, true, false, true, true); break;
                        default:
                            handled = false; break;
                    }
                    break;
                default:
                    // For keys without Alt, e.Key is used as it stands. With Alt, WPF delivers the
                    // real key in SystemKey instead.
                    Key systemKey = e.Key;
                    if (Keyboard.Modifiers == ModifierKeys.Alt)
                    {
                        // Alt+F4 returns before e.Handled is assigned. The event stays unhandled,
                        // so the key goes on to whatever handles it next.
                        if (e.SystemKey == Key.F4) { return; }
                        systemKey = e.SystemKey;
                    }
                    // Outside hotkeys mode, only Alt combinations, Tab and Escape reach HandleKey.
                    // Tab and Escape therefore work in both modes, and all other keys stay with
                    // the input box.
                    if (isHotkeys || Keyboard.Modifiers == ModifierKeys.Alt || systemKey == Key.Tab || systemKey == Key.Escape)
                    {
                        // HandleKey is async void, so the event is marked handled before the
                        // command it starts has finished.
                        HandleKey(systemKey, isHotkeys);
                        handled = true;
                    }
                    break;
            }
            e.Handled = handled;
        }

        #endregion

        #region DELEGATES

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region INTERFACE

        #region PROPERTIES

        /// <summary>
        /// The target depends on enum order. From the science computers on it is the selected star;
        /// from the tactical computers up to them it is the selected ship, if one exists. Below the
        /// tactical computers, the id stays 0.
        /// </summary>
        private async Task HighlightItem(SEColor color)
        {
            // The type starts as Star. It only matters after id has been set to a nonzero value by
            // one of the two branches below.
            ColorType type = ColorType.Star;
            int id = 0;
            if (ComputerMenu.SelectedComputer >= ComputerMenuItem.ScienceComputer)
            {
                type = ColorType.Star;
                id = Client.ClientData.GalaxyData.SelectedStar;
            }
            else if (ComputerMenu.SelectedComputer >= ComputerMenuItem.TacticalComputer && Client.ClientData.GalaxyData.SelectedShip != null)
            {
                type = ColorType.Ship;
                id = Client.ClientData.GalaxyData.SelectedShip.Id;
            }
            // When no star or ship is selected, the id stays 0 and nothing is changed or redrawn.
            if (id == 0) { return; }
            // A color whose Alpha is 0 removes the stored color entry for this type and id. Any
            // other color adds an entry with its red, green and blue values, and the alpha is not
            // kept.
            if (color.Alpha == 0)
            {
                await Client.ClientData.GalaxyData.ColorsList.Remove(type, id);
            }
            else
            {
                await Client.ClientData.GalaxyData.ColorsList.Add(new ColorItem(id, type, color.Red, color.Green, color.Blue));
            }
            // Each map is redrawn only if it is visible, and the flight view's selections and
            // colors are always refreshed last, after the color list has been updated.
            if (Client.ClientData.GalaxyData.UI.GalaxyMap.IsVisible)
            {
                await Client.ClientData.GalaxyData.UI.GalaxyMap.DrawNeededStars();
            }
            if (Client.ClientData.GalaxyData.UI.ProvinceMap.IsVisible)
            {
                await Client.ClientData.GalaxyData.UI.ProvinceMap.UpdateMap();
            }
            await FlightView.UpdateSelectionsAndColors();
        }

        /// <summary>
        /// Holding Control returns at once, so the Control shortcuts in the preview handler are not
        /// run a second time here.
        /// </summary>
        private async void HandleKey(Key key, bool isHotkey = false)
        {
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                return;
            }
            // While paused in hotkeys mode, only R (input method) and Tab (mode switch) are
            // processed. Outside hotkeys mode the pause does not block keys here.
            if (isHotkey && Client.ClientData.GeneralState == ClientGeneralState.Paused && (key != Key.R && key != Key.Tab))
            {
                return;
            }
            switch (key)
            {
                case Key.Up:
                    if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
                    {
                        // In starspace, Up raises impulse by 25 percentage points. Velocity is
                        // scaled by 100 first, so a Velocity of 0.5 sends "IMP ,75".
                        await Client.UI.InputBox.ProcessCommand($"IMP ,{(Client.ClientData.GalaxyData.PlayerStatusSelf.Velocity * 100f) + 25}", false, false, true, false);
                    }
                    else
                    {
                        // Warp normally rises in steps of 4 but stops at MaxSafeWarp when the step
                        // would cross it. For example, with Velocity 7 and MaxSafeWarp 9, the sum
                        // 11 exceeds 9, so the step becomes 2 and "WAR ,9" is sent. At or above
                        // MaxSafeWarp the step drops to 1, so from 9 the command becomes "WAR
                        // ,10".
                        float warpIncrease = 4f;
                        if (Client.ClientData.GalaxyData.PlayerStatusSelf.Velocity < Client.ClientData.GalaxyData.PlayerStatusSelf.MaxSafeWarp && Client.ClientData.GalaxyData.PlayerStatusSelf.Velocity + warpIncrease > Client.ClientData.GalaxyData.PlayerStatusSelf.MaxSafeWarp)
                        {
                            warpIncrease = Client.ClientData.GalaxyData.PlayerStatusSelf.MaxSafeWarp - Client.ClientData.GalaxyData.PlayerStatusSelf.Velocity;
                        }
                        if (Client.ClientData.GalaxyData.PlayerStatusSelf.Velocity >= Client.ClientData.GalaxyData.PlayerStatusSelf.MaxSafeWarp)
                        {
                            warpIncrease = 1f;
                        }
                        await Client.UI.InputBox.ProcessCommand($"WAR ,{Client.ClientData.GalaxyData.PlayerStatusSelf.Velocity + warpIncrease}", false, false, true, false);
                    }
                    break;
                case Key.Down:
                    if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
                    {
                        await Client.UI.InputBox.ProcessCommand($"IMP ,{(Client.ClientData.GalaxyData.PlayerStatusSelf.Velocity * 100f) - 25}", false, false, true, false);
                    }
                    else
                    {
                        // Above MaxSafeWarp, a step of 4 that would fall below it is shortened to
                        // land on it. With Velocity 11 and MaxSafeWarp 9, the step becomes 2 and
                        // "WAR ,9" is sent. Otherwise the step is 4.
                        float warpDecrease = 4f;
                        if (Client.ClientData.GalaxyData.PlayerStatusSelf.Velocity > Client.ClientData.GalaxyData.PlayerStatusSelf.MaxSafeWarp && Client.ClientData.GalaxyData.PlayerStatusSelf.Velocity - warpDecrease < Client.ClientData.GalaxyData.PlayerStatusSelf.MaxSafeWarp)
                        {
                            warpDecrease = Client.ClientData.GalaxyData.PlayerStatusSelf.Velocity - Client.ClientData.GalaxyData.PlayerStatusSelf.MaxSafeWarp;
                        }
                        await Client.UI.InputBox.ProcessCommand($"WAR ,{Client.ClientData.GalaxyData.PlayerStatusSelf.Velocity - warpDecrease}", false, false, true, false);
                    }
                    break;
                case Key.Left:
                    // Left and Right send IMP or WAR with -25 or 25 and no comma, a different
                    // argument form from the comma-prefixed speeds that Up and Down send.
                    await Client.UI.InputBox.ProcessCommand(Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace ? $"IMP -25" : $"WAR -25", false, false, true, false);
                    break;
                case Key.Right:
                    await Client.UI.InputBox.ProcessCommand(Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace ? $"IMP 25" : $"WAR 25", false, false, true, false);
                    break;
                case Key.Space:
                    // Space sends FIR in starspace and TOR elsewhere.
                    await Client.UI.InputBox.ProcessCommand(Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace ? $"FIR" : $"TOR", false, false, true, false);
                    break;
                case Key.L:
                    await Client.UI.InputBox.ProcessCommand("LOC", false, false, true, false);
                    break;
                case Key.X:
                    await Client.UI.InputBox.ProcessCommand("LOA", false, false, true, false);
                    break;
                case Key.M:
                    await Client.UI.InputBox.ProcessCommand("MIS", false, false, true, false);
                    break;
                case Key.V:
                    await Client.UI.InputBox.ProcessCommand("SAL", false, false, true, false);
                    break;
                case Key.U:
                    // U sends SHI with 999999 and D sends SHI with 0.
                    await Client.UI.InputBox.ProcessCommand("SHI 999999", false, false, true, false);
                    break;
                case Key.D:
                    await Client.UI.InputBox.ProcessCommand("SHI 0", false, false, true, false);
                    break;
                case Key.Y:
                    await Client.UI.InputBox.ProcessCommand("DRY REP", false, false, true, false);
                    break;
                // C and S both open the ScienceProbes computer, T opens OperationsDrydock, and O
                // opens ScienceSystemScan.
                case Key.C:
                    await ComputerMenu.DrawComputer(ComputerMenuItem.ScienceProbes);
                    break;
                case Key.T:
                    await ComputerMenu.DrawComputer(ComputerMenuItem.OperationsDrydock);
                    break;
                case Key.S:
                    await ComputerMenu.DrawComputer(ComputerMenuItem.ScienceProbes);
                    break;
                case Key.O:
                    await ComputerMenu.DrawComputer(ComputerMenuItem.ScienceSystemScan);
                    break;
                case Key.P:
                    await Client.ClientData.GalaxyData.UI.ProvinceMap.ShowProvinceMap();
                    break;
                case Key.G:
                    await Client.ClientData.GalaxyData.UI.GalaxyMap.ShowGalaxyMap();
                    break;
                case Key.W:
                    if (!isHotkey)
                    {
                        await ToggleChat();
                    }
                    break;
                case Key.I:
                    if (!isHotkey)
                    {
                        await ToggleInfo();
                    }
                    break;
                case Key.F:
                    await Client.ClientData.GalaxyData.UI.GalaxyMap.ShowFindStarDialog(0);
                    break;
                case Key.R:
                    await Client.UI.InputBox.ToggleInputMethod();
                    break;
                case Key.Back:
                    // "-" and "+" go into the command buffer, because InputBox rewrites their own
                    // (last) entry there; left out, "-" throws on an empty buffer and "+" repeats
                    // the command before the last.
                    await Client.UI.InputBox.ProcessCommand("-", false, false, true);
                    break;
                case Key.Subtract:
                case Key.OemMinus:
                    // Minus sets speed to 0 in either mode. Plus sets full impulse, written as
                    // 100, in starspace, or MaxSafeWarp elsewhere.
                    await Client.UI.InputBox.ProcessCommand(Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace ? "IMP ,0" : "WAR ,0", false, false, true, false);
                    break;
                case Key.Add:
                case Key.OemPlus:
                    await Client.UI.InputBox.ProcessCommand(Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace ? "IMP ,100" : $"WAR ,{Client.ClientData.GalaxyData.PlayerStatusSelf.MaxSafeWarp}", false, false, true, false);
                    break;
                case Key.OemQuotes:
                    // With no probe out, the apostrophe key asks for a star and sends "PRO"
                    // followed by it, and cancelling the dialog sends nothing. With a probe out,
                    // it sends a bare "PRO".
                    if (Client.ClientData.GalaxyData.Probe == null)
                    {
                        InputDialog inputDialog = new(InputDialog.InputType.Star, Strings.EnterStarToLaunchProbeTo);
                        inputDialog.ShowDialog();
                        if (inputDialog.Validated)
                        {
                            await Client.UI.InputBox.ProcessCommand("PRO " + inputDialog.Input.Text, false, false, true, false);
                        }
                    }
                    else
                    {
                        await Client.UI.InputBox.ProcessCommand("PRO", false, false, true, false);
                    }
                    break;
                case Key.OemSemicolon:
                    // The semicolon key always asks for a star and sends "PRO NAV," followed by
                    // the input, but only if the dialog was confirmed.
                    InputDialog inputDialog2 = new(InputDialog.InputType.Star, Strings.EnterStarToLaunchProbeTo);
                    inputDialog2.ShowDialog();
                    if (inputDialog2.Validated)
                    {
                        await Client.UI.InputBox.ProcessCommand("PRO NAV," + inputDialog2.Input.Text, false, false, true, false);
                    }
                    break;
                case Key.OemBackslash:
                    await Client.UI.InputBox.ProcessCommand("+", false, false, true);
                    break;
                case Key.OemComma:
                    await FlightView.ZoomIn();
                    break;
                case Key.OemPeriod:
                    await FlightView.ZoomOut();
                    break;
                case Key.Tab:
                    // Tab switches the input box between "hotkeys" and "command" mode. That mode
                    // decides which keys the preview handler passes to this method.
                    await Client.UI.InputBox.ChangeInputBoxFunction(Client.UI.InputBox.ChatAction == "hotkeys" ? "command" : "hotkeys");
                    break;
                case Key.D1:
                case Key.D2:
                case Key.D3:
                case Key.D4:
                case Key.D5:
                case Key.D6:
                case Key.D7:
                case Key.D8:
                case Key.D9:
                case Key.NumPad1:
                case Key.NumPad2:
                case Key.NumPad3:
                case Key.NumPad4:
                case Key.NumPad5:
                case Key.NumPad6:
                case Key.NumPad7:
                case Key.NumPad8:
                case Key.NumPad9:
                    // The digit comes from the key name. "D3" becomes "3", and "NumPad7" loses
                    // only its "NumPad" prefix, because the 'd' in NumPad is lowercase. The 1 to 9
                    // range check is why D0 and NumPad0 are not listed.
                    int.TryParse(key.ToString().Replace("D", string.Empty).Replace("NumPad", string.Empty), out int menuOption);
                    if (menuOption > 0 && menuOption <= 9) { ComputerMenu.SelectMenuOption(menuOption); }
                    break;
                case Key.Escape:
                    // Escape clears the right panel reached through the client's FlightCollection,
                    // not through this control's own RightPanel property.
                    await Client.UI.FlightCollection.RightPanel.ClearRightPanel();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Empties all six host grids. The method has no await and finishes synchronously, so
        /// callers that discard its task can still add the shared boxes again right away.
        /// </summary>
        public async Task ClearChatInfoVisuals()
        {
            FlightViewChatBox.Children.Clear();
            FlightViewInfoBox.Children.Clear();
            FlightViewInputBox.Children.Clear();
            ChatViewChatBox.Children.Clear();
            ChatViewInputBox.Children.Clear();
            InfoViewInfoBox.Children.Clear();
        }

        public async Task DrawScreen()
        {
            // In Flight with a ship, every flight widget is refreshed in turn, ending with the
            // input box. Without a ship, only the flight view is force-redrawn. The three chat
            // states refresh just the input box, and other states refresh nothing here.
            switch (Client.ClientData.State)
            {
                case ClientState.Flight:
                    if (Client.ClientData.GalaxyData.CurrentShip != null)
                    {
                        // The hyper button state is true only when the player is in starspace and
                        // not in orbit.
                        await NavButtons.SetHyperButtonState(Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace && !Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit);
                        await FlightView.UpdateFlightView(false);
                        await DisplayBars.UpdateDisplayBars();
                        await ComputerMenuHeader.UpdateComputerMenuHeader();
                        await ComputerMenu.UpdateComputerMenu();
                        await RightPanel.UpdateRightPanelVisibleShips();
                        await Client.UI.InputBox.UpdateInputBox();
                        // If the menus window title still names the radio room, its Radio text is
                        // replaced with Flight.
                        if (Client.ClientData.GalaxyData.UI.MenusWindow.Title.Contains(Strings.RadioRoom))
                        {
                            Client.ClientData.GalaxyData.UI.MenusWindow.Title = Client.ClientData.GalaxyData.UI.MenusWindow.Title.Replace(Strings.Radio, Strings.Flight);
                        }
                    }
                    else
                    {
                        await FlightView.ForceRedraw();
                    }
                    break;
                case ClientState.FullScreenChat:
                case ClientState.GlobalRadioRoom:
                case ClientState.GalaxyRadioRoom:
                    await Client.UI.InputBox.UpdateInputBox();
                    break;
                default:
                    break;
            }
            // This check runs after the state switch for any client state. It refreshes only the
            // location markers and ships on whichever maps are visible.
            if (Client.ClientData.GeneralState == ClientGeneralState.PausedObscured)
            {
                // Paused but still obscured
                if (Client.ClientData.GalaxyData.UI.GalaxyMap.IsVisible)
                {
                    await Client.ClientData.GalaxyData.UI.GalaxyMap.UpdateLocationCircle();
                }
                if (Client.ClientData.GalaxyData.UI.ProvinceMap.IsVisible)
                {
                    await Client.ClientData.GalaxyData.UI.ProvinceMap.UpdateLocationCircles();
                    await Client.ClientData.GalaxyData.UI.ProvinceMap.UpdateShips();
                }
            }
        }

        /// <summary>
        /// Before sending, runs up to two confirmation checks, and only when State is GalaxyRadioRoom
        /// or later in enum order. Declining either prompt returns before anything is echoed or sent;
        /// otherwise the command is always passed to FlightServiceClient.
        /// </summary>
        public async Task SendCommandToServer(string command, object sender)
        {
            if (Client.ClientData.State >= ClientState.GalaxyRadioRoom)
            {
                if ((command.StartsWithCaseInsensitive("NAV") || command.StartsWithCaseInsensitive("WAR")) &&
                    Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
                {
                    // WAR in starspace is always checked. NAV is checked only when its first
                    // argument is a star id different from the current star. For example, "NAV
                    // 123,5" yields "123,5", then "123", and is checked unless InStar is 123. A
                    // NAV with no space, or with a non-numeric target, skips this check.
                    bool doSafetyCheck = command.StartsWithCaseInsensitive("WAR");
                    if (command.StartsWithCaseInsensitive("NAV") && command.ContainsCaseInsensitive(" "))
                    {
                        string destination = command.ToLower().Split(' ')[1];
                        if (destination.Contains(',')) { destination = destination.Split(',')[0]; }
                        if (int.TryParse(destination, out int starId) && starId != Client.ClientData.GalaxyData.PlayerStatusSelf.InStar) { doSafetyCheck = true; }
                    }
                    if (doSafetyCheck)
                    {
                        // Distance is measured from the player to the point (StarspaceCenter,
                        // StarspaceCenter). A prompt appears only when that distance is below
                        // StarExitSafeDistance and auto-approval is off.
                        float distanceFromCenter = SEMath.CalcDistance(Client.ClientData.GalaxyData.PlayerStatusSelf, new SEPoint(Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter, Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter));
                        bool proceed = true;
                        if (!Settings.Preferences.AutoApproveHyperspaceJump)
                        {
                            if (distanceFromCenter < Client.ClientData.GalaxyData.SelectedGalaxy.StarExitSafeDistance)
                            {
                                // The success chance is the distance beyond the unsafe radius
                                // divided by the width of the band between the unsafe and safe
                                // radii, floored at 0. With a safe radius of 1000, an unsafe
                                // radius of 600 and a distance of 800, it is 200/400, shown as
                                // "50.0%".
                                InputDialog inputDialog = new(InputDialog.InputType.YesNo, Strings.NavigationWarning, $"{Strings.YouHaveA} {Math.Max(0, distanceFromCenter - Client.ClientData.GalaxyData.SelectedGalaxy.StarExitUnsafeDistance) / (Client.ClientData.GalaxyData.SelectedGalaxy.StarExitSafeDistance - Client.ClientData.GalaxyData.SelectedGalaxy.StarExitUnsafeDistance):0.0%} {Strings.ChanceOfSuccessfulHyperspaceNavigation}.\r\n{Strings.ProceedAnyway}");
                                inputDialog.ShowDialog();
                                proceed = inputDialog.Validated;
                            }
                        }
                        if (!proceed) { return; }
                    }
                }
                // A speed is read only when a space comes before the first comma. The text after
                // that comma up to the next comma must parse as a float. In "WAR ,9" the speed is
                // 9, and in "NAV 12,8" it is 8. Commands without this shape skip the warp check.
                if (command.Contains(' ') && command.Contains(',') && command.IndexOf(' ') < command.IndexOf(',') &&
                    float.TryParse(command.Split(',')[1], out float velocity))
                {
                    bool doSafetyCheck = command.StartsWithCaseInsensitive("WAR");
                    if (command.StartsWithCaseInsensitive("NAV"))
                    {
                        // NAV is always checked in hyperspace, and in starspace only when it
                        // targets another star. WAR is always checked.
                        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InHyperspace)
                        {
                            doSafetyCheck = true;
                        }
                        else if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
                        {
                            string destination = command.ToLower().Split(' ')[1];
                            if (destination.Contains(',')) { destination = destination.Split(',')[0]; }
                            if (int.TryParse(destination, out int starId) && starId != Client.ClientData.GalaxyData.PlayerStatusSelf.InStar) { doSafetyCheck = true; }
                        }
                    }
                    if (doSafetyCheck)
                    {
                        if (!Settings.Preferences.AutoApproveRedline)
                        {
                            if (velocity > Client.ClientData.GalaxyData.PlayerStatusSelf.MaxSafeWarp)
                            {
                                // Above MaxSafeWarp, the warning is skipped when there is a
                                // navigation target and the speed does not exceed that target's
                                // Velocity. Otherwise, declining the prompt returns without
                                // echoing or sending.
                                if (Client.ClientData.GalaxyData.NavigationTarget != null && velocity <= Client.ClientData.GalaxyData.NavigationTarget.Velocity) { }
                                else
                                {
                                    InputDialog inputDialog = new(InputDialog.InputType.YesNo, Strings.NavigationWarning, $"{Strings.ItMayBeUnsafeToTravelAtWarp} {velocity:0.0}.\r\n{Strings.ProceedAnyway}");
                                    inputDialog.ShowDialog();
                                    if (!inputDialog.Validated) { return; }
                                }
                            }
                        }
                    }
                }
            }
            // Commands are echoed to the info box in light blue only when they come from an input
            // box or debug mode is on. Commands whose second character is '/' are never echoed.
            if (sender is IInputBox || Client.ClientData.Debug)
            {
                if (!(command.Length > 1 && command[1] == '/')) { UpdateInfo(command, SEColors.LightBlue); }
            }
            await Client.ClientData.FlightServiceClient.SendCommandToServer(command);
        }

        public Task SetActiveComputerText(string activeComputerText)
        {
            ActiveComputer.Text = activeComputerText;
            return Task.CompletedTask;
        }

        public Task ToggleChat()
        {
            // The toggle works only in Flight or a later state in enum order, switching between
            // Flight and FullScreenChat. Focus is updated in every case, even when the state does
            // not change.
            if (Client.ClientData.State >= ClientState.Flight)
            {
                Client.ChangeState(this, Client.ClientData.State == ClientState.FullScreenChat ? ClientState.Flight : ClientState.FullScreenChat);
            }
            _ = UpdateFocus();
            return Task.CompletedTask;
        }

        public Task ToggleInfo()
        {
            // Works like ToggleChat, switching between Flight and FullScreenInfo.
            if (Client.ClientData.State >= ClientState.Flight)
            {
                Client.ChangeState(this, Client.ClientData.State == ClientState.FullScreenInfo ? ClientState.Flight : ClientState.FullScreenInfo);
            }
            _ = UpdateFocus();
            return Task.CompletedTask;
        }

        public async Task UpdateBuffer()
        {
            // Passes the client's current command buffer count to the input box.
            await Client.UI.InputBox.UpdateBuffer(Client.ClientData.CommandBufferCount);
        }

        public Task UpdateChat(string text, SEColor? color = null)
        {
            Client.UI.ChatBox.AddChatText(text, color);
            return Task.CompletedTask;
        }

        public Task UpdateComputerMenu(ComputerMenuItem computerMenu)
        {
            // Starts drawing the requested computer without awaiting it, so the returned task
            // completes before the drawing does.
            _ = ComputerMenu.DrawComputer(computerMenu);
            return Task.CompletedTask;
        }

        public Task UpdateFocus(bool forceFocus = false)
        {
            // Without forceFocus, focus stays put while the info or chat box holds it, so clicking
            // into either one is not overridden. UpdateView passes true so focus follows the new
            // layout.
            if (!forceFocus)
            {
                if (Client.UI.InfoBox.IsInfoFocused || Client.UI.ChatBox.IsChatFocused) { return Task.CompletedTask; }
            }
            // The flight and chat states focus the input box, FullScreenInfo focuses the info box,
            // and any other state changes nothing.
            switch (Client.ClientData.State)
            {
                case ClientState.Flight:
                case ClientState.FullScreenChat:
                case ClientState.GlobalRadioRoom:
                case ClientState.GalaxyRadioRoom:
                    Client.UI.InputBox.UpdateFocus();
                    break;
                case ClientState.FullScreenInfo:
                    Client.UI.InfoBox.UpdateFocus();
                    break;
                default:
                    break;
            }
            return Task.CompletedTask;
        }

        public Task UpdateInfo(string text, SEColor? color = null)
        {
            // Before Flight in enum order, info text goes to the chat box instead, since the info
            // box is only placed in the flight and full-screen info layouts.
            if (Client.ClientData.State >= ClientState.Flight)
            {
                Client.UI.InfoBox.AddInfoText(text, color);
            }
            else
            {
                _ = UpdateChat(text, color);
            }
            return Task.CompletedTask;
        }

        public Task UpdateView(ClientState clientState)
        {
            // Each layout first clears all six host grids, then adds the shared boxes it needs.
            // Adding a box that is still inside another grid would fail in WPF, so the clearing
            // step must come first.
            switch (clientState)
            {
                case ClientState.GlobalRadioRoom:
                case ClientState.GalaxyRadioRoom:
                // The chat states place only the chat and input boxes. The info box is left
                // detached until the flight or info layout returns.
                case ClientState.FullScreenChat:
                    Sounds.UpdateLoopingSounds(Client);
                    _ = ClearChatInfoVisuals();
                    ChatViewChatBox.Children.Add((UIElement)Client.UI.ChatBox);
                    ChatViewInputBox.Children.Add((UIElement)Client.UI.InputBox);
                    Client.UI.ChatBox.ScrollToEnd();
                    FlightGridVisibility = false;
                    InfoViewGridVisibility = false;
                    ChatViewGridVisibility = true;
                    break;
                // The full-screen info layout places only the info box. It leaves no input box on
                // screen and does not update the looping sounds.
                case ClientState.FullScreenInfo:
                    _ = ClearChatInfoVisuals();
                    InfoViewInfoBox.Children.Add((UIElement)Client.UI.InfoBox);
                    Client.UI.InfoBox.ScrollToEnd();
                    FlightGridVisibility = false;
                    ChatViewGridVisibility = false;
                    InfoViewGridVisibility = true;
                    break;
                default:
                    // Every other state, Flight included, gets the flight layout with all three
                    // boxes. Both scrollable boxes are then scrolled to their ends.
                    Sounds.UpdateLoopingSounds(Client);
                    _ = ClearChatInfoVisuals();
                    FlightViewChatBox.Children.Add((UIElement)Client.UI.ChatBox);
                    FlightViewInputBox.Children.Add((UIElement)Client.UI.InputBox);
                    FlightViewInfoBox.Children.Add((UIElement)Client.UI.InfoBox);
                    Client.UI.ChatBox.ScrollToEnd();
                    Client.UI.InfoBox.ScrollToEnd();
                    ChatViewGridVisibility = false;
                    InfoViewGridVisibility = false;
                    FlightGridVisibility = true;
                    break;
            }
            _ = UpdateFocus(true);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The interface member reports WPF's own IsFocused value for this control.
        /// </summary>
        bool IFlightCollection.IsFocused => base.IsFocused;

        #endregion

        #endregion
    }
}
