/*
 * Code-behind for the flight screen: it owns a single chat box and a single info box and rehosts
 * them in one of three containers as the client state changes. It also handles keyboard shortcuts
 * for maps, menus and colour tags, and routes text and commands. UpdateView picks the layout and
 * then calls UpdateFocus, while DrawScreen refreshes the child panels from the shared CData state.
 * Colour tags set through HighlightItem are stored in CData.ColorsList, written to Colors.Xml and
 * redrawn on the visible maps and the flight view.
 */
using System;
using System.Collections.Generic;
using System.Windows.Resources;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using PriroLin.Client.Classes;
using PriroLin.Common;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.Misc;
using PriroLin.Common.Ships;

namespace PriroLin.Client.Controls.Flight
{
    /// <summary>
    /// Interaction logic for FlightCollection.xaml
    /// </summary>
    internal sealed partial class FlightCollection : IDisposable
    {
        /// <summary>
        /// One chat box and one info box are created once and moved between containers by
        /// UpdateView rather than recreated.
        /// </summary>
        private readonly ChatBox _chatBox = new ChatBox();
        private readonly InfoBox _infoBox = new InfoBox();

        public FlightCollection ()
        {
            InitializeComponent ();
        }

        public ChatBox ChatBox
        {
            get { return _chatBox; }
        }

        public InfoBox InfoBox
        {
            get { return _infoBox; }
        }

        /// <summary>
        /// Tags the currently selected star or ship with a colour, or removes its tag when all
        /// three components are null.
        /// </summary>
        private void HighlightItem (byte? red, byte? green, byte? blue)
        {
            ColorType ct = ColorType.Star;
            int id = 0;

            // The menu enum is compared by order; the star check runs first, so a menu meeting
            // both thresholds tags the star. A ship is used only when one is selected.
            if (pnlComputerMenu.SelectedComputer >= ComputerMenuEnum.G_Galaxy)
            {
                ct = ColorType.Star;
                id = CData.SelectedStar;
            }
            else if (pnlComputerMenu.SelectedComputer >= ComputerMenuEnum.V_PSSView && CData.SelectedShip != null)
            {
                ct = ColorType.Ship;
                id = CData.SelectedShip.ShipNumber;
            }

            // No eligible selection, or a selected star id of 0, leaves nothing to tag.
            if (id == 0)
                return;

            byte r = red.GetValueOrDefault ();
            byte g = green.GetValueOrDefault ();
            byte b = blue.GetValueOrDefault ();

            // Only all three null clears the tag; a single null component is stored as 0.
            if ((int?)red == null && (int?)green == null && (int?)blue == null)
            {
                CData.ColorsList.ColorItems.RemoveAll (ci => ci.ColorItemObjectId == id && ci.Type == ct);
            }
            else
            {
                // Earlier entries for the same id and type are removed first, so only the latest
                // tag is kept.
                CData.ColorsList.ColorItems.RemoveAll (ci => ci.ColorItemObjectId == id && ci.Type == ct);
                CData.ColorsList.ColorItems.Add (new ColorItem (id, ct, r, g, b));
            }

            // The whole list is rewritten after every change, then only visible maps are redrawn.
            CData.ColorsList.Serialize (String.Format ("{0}\\Colors.Xml", CData.DataPath));

            if (Main.GalaxyMap.Visibility == Visibility.Visible)
                Main.GalaxyMap.DrawNeededStars ();

            if (Main.ProvMap.Visibility == Visibility.Visible)
                Main.ProvMap.UpdateMap ();

            pnlFlightView.UpdateFlightView ();
        }

        /// <summary>
        /// Empties all three hosts; a WPF element can have only one parent, so the shared boxes
        /// must be detached before UpdateView adds them elsewhere.
        /// </summary>
        private void ClearChatInfoVisuals ()
        {
            ChatAndInfo.Children.Clear ();
            ChatView.Children.Clear ();
            InfoView.Children.Clear ();
        }

        /// <summary>
        /// Keyboard.Modifiers is matched exactly, so a combination such as Ctrl+Alt falls to the
        /// default branch, which then does nothing because it also requires no modifiers.
        /// </summary>
        private void FlightGridKeyDown (object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (System.Windows.Input.Keyboard.Modifiers)
            {
                case System.Windows.Input.ModifierKeys.Alt :
                    // With Alt held, WPF reports the pressed key in SystemKey rather than Key.
                    switch (e.SystemKey)
                    {
                        case System.Windows.Input.Key.G :
                            Main.GalaxyMap.ShowGalaxyMap ();
                            break;
                        case System.Windows.Input.Key.P :
                            Main.ProvMap.ShowProvMap ();
                            break;
                        case System.Windows.Input.Key.L :
                            GalaxyMap.ShowLocateStarDialog ();
                            break;
                        case System.Windows.Input.Key.I :
                            ToggleInfo ();
                            break;
                        case System.Windows.Input.Key.W:
                            ToggleChat ();
                            break;
                        case System.Windows.Input.Key.D1 :
                        case System.Windows.Input.Key.D2 :
                        case System.Windows.Input.Key.D3 :
                        case System.Windows.Input.Key.D4 :
                        case System.Windows.Input.Key.D5 :
                        case System.Windows.Input.Key.D6 :
                        case System.Windows.Input.Key.D7 :
                        case System.Windows.Input.Key.D8 :
                        case System.Windows.Input.Key.D9 :
                            // Alt plus a digit picks the computer menu option for that digit.
                            pnlComputerMenu.SelectMenuOption (e.SystemKey);
                            break;
                    }
                    break;
                case System.Windows.Input.ModifierKeys.Control :
                    switch (e.Key)
                    {
                        // Only Ctrl+Space marks the event handled; the colour keys leave it
                        // unhandled so it keeps routing.
                        case System.Windows.Input.Key.Space :
                            HighlightItem (null, null, null);
                            e.Handled = true;
                            break;
                        case System.Windows.Input.Key.B :
                            // Arguments are red, green, blue; e.g. Ctrl+O gives 255,128,0.
                            HighlightItem (0, 0, 255);
                            break;
                        case System.Windows.Input.Key.R :
                            HighlightItem (255, 0, 0);
                            break;
                        case System.Windows.Input.Key.O :
                            HighlightItem (255, 128, 0);
                            break;
                        case System.Windows.Input.Key.Y :
                            HighlightItem (255, 255, 0);
                            break;
                        case System.Windows.Input.Key.G :
                            HighlightItem (0, 255, 0);
                            break;
                        case System.Windows.Input.Key.I :
                            HighlightItem (0, 255, 255);
                            break;
                        case System.Windows.Input.Key.P :
                            HighlightItem (128, 0, 255);
                            break;
                        case System.Windows.Input.Key.W :
                            HighlightItem (255, 255, 255);
                            break;
                    }
                    break;
                default :
                    // Plain digits select menu options only while the chat action button's Uid is
                    // "disabled".
                    if (_chatBox.btnChatAction.Uid == "disabled" && System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.None)
                    {
                        switch (e.Key)
                        {
                            case System.Windows.Input.Key.D1 :
                            case System.Windows.Input.Key.D2 :
                            case System.Windows.Input.Key.D3 :
                            case System.Windows.Input.Key.D4 :
                            case System.Windows.Input.Key.D5 :
                            case System.Windows.Input.Key.D6 :
                            case System.Windows.Input.Key.D7 :
                            case System.Windows.Input.Key.D8 :
                            case System.Windows.Input.Key.D9 :
                                pnlComputerMenu.SelectMenuOption (e.Key);
                                break;
                        }
                    }
                    break;
            }

            // Every Alt key except F4 is marked handled, so Alt+F4 still reaches the window.
            if (System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Alt && e.SystemKey != System.Windows.Input.Key.F4)
                e.Handled = true;
        }

        private void UserControlGotFocus (object sender, RoutedEventArgs e)
        {
            UpdateFocus ();
        }

        /// <summary>
        /// Refreshes the panels for the current state: Flight needs a ship with a type other than
        /// None, the chat states refresh only the chat box, and other states refresh nothing.
        /// </summary>
        public void DrawScreen ()
        {
            switch (CData.State)
            {
                case ClientState.Flight :
                    if (CData.PSS != null && CData.PSS.ShipType != ShipType.None)
                    {
                        pnlFlightView.UpdateFlightView ();
                        pnlDisplayBars.UpdateDisplayBars ();
                        pnlComputerMenuHeader.UpdateComputerMenuHeader ();
                        pnlComputerMenu.UpdateComputerMenu ();
                        pnlRightPanel.UpdateRightPanel ();
                        _chatBox.UpdateChatBox ();

                        // Only visible maps update their location markers.
                        if (Main.GalaxyMap.Visibility == Visibility.Visible)
                            Main.GalaxyMap.UpdateLocationCircle ();

                        if (Main.ProvMap.Visibility == Visibility.Visible)
                            Main.ProvMap.UpdateLocationCircles ();
                    }
                    break;
                case ClientState.GlobalRadioRoom :
                case ClientState.GalaxyRadioRoom :
                case ClientState.FullScreenChat :
                    _chatBox.UpdateChatBox ();
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the layout for a state: full-screen chat states show only the chat box,
        /// FullScreenInfo only the info box, and any other state the flight grid with both boxes
        /// side by side.
        /// </summary>
        public void UpdateView (ClientState s)
        {
            switch (s)
            {
                case ClientState.GlobalRadioRoom :
                case ClientState.GalaxyRadioRoom :
                case ClientState.FullScreenChat :

                    // Clearing first is required before re-adding the shared boxes to any
                    // container.
                    ClearChatInfoVisuals ();
                    ChatView.Children.Add (_chatBox);
                    FlightGrid.Visibility = Visibility.Hidden;
                    InfoView.Visibility = Visibility.Hidden;
                    ChatView.Visibility = Visibility.Visible;

                    break;
                case ClientState.FullScreenInfo :
                    ClearChatInfoVisuals ();
                    InfoView.Children.Add (_infoBox);
                    FlightGrid.Visibility = Visibility.Hidden;
                    ChatView.Visibility = Visibility.Hidden;
                    InfoView.Visibility = Visibility.Visible;

                    break;
                default :
                    ClearChatInfoVisuals ();
                    ChatAndInfo.Children.Add (_chatBox);

                    // A new splitter is built on each call; the previous one is removed by
                    // ClearChatInfoVisuals.
                    var gs = new GridSplitter
                    {
                        ResizeDirection = GridResizeDirection.Columns,
                        HorizontalAlignment = HorizontalAlignment.Right,
                        VerticalAlignment = VerticalAlignment.Stretch,
                        Width = 4,
                        Focusable = false
                    };
                    // The splitter sits at the right edge of column 0, over the 4-unit right
                    // margin given to the chat box below.
                    gs.SetValue (Grid.ColumnProperty, 0);
                    gs.Background = SEColors.CommandInputBackground.BrushColor;

                    ChatAndInfo.Children.Add (gs);
                    ChatAndInfo.Children.Add (_infoBox);

                    _chatBox.Margin = new Thickness (0, 0, 4, 0);
                    _chatBox.SetValue (Grid.ColumnProperty, 0);
                    // The info box goes in column 2, past the splitter's column.
                    _infoBox.SetValue (Grid.ColumnProperty, 2);

                    ChatView.Visibility = Visibility.Hidden;
                    InfoView.Visibility = Visibility.Hidden;
                    FlightGrid.Visibility = Visibility.Visible;

                    break;
            }

            // Focus is moved to the input that matches the new state.
            UpdateFocus ();
        }

        public void UpdateChat (string text)
        {
            UpdateChat (text, null);
        }

        /// <summary>
        /// A null colour is passed on to the chat box unchanged.
        /// </summary>
        public void UpdateChat (string text, SEColor color)
        {
            _chatBox.AddChatText (text, color);
        }

        public void UpdateDictionary ()
        {
            _chatBox.AddCustomWords ();
        }

        public void UpdateInfo (string text)
        {
            UpdateInfo (text, null);
        }

        /// <summary>
        /// Relies on enum order: states before Loaded send info text to the chat box instead.
        /// </summary>
        public void UpdateInfo (string text, SEColor color)
        {
            // if in a Radio Room, UpdateChat(), otherwise use the infoBox...
            if (CData.State >= ClientState.Loaded)
                _infoBox.UpdateInfo (text, color);
            else
                UpdateChat (text, color);
        }

        /// <summary>
        /// Echoes user commands locally before sending. A command whose second character is '/' is
        /// not echoed, e.g. "a/b"; "scan" is echoed in light blue.
        /// </summary>
        public void SendCommandToServer (string command, object sender)
        {
            // Check to see if the command came from the ChatBox or debug
            if ((sender is ChatBox) || CData.Debug)
            {
                // ALWAYS SENT THE COMMAND ENTERED BY USER
                // Determine if it was a chat/radio command...
                bool isRadioCommand = command.Length > 1 && command[1] == '/';

                // if it's not chat command, UpdateInfo (you don't need to see your radio chatter)...
                if (!isRadioCommand)
                    UpdateInfo (command, SEColors.LightBlue);
            }

            // Every command is sent, whatever its sender and whether or not it was echoed.
            Connection.FlightService.SendCommandToServer (command);
        }

        public void ClearInfo (string command)
        {
            _infoBox.Clear (command);
        }

        public void UpdateComputerMenu (ComputerMenuEnum menu)
        {
            pnlComputerMenu.DrawComputer (menu);
        }

        /// <summary>
        /// Focuses the command input for chat states and any other state, and the info text only in
        /// FullScreenInfo.
        /// </summary>
        public void UpdateFocus ()
        {
            switch (CData.State)
            {
                case ClientState.GlobalRadioRoom :
                case ClientState.GalaxyRadioRoom :
                case ClientState.FullScreenChat :
                    _chatBox.txtCmdInput.Focus ();
                    break;
                case ClientState.FullScreenInfo :
                    _infoBox.txtInfo.Focus ();
                    break;
                default :
                    _chatBox.txtCmdInput.Focus ();
                    break;
            }
        }

        /// <summary>
        /// From Loaded or later, switches to FullScreenInfo, or back to Flight if already there;
        /// from FullScreenChat it goes to FullScreenInfo.
        /// </summary>
        public void ToggleInfo ()
        {
            if (CData.State >= ClientState.Loaded)
                CData.StaticClient.ChangeState (CData.State != ClientState.FullScreenInfo ? ClientState.FullScreenInfo : ClientState.Flight);
            UpdateFocus ();
        }

        public void ToggleChat ()
        {
            // Same toggle as ToggleInfo but between FullScreenChat and Flight.
            if (CData.State >= ClientState.Loaded)
                CData.StaticClient.ChangeState (CData.State != ClientState.FullScreenChat ? ClientState.FullScreenChat : ClientState.Flight);
            UpdateFocus ();
        }

        /// <summary>
        /// Shows the buffered command count, with the active background when it is above 0.
        /// </summary>
        public void UpdateBuffer ()
        {
            _chatBox.lblBuffer.Content = CData.CommandBufferCount;
            _chatBox.lblBuffer.Background = CData.CommandBufferCount > 0 ? SEColors.CommandBufferActive.BrushColor : SEColors.CommandInputBackground.BrushColor;
        }

        /// <summary>
        /// Disposes the computer menu, right panel and flight view panels.
        /// </summary>
        public void Dispose ()
        {
            pnlComputerMenu.Dispose ();
            pnlRightPanel.Dispose ();
            pnlFlightView.Dispose ();
        }
    }
}
