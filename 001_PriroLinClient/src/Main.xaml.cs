#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using System.Windows.Threading;
using PriroLin.Client.Classes;
using PriroLin.Client.Controls;
using PriroLin.Client.Controls.Flight;
using PriroLin.Client.Controls.Menu;
using PriroLin.Common;
using PriroLin.Common.FlightService;
using PriroLin.Common.FlightService.Interfaces;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.PlayerData.Interfaces;
using PriroLin.Common.StarData;
using Sounds = PriroLin.Client.Classes.Resources.Sounds;

#endregion

namespace PriroLin.Client
{
    /// <summary>
    ///     Interaction logic for Main.xaml
    /// </summary>
    internal sealed partial class Main
    {
        #region Static Properties

        internal static Controls.GalaxyMap GalaxyMap { get; set; }
        internal static ProvMap ProvMap { get; set; }

        #endregion

        #region Constructors

        public Main()
        {
            InitializeComponent();
            Application.Current.DispatcherUnhandledException += UserInterfaceDispatcherUnhandledException;
            Closing += MainClosing;
            HandleScreenSize();
            SourceInitialized += SourceInitializedEvent;
            SizeChanged += MainSizeChanged;
            SelectionColorHack.ApplySelectionColorHack();
            ClientCallback.UISyncContext = System.Threading.SynchronizationContext.Current;
            ChangeState(ClientState.Upgrading);
        }

        #endregion

        #region Properties
        public FlightCollection FlightCollection
        {
            get
            {
                if (CData.State >= ClientState.GlobalRadioRoom)
                {
                    return
                        MainContent.Children.OfType<FlightCollection>().First();
                }
                throw new Exception("Illegal attempt to access Flight Collection");
            }
        }
        private WindowState LastWindowState { get; set; }

        #endregion

        #region Private Methods

        private static void CaptureScreen()
        {
            if (!Directory.Exists("Data"))
            {
                Directory.CreateDirectory("Data");
            }
            string[] allFiles = Directory.GetFiles("Data", "SE*.png");
            int counter = 0;
            foreach (string shortS in
                allFiles.Select(
                    s => s.Substring(s.LastIndexOf("\\SE") + 3, s.Length - s.LastIndexOf("\\SE") - 3)))
            {
                int retval;
                // Only names of the form SE + six digits + ".png" count: the part after "\SE" must
                // be exactly 10 characters, for example "000042.png". Other matches of "SE*.png"
                // are ignored, so the next number is one past the highest valid one.
                if (shortS.Length == 10 && int.TryParse(shortS.Substring(0, 6), out retval) && retval > counter)
                {
                    counter = retval;
                }
            }
            // This pads to six digits, so after SE000042.png the next file is SE000043.png. A
            // number past 999999 gives a longer name, which the length check above no longer
            // counts.
            string filename = string.Format("Data\\SE{0:000000}.png", counter + 1);
            // Half of the difference between the maximized height and the work area is used as the
            // frame inset. It is trimmed from every side so that the desktop around the window is
            // not captured.
            int top = (int)(SystemParameters.MaximizedPrimaryScreenHeight - SystemParameters.WorkArea.Height)/2;
            int width = (int)Application.Current.MainWindow.ActualWidth - (top * 2);
            int height = (int)Application.Current.MainWindow.ActualHeight - (top * 2);
            using (var bitmap = new System.Drawing.Bitmap(width, height))
            {
                using (var g = System.Drawing.Graphics.FromImage(bitmap))
                {
                    // This copies straight from the screen, so anything drawn over the window at
                    // this moment ends up in the image as well.
                    g.CopyFromScreen((int)Application.Current.MainWindow.Left + top, (int)Application.Current.MainWindow.Top + top, 0, 0, new System.Drawing.Size(width, height));
                }
                // This brightens the capture with a gamma of 1.15 before saving. The source bitmap
                // is disposed by the outer using, and the adjusted copy by this one.
                using (var newBitmap = AdjustGamma(bitmap, 1.15))
                {
                    newBitmap.Save(filename, System.Drawing.Imaging.ImageFormat.Png);
                }
                // The confirmation goes to the flight info box, which only exists from
                // GlobalRadioRoom onward. In the menu states the file is saved with no message.
                if (CData.State >= ClientState.GlobalRadioRoom)
                {
                    CData.StaticClient.PassInfoToBox(string.Format("Screenshot {0} saved.", filename.Replace(@"Data\", string.Empty)), SEColors.LawnGreen);
                }
            }
        }

        /// <summary>
        /// Returns a new bitmap that the caller must dispose. The original is left unchanged.
        /// </summary>
        private static System.Drawing.Bitmap AdjustGamma(System.Drawing.Bitmap originalImage, double value)
        {
            using (var adjustedImage = new System.Drawing.Bitmap(originalImage.Width, originalImage.Height))
            {
                var rampRed = new int[256];
                var rampGreen = new int[256];
                var rampBlue = new int[256];
                for (int i = 0; i < 256; i++)
                {
                    // Each channel maps through v -> 255 * (v/255)^(1/value), rounded. With value
                    // 1.15, an input of 128 gives about 140. 0 and 255 map to themselves, and
                    // Math.Min keeps the result within a byte.
                    rampRed[i] = Math.Min(255, (int)((255.0 * Math.Pow(i / 255.0, 1.0 / value)) + 0.5));
                    rampGreen[i] = Math.Min(255, (int)((255.0 * Math.Pow(i / 255.0, 1.0 / value)) + 0.5));
                    rampBlue[i] = Math.Min(255, (int)((255.0 * Math.Pow(i / 255.0, 1.0 / value)) + 0.5));
                }
                for (int i = 0; i < adjustedImage.Width; i++)
                {
                    for (int j = 0; j < adjustedImage.Height; j++)
                    {
                        // Only RGB is carried over and alpha is dropped, so every output pixel is
                        // opaque.
                        System.Drawing.Color pixel = originalImage.GetPixel(i, j);
                        int r = rampRed[pixel.R];
                        int g = rampGreen[pixel.G];
                        int b = rampBlue[pixel.B];
                        adjustedImage.SetPixel(i, j, System.Drawing.Color.FromArgb(r, g, b));
                    }
                }
                // A clone is returned because the using block disposes adjustedImage when the
                // method exits.
                return (System.Drawing.Bitmap)adjustedImage.Clone();
            }
        }

        /// <summary>
        /// Topmost is used as the fullscreen flag. Both this method and the double-click handler on
        /// the title read it that way.
        /// </summary>
        private void ToggleFullscreen()
        {
            Topmost = !Topmost;
            if (Topmost)
            {
                // The state from before fullscreen is kept here, so leaving fullscreen can return
                // to it.
                LastWindowState = WindowState;
                // When the window is already maximized, it is dropped to Normal first, so that
                // setting Maximized again has an effect now that Topmost is on.
                if (WindowState == WindowState.Maximized)
                {
                    WindowState = WindowState.Normal;
                }
                WindowState = WindowState.Maximized;
            }
            else
            {
                // The window goes through Normal before the saved state is restored, so that the
                // fullscreen maximize is undone even when the saved state was also Maximized.
                WindowState = WindowState.Normal;
                if (LastWindowState != WindowState)
                {
                    WindowState = LastWindowState;
                }
            }
        }

        /// <summary>
        /// If the work area is shorter than the 768-pixel design height, the window drops to
        /// MinHeight and maximizes. Fullscreen is used only if even that does not fit.
        /// </summary>
        private void HandleScreenSize()
        {
            Rect workingArea = SystemParameters.WorkArea;
            if (workingArea.Height >= Height)
            {
                return;
            }
            Height = MinHeight;
            WindowState = WindowState.Maximized;
            if (SystemParameters.WorkArea.Height < Height)
            {
                ToggleFullscreen();
            }
        }

        private void ChangeState(ClientState s, string info, object dataItem)
        {
            // States are ordered: every value from GlobalRadioRoom upward is hosted inside one
            // FlightCollection. Comparisons throughout this class depend on that ordering.
            ClientState oldState = CData.State;
            CData.State = s;
            // Content is torn down only when the move leaves or enters the flight group. Moves
            // between flight-group states keep the same FlightCollection, along with its chat and
            // info buffers.
            if(oldState < ClientState.GlobalRadioRoom || s < ClientState.GlobalRadioRoom)
            {
                // Children are disposed before Clear so that controls holding resources let them
                // go. Clear by itself only detaches them.
                foreach (IDisposable d in MainContent.Children.OfType<IDisposable>())
                {
                    d.Dispose();
                }
                MainContent.Children.Clear();
            }
            switch (s)
            {
                case ClientState.Login:
                    MainContent.Children.Add(new Login());
                    break;
                case ClientState.MenuGlobalMain:
                    MainContent.Children.Add(new GlobalMain());
                    break;
                case ClientState.MenuSelectGalaxy:
                    MainContent.Children.Add(new SelectGalaxy());
                    break;
                case ClientState.MenuGalaxyMain:
                    MainContent.Children.Add(new GalaxyMain());
                    break;
                case ClientState.MenuGlobalOnline:
                    MainContent.Children.Add(new InfoControl(info, dataItem));
                    break;
                case ClientState.MenuGalaxyInfo:
                    MainContent.Children.Add(new InfoControl(info, dataItem));
                    break;
                case ClientState.MenuPMMain:
                    MainContent.Children.Add(new PlanetaryManagement());
                    break;
                case ClientState.MenuPMSelectColony:
                    MainContent.Children.Add(new PMSelectColony());
                    break;
                case ClientState.MenuPMModifyPlanetaryOperations:
                    MainContent.Children.Add(new PMOperations());
                    break;
                case ClientState.MenuPMModifyLaborAssignmens:
                    MainContent.Children.Add(new PMLabor());
                    break;
                case ClientState.MenuPMModifyCommoditiesStockpiles:
                    MainContent.Children.Add(new PMStockpiles());
                    break;
                case ClientState.MenuPMModifyShipBuildingLabor:
                    MainContent.Children.Add(new PMShips());
                    break;
                case ClientState.MenuPMEconomicReport:
                    MainContent.Children.Add(new InfoControl(info, dataItem));
                    break;
                case ClientState.MenuPMEconomicReportAll:
                    MainContent.Children.Add(new InfoControl(info, dataItem));
                    break;
                case ClientState.MenuGalaxyMessageCenter:
                    MainContent.Children.Add(new GalaxyMessageCenter());
                    break;
                case ClientState.MenuTeamsAndScores:
                    MainContent.Children.Add(new TeamsAndScores());
                    break;
                case ClientState.MenuScoresPlayers:
                    MainContent.Children.Add(new InfoControl(info, dataItem));
                    break;
                case ClientState.MenuScoresTeams:
                    MainContent.Children.Add(new InfoControl(info, dataItem));
                    break;
                case ClientState.MenuScoresPlayer:
                    MainContent.Children.Add(new InfoControl(info, dataItem));
                    break;
                case ClientState.MenuScoresTeam:
                    MainContent.Children.Add(new InfoControl(info, dataItem));
                    break;
                case ClientState.GlobalRadioRoom:
                case ClientState.GalaxyRadioRoom:
                case ClientState.Flight:
                case ClientState.FullScreenChat:
                case ClientState.FullScreenInfo:
                    // A FlightCollection is created only on entry from a menu state. Otherwise the
                    // existing one is reused, and only its view changes.
                    if (oldState < ClientState.GlobalRadioRoom)
                    {
                        MainContent.Children.Add(new FlightCollection());
                    }
                    // The FlightCollection property throws unless CData.State is already in the
                    // flight group, so CData.State must be assigned before this point.
                    FlightCollection.UpdateView(s);
                    break;
            }
            if (MainContent.Children.Count > 0)
            {
                MainContent.Children[0].Focus();
            }
            UpdateMenus();
            // DrawScreen also checks the state. This outer check avoids the call in menu states.
            if(s>=ClientState.GlobalRadioRoom)
            {
                DrawScreen();
            }
        }

        private void DrawScreen()
        {
            if (CData.State >= ClientState.GlobalRadioRoom)
            {
                FlightCollection.DrawScreen();
            }
        }

        private void UpdateComputerMenu(ComputerMenuEnum menu)
        {
            FlightCollection.UpdateComputerMenu(menu);
        }

        private void UpdateMenus()
        {
            // Flight and every state above it turn Exit into a return to the menus, and lock out
            // the Menus menu.
            if (CData.State >= ClientState.Flight)
            {
                MiDisconnect.Header = "Exit To Menus";
                MenuMenus.IsEnabled = false;
                MenuCommand.IsEnabled = true;
                MenuMaps.IsEnabled = true;
            }
            else if (CData.State >= ClientState.MenuGalaxyMain)
            {
                MiDisconnect.Header = "Exit";
                // GlobalRadioRoom sits between MenuGalaxyMain and Flight, so this branch also
                // covers the radio rooms. The menus are disabled there, and maps are disabled only
                // in the global room.
                MenuMenus.IsEnabled = CData.State < ClientState.GlobalRadioRoom;
                MenuCommand.IsEnabled = false;
                MenuMaps.IsEnabled = CData.State != ClientState.GlobalRadioRoom;
            }
            else
            {
                MiDisconnect.Header = "Exit";
                MenuMenus.IsEnabled = false;
                MenuCommand.IsEnabled = false;
                MenuMaps.IsEnabled = false;
            }
        }

        #endregion

        #region Internal Methods

        internal void ChangeAppTitle(string newTitle)
        {
            Title = newTitle;
            TitleLabel.Content = newTitle;
        }

        internal void ChangeComputerMenu(ComputerMenuEnum menu)
        {
            UpdateComputerMenu(menu);
        }

        internal void ChangeState(ClientState s)
        {
            ChangeState(s, string.Empty, null);
        }

        /// <summary>
        /// This swaps out the content without going through ChangeState, so CData.State, the menus
        /// and disposal are not updated here.
        /// </summary>
        internal void ChangeToSendMessage(ThreePartId tpi, MessageType type)
        {
            MainContent.Children.Clear();
            MainContent.Children.Add(new SendMessage(tpi, type));
        }

        internal void ClearBuffers(string command)
        {
            // Info is cleared only while the single child is the FlightCollection and the client
            // is in Flight or above. From a menu or a send-message screen, this does nothing.
            if (MainContent.Children.Count == 1 && MainContent.Children[0] is FlightCollection && CData.State >= ClientState.Flight)
            {
                FlightCollection.ClearInfo(command);
            }
        }

        internal void FocusChat()
        {
            FlightCollection.UpdateFocus();
        }

        internal void PassInfoToBox(string info)
        {
            PassInfoToBox(info, null);
        }

        internal void PassInfoToBox(string info, SEColor color)
        {
            FlightCollection.UpdateInfo(info, color);
        }

        internal void SendCommandToServer(string command, object sender)
        {
            FlightCollection.SendCommandToServer(command, sender);
        }

        internal void ShowInfoControl(ClientState s, string info, object dataItem)
        {
            ChangeState(s, info, dataItem);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Crashes are reported only while connected. The user is asked for a description, which
        /// may be left empty if the dialog is cancelled. When offline, the exception is left
        /// unhandled.
        /// </summary>
        private static void UserInterfaceDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            if (Connection.Connected)
            {
                var inputDialog = new InputDialog(InputDialog.InputType.Single, "Error detected", "An error has been detected, please provide a brief description of the events leading up to this error.");
                Connection.FlightService.SendErrorReport(e.Exception.ToString(), inputDialog.ShowDialog() == true ? inputDialog.txtInput.Text : string.Empty);
                e.Handled = true;
            }
        }

        private void FrmClientPreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F1:
                    // In the flight group, F1 asks the server for help. The key is not marked
                    // handled, so it still reaches focused controls.
                    if (CData.State >= ClientState.GlobalRadioRoom)
                    {
                        SendCommandToServer("HEL", this);
                    }
                    break;
                case Key.F11:
                    ToggleFullscreen();
                    e.Handled = true;
                    break;
                case Key.F12:
                    CaptureScreen();
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// The window proc hook has to be added once the HWND exists, which is why it is attached
        /// at SourceInitialized rather than in the constructor.
        /// </summary>
        private void SourceInitializedEvent(object sender, EventArgs e)
        {
            IntPtr handle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            System.Windows.Interop.HwndSource source = System.Windows.Interop.HwndSource.FromHwnd(handle);
            if (source != null)
            {
                source.AddHook(WindowManager.WindowProc);
            }
        }

        private static void MainClosing(object sender, CancelEventArgs e)
        {
            // In the flight group, closing is cancelled and "END" is sent to the server instead.
            // The server's reply then drives the exit to the menus.
            if (Connection.Connected && CData.State >= ClientState.GlobalRadioRoom)
            {
                e.Cancel = true;
                Connection.FlightService.SendCommandToServer("END");
            }
            else
            {
                // Shutdown is skipped while any window of type "Upgrade" is open, so an upgrade in
                // progress can finish.
                bool okToClose =
                    Application.Current.Windows.Cast<Window>().Count(w => w.GetType().Name == "Upgrade") <= 0;
                if (okToClose)
                {
                    Application.Current.Shutdown();
                }
            }
        }

        private void MainSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // These are Marlett glyphs: "1" shows the maximize box and "2" the restore box.
            MiMaximize.Header = WindowState == WindowState.Normal ? "1" : "2";
        }

        #endregion

        #region MenuHandlers

        /* File Menu */

        private void MiScreenCaptureClick(object sender, RoutedEventArgs e)
        {
            CaptureScreen();
        }

        private void MiPreferencesClick(object sender, RoutedEventArgs e)
        {
            var prefsdlg = new Preferences { Owner = this };
            prefsdlg.Show();
        }

        private void MiFullscreenClick(object sender, RoutedEventArgs e)
        {
            ToggleFullscreen();
        }

        private void MiDisconnectClick(object sender, RoutedEventArgs e)
        {            
            // This follows the same split as closing the window. In flight, "END" asks the server
            // to send the client back to the menus. Otherwise the client disconnects locally and
            // then shuts down.
            if (Connection.Connected && CData.State >= ClientState.GlobalRadioRoom)
            {
                Connection.FlightService.SendCommandToServer("END");
            }
            else
            {
                Connection.LocalDisconnect(false);
                // MainClosing is called directly with null arguments, which works only because the
                // else branch there never touches e.
                MainClosing(null, null);
            }
        }

        /* Menus Menu */

        private void MiMainMenuClick(object sender, RoutedEventArgs e)
        {
            ChangeState(ClientState.MenuGalaxyMain);
        }

        private void MiPlanetaryManagementClick(object sender, RoutedEventArgs e)
        {
            ChangeState(ClientState.MenuPMMain);
        }

        private void MiMessageCenterClick(object sender, RoutedEventArgs e)
        {
            ChangeState(ClientState.MenuGalaxyMessageCenter);
        }

        private void MiTeamsAndScoresClick(object sender, RoutedEventArgs e)
        {
            ChangeState(ClientState.MenuTeamsAndScores);
        }

        /* Command Menu */

        private void MiResizeChatClick(object sender, RoutedEventArgs e)
        {
            FlightCollection.ToggleChat();
        }

        private void MiResizeInfoClick(object sender, RoutedEventArgs e)
        {
            FlightCollection.ToggleInfo();
        }

        /* Map Menu */

        private void MiGalaxyMapClick(object sender, RoutedEventArgs e)
        {
            GalaxyMap.Visibility = Visibility.Visible;
            GalaxyMap.Focus();
        }

        private void MiProvinceMapClick(object sender, RoutedEventArgs e)
        {
            // A ShipType above 0 shows the map for the ship's own province. With no ship, province
            // 1 is shown.
            if (CData.PSS.ShipType > 0)
            {
                ProvMap.ShowProvMap();
            }
            else
            {
                ProvMap.Visibility=Visibility.Visible;
                ProvMap.ChangeToProv(1);
            }
            ProvMap.Focus();
        }

        private void MiLocateStarClick(object sender, RoutedEventArgs e)
        {
            Controls.GalaxyMap.ShowLocateStarDialog();
        }

        /* Help Menu */

        private void MiHelpClick(object sender, RoutedEventArgs e)
        {
            string clientVersion = GetType().Assembly.GetName().Version.ToString();
            string commonVersion = VersionGetter.GetVersion.ToString();
            MessageBox.Show(string.Format("PriroLin Client Version {0}{2}Common Library Version {1}", clientVersion, commonVersion, Environment.NewLine), "PriroLin Client Help");
        }

        #endregion

        #region Window Handlers

        private void MiToggleWindowStateClick(object sender, RoutedEventArgs e)
        {
            switch (WindowState)
            {
                case WindowState.Maximized:
                    WindowState = WindowState.Normal;
                    // Restoring from the maximize button also turns off Topmost, which ends
                    // fullscreen without going through ToggleFullscreen.
                    Topmost = false;
                    break;
                case WindowState.Normal:
                    WindowState = WindowState.Maximized;
                    break;
            }
        }

        private void MiMinimizeClick(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void TopMenuMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                // While in fullscreen, a double-click on the title leaves fullscreen instead of
                // just toggling maximize.
                if (Topmost)
                {
                    ToggleFullscreen();
                }
                else
                {
                    switch (WindowState)
                    {
                        case WindowState.Maximized:
                            WindowState = WindowState.Normal;
                            break;
                        case WindowState.Normal:
                            WindowState = WindowState.Maximized;
                            break;
                    }
                }
            }
            else
            {
                // DragMove must be called while the left button is down. This handler runs on
                // MouseLeftButtonDown, so that holds.
                DragMove();
            }
        }

        #endregion

        #region Server Message Handlers

        internal void DisplayStartLocations(SerializableDictionary<string,string> list)
        {
            // ChangeState has no case for this state. It only clears the content, and the picker
            // is added afterwards.
            ChangeState(ClientState.MenuSelectPlanet);
            MainContent.Children.Add(new SelectStartLocation(list));
        }

        internal void DisplayStartShips(IEnumerable<ShipConfiguration> list)
        {
            ChangeState(ClientState.MenuSelectShip);
            MainContent.Children.Add(new SelectShipConfiguration(list));
        }

        internal void EnterRadioRoom()
        {
            ChangeState(ClientState.GalaxyRadioRoom);
        }

        internal void ExitToMenu(bool clientDied)
        {
            if (clientDied)
            {
                MessageBox.Show("Your ship has been destroyed!", "Bad News");
            }
            ClearBuffers("cle");
            // This returns to the menu that matches the chat level: GlobalRadioRoom goes back to
            // the global main menu, and everything else goes to the galaxy main menu.
            ChangeState(CData.State == ClientState.GlobalRadioRoom ? ClientState.MenuGlobalMain : ClientState.MenuGalaxyMain);
        }

        internal void ReceiveCombatVisuals(CombatType type, System.Drawing.PointF start, System.Drawing.PointF end, DamageLineLocation hitEnd)
        {
            FlightCollection.pnlFlightView.DisplayCombat(type, start, end, hitEnd);
        }

        internal void ReceiveCommandBufferCount(int commandBufferCount)
        {
            CData.CommandBufferCount = commandBufferCount;
            FlightCollection.UpdateBuffer();
        }

        internal void ReceiveDamageGiven(DamageGiven damage)
        {
            string showHandle = damage.Target.Handle;
            string showShip = damage.Target.ShipNumber.ToString();
            string extraInfo = string.Empty;
            // First throws if the target's ship type is not among CData.GalaxyShips.
            var shipData = CData.GalaxyShips.First(scc => scc.ShipId == damage.Target.ShipType);
            // Entries whose Type flag is false get marked: probes with "+" and " (p)", missiles
            // with "-" and " (m)". Other entries are left unmarked.
            if (!shipData.Type)
            {
                switch (shipData.ShortName)
                {
                    case "PRO":
                        showHandle = string.Format("+{0}", showHandle);
                        showShip = string.Format("+{0}", showShip);
                        extraInfo = " (p)";
                        break;
                    case "MIS":
                        showHandle = string.Format("-{0}", showHandle);
                        showShip = string.Format("-{0}", showShip);
                        extraInfo = " (m)";
                        break;
                }
            }
            switch (damage.CombatType)
            {
                case CombatType.Laser:
                    foreach (var shipDamage in damage.Damage)
                    {
                        // Only laser hits name the damage key, such as the hit location, one line
                        // per entry. Other types print the combat type alone.
                        UpdateInfo(string.Format("Hit {0} ({1}){2} with {3} MW {4} {5}.", showShip, showHandle, extraInfo, shipDamage.Value, shipDamage.Key, damage.CombatType), SEColors.White);
                    }
                    Sounds.FireLaser.Play();
                    break;
                default:
                    foreach (var shipDamage in damage.Damage)
                    {
                        UpdateInfo(string.Format("Hit {0} ({1}){2} with {3} MW {4}.", showShip, showHandle, extraInfo, shipDamage.Value, damage.CombatType), SEColors.White);
                    }
                    if (damage.CombatType == CombatType.Torpedo)
                    {
                        Sounds.FireTorpedo.Play();
                    }
                    break;
            }
        }

        internal void ReceiveDamageTaken(DamageTaken damage, PlayerStatusSelf newStatus)
        {
            foreach (int shipDamage in damage.HitsTaken)
            {
                UpdateInfo(string.Format("Ship {0} ({1}) hits with {2} MW {3}.", damage.Source.Handle, damage.Source.ShipNumber, shipDamage, damage.CombatType), SEColors.Red);
            }
            foreach (string s in damage.AdditionalDamages)
            {
                UpdateInfo(s, SEColors.Red);
            }
            // Status is replaced only after the messages are printed. The sound follows, and types
            // other than these three play nothing.
            CData.PSS = newStatus;
            switch (damage.CombatType)
            {
                case CombatType.Missile:
                    Sounds.HitByMissile.Play();
                    break;
                case CombatType.Laser:
                case CombatType.Torpedo:
                    Sounds.HitByTorpedoOrLaser.Play();
                    break;
            }
        }

        internal void ReceiveGalaxyStatusSelf(PlayerStatusSelf newPSS)
        {
            CData.PSS = newPSS;
            switch (CData.State)
            {
                case ClientState.MenuSelectGalaxy:
                    ChangeState(ClientState.MenuGalaxyMain);
                    break;
                case ClientState.MenuTeamsAndScores: // Looking at the Galaxy's Team, and Player Lists
                    ((TeamsAndScores)MainContent.Children[0]).UpdateList();
                    break;
                case ClientState.GalaxyRadioRoom: // In the Galaxy Radio Room
                    FlightCollection.ChatBox.UpdateChatBox();
                    break;
            }
        }

        internal void ReceiveGlobalStatusSelf(GlobalSelf newGS)
        {
            // A null GS means no global status has been received yet. Only that first message
            // switches to the global main menu; later ones only update the data.
            bool initialLogin = CData.GS == null; // Used to detect our first login to the global server
            CData.GS = newGS;
            if (initialLogin)
            {
                /* Switch to the global main menu if this is the initial login */
                ChangeState(ClientState.MenuGlobalMain);
            }
            ChangeAppTitle("PriroLin Client Alpha (Galaxy: None Selected)");
            //Reprint the global chatbox if they are viewing the chatbox and we get a new GSGlobalSelf.

            if (CData.State == ClientState.GlobalRadioRoom)
            {
                FlightCollection.ChatBox.UpdateChatBox();
            }
        }

        internal void ReceiveInStarData(SystemLibrary o, bool isShip)
        {
            if (isShip)
            {
                // Only the player's own ship entering a star replaces CurrentStar. A probe's entry
                // is just reported.
                CData.CurrentStar = o;
            }
            else
            {
                UpdateInfo(string.Format("Probe has entered star {0}.", o.Star), SEColors.LawnGreen);
            }
            DrawScreen();
            // ProvMap is static and must already be assigned, or this throws.
            if (ProvMap.Visibility == Visibility.Visible)
            {
                ProvMap.UpdateMap();
            }
        }

        internal void ReceiveInventoryOther(InventoryOther invOther)
        {
            UpdateInfo(string.Format("Inventory for {0}{1}", invOther.PlanetString, invOther.ColonyName.Length > 0 ? string.Format(" ({0})", invOther.ColonyName) : string.Empty));
            UpdateInfo(string.Format("Probes:\t{0}", invOther.Probes));
            UpdateInfo(string.Format("Torpedoes:\t{0}", invOther.Torpedoes));
            UpdateInfo(string.Format("Missiles:\t{0}", invOther.Missiles));
        }

        internal void ReceiveInventorySelf(InventorySelf invSelf)
        {
            UpdateInfo(string.Format("Inventory for {0}{1}", invSelf.PlanetString, invSelf.ColonyName.Length > 0 ? string.Format(" ({0})", invSelf.ColonyName) : string.Empty));
            UpdateInfo(string.Format("Probes:\t{0}", invSelf.Probes));
            UpdateInfo(string.Format("Torpedoes: {0}", invSelf.Torpedoes));
            UpdateInfo(string.Format("Missiles:\t{0}", invSelf.Missiles));
            UpdateInfo(string.Format("Troops:\t{0:#,0.##}", invSelf.Troops));
            UpdateInfo(string.Format("Guns:\t{0:#,0.##}", invSelf.Guns));
            UpdateInfo(string.Format("Fighters:\t{0:#,0.##}", invSelf.Fighters));
            UpdateInfo(string.Format("TR:\t{0:#,0.##}", invSelf.TR));
            UpdateInfo(string.Format("DD:\t{0:#,0.##}", invSelf.DD));
            UpdateInfo(string.Format("CR:\t{0:#,0.##}", invSelf.CR));
            UpdateInfo(string.Format("BC:\t{0:#,0.##}", invSelf.BC));
            UpdateInfo(string.Format("BS:\t{0:#,0.##}", invSelf.BS));
        }

        internal void ReceiveLaserLocStatus(bool status, SelectedShip ship)
        {
            if (status)
            {
                UpdateInfo(string.Format("Lasers locked on {0}.", ship), SEColors.Red);
                CData.LockedShip = ship;
                Sounds.LockLaser.Play();
            }
            else if(null!=ship)
            {
                UpdateInfo(string.Format("Lasers lost lock on {0}.", ship), SEColors.Orange);
                CData.LockedShip = null;
            }
        }

        internal void ReceiveNavLost()
        {
            UpdateInfo("Navigation target lost due to computer damage.", SEColors.Red);
            CData.NavTarget = null;
        }

        internal void ReceiveTargetShip(int shipNumber, int shipType, string handle)
        {
            CData.SelectedShip = new SelectedShip(shipNumber, shipType, handle, CData.GalaxyShips);
            UpdateInfo(string.Format("Target set to {0}", CData.SelectedShip), SEColors.LawnGreen);
        }

        internal void ReceiveTorpedoLoad(int tube)
        {
            UpdateInfo(string.Format("Torpedo tube {0} loaded.", tube), SEColors.LawnGreen);
            Sounds.LoadTorpedo.Play();
        }

        internal static void ReceiveUpgradeInstructions(VersionInfo vi)
        {
            // No need to hold onto this, each one manages its own self
            new Upgrade(vi);
        }

        internal void UpdateChat(string text)
        {
            UpdateChat(text, null);
        }

        internal void UpdateChat(string text, SEColor color)
        {
            FlightCollection.UpdateChat(text, color);
        }

        internal void UpdateInfo(string text)
        {
            UpdateInfo(text, null);
        }

        internal void UpdateInfo(string text, SEColor color)
        {
            FlightCollection.UpdateInfo(text, color);
        }

        internal void UpdateDictionary()
        {
            if (CData.State >= ClientState.GlobalRadioRoom)
            {
                FlightCollection.UpdateDictionary();
            }
        }

        internal void ForceFlightState()
        {
            ChangeState(ClientState.Flight);
        }

        internal void UpdatePlayersStatus(PlayerStatusSelf newPss, List<PlayerStatusOther> newPso)
        {
            CData.PSS = newPss;
            if (newPso != null)
            {
                CData.UpdatePlayersList(newPso);
            }
            // Status updates arrive only while flying, so the Exit item is relabeled here without
            // waiting for UpdateMenus.
            MiDisconnect.Header = "Exit To Menus";
            DrawScreen();
        }

        internal void UpdatePlayersStatus(PlayerStatusSelfShort newPsss, List<PlayerStatusOther> newPso)
        {
            // The short status updates the existing PSS in place, so a full PlayerStatusSelf must
            // have arrived before this.
            CData.PSS.UpdateLocation(newPsss);
            if (newPso != null)
            {
                CData.UpdatePlayersList(newPso);
            }
            MiDisconnect.Header = "Exit To Menus";
            DrawScreen();
        }

        internal void UpdateRightPanel(object o)
        {
            FlightCollection.pnlRightPanel.UpdateRightPanel(o);
        }
        #endregion
    }
}
