#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using PriroLin.Client.Classes;
using PriroLin.Client.Controls;
using PriroLin.Client.Controls.Flight;
using PriroLin.Client.Controls.Menu;
using PriroLin.Client.Controls.Menu.PlanetaryManagement;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.FlightService;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.MessageData;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.Resources.Text;
using PriroLin.Common.StarData;
using Velopack;
using static PriroLin.Client.Classes.Resources;

#endregion

namespace PriroLin.Client
{
    /// <summary>
    ///     Interaction logic for PriroLinClient.xaml
    /// </summary>
    public sealed partial class PriroLinClient : IPriroLinClient
    {
        #region Static Properties

        /// <summary>
        /// The user's own data folder: the settings database lives here, and so do logs and
        /// screenshots unless the preferences move them to the game folder.
        /// </summary>
        private static string UserDataFolder { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "PriroLin Client");

        /// <summary>
        /// The title always starts with the none-selected placeholder, which LoadingGalaxyData
        /// replaces with the galaxy's name.
        /// </summary>
        private static string InitialTitle => $"PriroLin Client Alpha (Galaxy: {Strings.NoneSelected})";

        #endregion

        #region Constructors

        public PriroLinClient()
        {
            InitializeComponent();
            // The first use of UIThread captures the synchronization context, so it must happen
            // here on the UI thread before any server push can arrive.
            _ = UIThread.UISyncContext;
            Application.Current.DispatcherUnhandledException += UserInterfaceDispatcherUnhandledException;
            Closing += MainClosing;
            StateChanged += ScreenHandler.WindowStateChanged;
            SizeChanged += MainSizeChanged;
            SelectionColorHack.ApplySelectionColorHack();
            ReadMachineInformation();
            // ClientData asks for the layout and builds the FlightServiceClient, so the boxes
            // that UI hands out must exist before it.
            UI = new ClientUserInterface();
            ClientData = new ClientData(this);
            ChangeAppTitle(InitialTitle);
        }

        #endregion

        #region Properties

        public ClientData ClientData { get; }

        public IClientUserInterface UI { get; }

        public string MACAddress { get; private set; }

        public string PlatformName { get; private set; }

        public string OperatingSystem { get; private set; }

        public string MachineName { get; private set; }

        public string MachineUserName { get; private set; }

        public string ScreenResolution { get; private set; }

        /// <summary>
        /// The game folder's Data folder when the preferences ask for it, otherwise the user's data
        /// folder. Created on first use, since screenshots and logs are written straight into it.
        /// </summary>
        public string BaseDataPath
        {
            get
            {
                string path = Settings.Preferences.UseGameFolderForData ? Path.Combine(AppContext.BaseDirectory, "Data") : UserDataFolder;
                Directory.CreateDirectory(path);
                return path;
            }
        }

        private string _currentDataPath;

        /// <summary>
        /// Set relative to BaseDataPath (the player id, then the galaxy folder under it); read back
        /// as the full path. Setting the path creates the folder if it is missing.
        /// </summary>
        public string CurrentDataPath
        {
            get => _currentDataPath ?? BaseDataPath;
            set
            {
                _currentDataPath = Path.Combine(BaseDataPath, value);
                Directory.CreateDirectory(_currentDataPath);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs the work on the UI thread: at once when already there, otherwise posted through
        /// UIThread.UISyncContext. The returned task ends when the work has.
        /// </summary>
        private Task OnUIThread(Func<Task> work)
        {
            if (Dispatcher.CheckAccess())
            {
                return work();
            }
            var done = new TaskCompletionSource();
            UIThread.UISyncContext.Post(async _ =>
            {
                try
                {
                    await work();
                    done.SetResult();
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                }
            }, null);
            return done.Task;
        }

        /// <summary>
        /// Read once: the FlightServiceClient may ask for these from a network thread.
        /// </summary>
        private void ReadMachineInformation()
        {
            // The first interface that is up and not a loopback gives the address; none gives an
            // empty string.
            MACAddress = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.GetPhysicalAddress().ToString())
                .FirstOrDefault() ?? string.Empty;
            PlatformName = Environment.OSVersion.Platform.ToString();
            OperatingSystem = RuntimeInformation.OSDescription;
            MachineName = Environment.MachineName;
            MachineUserName = Environment.UserName;
            ScreenResolution = $"{SystemParameters.PrimaryScreenWidth}x{SystemParameters.PrimaryScreenHeight}";
        }

        /// <summary>
        /// Start-up after the window is loaded: settings, error log folder, window size, layout,
        /// then the update check, which leads on to the log-in screen.
        /// </summary>
        private async Task Start()
        {
            await Settings.Initialize(UserDataFolder);
            ErrorLogger.SetDataRoot(BaseDataPath);
            await ScreenHandler.HandleScreenSize();
            await UpdateUILayout(true);
            await CalculateScale(!Settings.Preferences.DisableUIScaling);
            await ChangeState(this, ClientState.CheckingForUpdates);
        }

        /// <summary>
        /// Galaxy menu requests made while the player is in the galaxy radio room or in flight go
        /// to the MenusWindow, so the flight screen stays up behind it. Other states, such as the
        /// log-in screen after a lost connection, still replace the flight screen.
        /// </summary>
        private bool IsForMenusWindow(ClientState newState) =>
            ClientData.State >= ClientState.GalaxyRadioRoom && ClientData.SelectedGalaxyId != 0
            && newState is ClientState.MenuChangeHandle or ClientState.MenuChangeCommunicationPreferences
                or ClientState.MenuGalaxyMain or ClientState.MenuGalaxyInfo
                or (>= ClientState.MenuPlanetaryManagementMenu and <= ClientState.MenuScoresFinal);

        private async Task HostState(ClientState s, string info, object dataItem)
        {
            // States are ordered: every value from GlobalRadioRoom upward is hosted inside one
            // FlightCollection. Comparisons throughout this class depend on that ordering.
            ClientState oldState = ClientData.State;
            ClientData.State = s;
            // Content is torn down only when the move leaves or enters the flight group. Moves
            // between flight-group states keep the same FlightCollection, along with its chat and
            // info buffers.
            if(oldState < ClientState.GlobalRadioRoom || s < ClientState.GlobalRadioRoom)
            {
                // Children are disposed before Clear so that controls holding resources let them
                // go. Clear by itself only detaches them. The FlightCollection is kept for the
                // next flight, only its boxes are taken out.
                foreach (IDisposable d in MainContent.Children.OfType<IDisposable>().Where(d => d != UI.FlightCollection))
                {
                    d.Dispose();
                }
                MainContent.Children.Clear();
                await UI.FlightCollection.ClearChatInfoVisuals();
            }
            switch (s)
            {
                case ClientState.CheckingForUpdates:
                    MainContent.Children.Add(new CheckingForUpdates());
                    break;
                case ClientState.UpdateInProgress:
                    MainContent.Children.Add(new UpdateInProgress((UpdateInfo)dataItem));
                    break;
                case ClientState.LogIn:
                    // Logging in starts a new session, so a galaxy left from the last one is let go.
                    await ClientData.DisposeGalaxyData();
                    await ChangeAppTitle(InitialTitle);
                    MainContent.Children.Add(new LogIn());
                    break;
                case ClientState.MenuGlobalMain:
                    MainContent.Children.Add(new GlobalMain());
                    break;
                case ClientState.MenuChangeHandle:
                    MainContent.Children.Add(new ChangeHandle());
                    break;
                case ClientState.MenuChangeCommunicationPreferences:
                    MainContent.Children.Add(new ChangeCommunicationPreferences());
                    break;
                case ClientState.MenuSelectGalaxy:
                    MainContent.Children.Add(new SelectGalaxy());
                    break;
                case ClientState.MenuLoadingGalaxyData:
                    MainContent.Children.Add(new LoadingGalaxyData((GalaxyInfo)dataItem));
                    break;
                case ClientState.MenuGalaxyMain:
                    MainContent.Children.Add(new GalaxyMain());
                    break;
                case ClientState.MenuSelectLocation:
                    MainContent.Children.Add(new SelectStartLocation((Dictionary<string, string>)dataItem));
                    break;
                case ClientState.MenuSelectShip:
                    MainContent.Children.Add(new SelectShipConfiguration((IEnumerable<ShipConfiguration>)dataItem));
                    break;
                case ClientState.MenuPlanetaryManagementMenu:
                    MainContent.Children.Add(new PlanetaryManagementMenu());
                    break;
                case ClientState.MenuPlanetaryManagementSelectColony:
                    MainContent.Children.Add(new SelectColony());
                    break;
                case ClientState.MenuPlanetaryManagementOperations:
                    MainContent.Children.Add(new Operations());
                    break;
                case ClientState.MenuPlanetaryManagementLabor:
                    MainContent.Children.Add(new Labor());
                    break;
                case ClientState.MenuPlanetaryManagementStockpiles:
                    MainContent.Children.Add(new Stockpiles());
                    break;
                case ClientState.MenuPlanetaryManagementShipyards:
                    MainContent.Children.Add(new Shipyards());
                    break;
                case ClientState.MenuGalaxyMessageCenter:
                    MainContent.Children.Add(new GalaxyMessageCenter());
                    break;
                case ClientState.MenuSendMessage:
                    // Without a SendMessageBase there is nobody to write to, so the screen stays
                    // empty.
                    if (dataItem is SendMessageBase sendMessageBase)
                    {
                        MainContent.Children.Add(new SendMessage(sendMessageBase));
                    }
                    break;
                case ClientState.MenuTeamsAndScores:
                    MainContent.Children.Add(new TeamsAndScores());
                    break;
                case ClientState.MenuTeamManagement:
                    MainContent.Children.Add(new TeamManagement());
                    break;
                case ClientState.MenuGlobalOnline:
                case ClientState.MenuGlobalArchivedGalaxy:
                case ClientState.MenuGalaxyInfo:
                case ClientState.MenuPlanetaryManagementEconomicReport:
                case ClientState.MenuPlanetaryManagementEconomicReportAll:
                case ClientState.MenuScoresLeaderboard:
                case ClientState.MenuScoresPlayers:
                case ClientState.MenuScoresTeams:
                case ClientState.MenuScoresPlayer:
                case ClientState.MenuScoresTeam:
                case ClientState.MenuScoresFinal:
                    MainContent.Children.Add(new InfoControl(s, info, dataItem));
                    break;
                case ClientState.GlobalRadioRoom:
                case ClientState.GalaxyRadioRoom:
                case ClientState.Flight:
                case ClientState.FullScreenChat:
                case ClientState.FullScreenInfo:
                    // The FlightCollection is added only on entry from a menu state. Otherwise the
                    // one already shown stays, and only its view changes.
                    if (!MainContent.Children.Contains((UIElement)UI.FlightCollection))
                    {
                        MainContent.Children.Add((UIElement)UI.FlightCollection);
                    }
                    // The view reads ClientData.State, so it must already be assigned here.
                    await UI.FlightCollection.UpdateView(s);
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
                await DrawScreen();
            }
        }

        private async Task DrawScreen()
        {
            if (ClientData.State >= ClientState.GlobalRadioRoom)
            {
                await UI.FlightCollection.DrawScreen();
            }
        }

        private async Task UpdateComputerMenu(ComputerMenuItem menu)
        {
            await UI.FlightCollection.UpdateComputerMenu(menu);
        }

        private void UpdateMenus()
        {
            bool galaxyLoaded = ClientData.SelectedGalaxyId != 0;
            // Flight and every state above it turn Exit into a return to the menus.
            if (ClientData.State >= ClientState.Flight)
            {
                MiDisconnect.Header = "Exit To Menus";
                MenuMenus.IsEnabled = galaxyLoaded;
                MenuCommand.IsEnabled = true;
                MenuMaps.IsEnabled = galaxyLoaded;
            }
            else if (ClientData.State >= ClientState.MenuGalaxyMain)
            {
                MiDisconnect.Header = "Exit";
                // GlobalRadioRoom sits between MenuGalaxyMain and Flight, so this branch also
                // covers the radio rooms. The galaxy menus and maps need a loaded galaxy, which the
                // global room does not have.
                MenuMenus.IsEnabled = galaxyLoaded && ClientData.State != ClientState.GlobalRadioRoom;
                MenuCommand.IsEnabled = false;
                MenuMaps.IsEnabled = galaxyLoaded && ClientData.State != ClientState.GlobalRadioRoom;
            }
            else
            {
                MiDisconnect.Header = "Exit";
                MenuMenus.IsEnabled = false;
                MenuCommand.IsEnabled = false;
                MenuMaps.IsEnabled = false;
            }
        }

        /// <summary>
        /// From the radio room or flight the menu opens in the MenusWindow; from the galaxy menus
        /// it replaces the current screen.
        /// </summary>
        private async Task ShowGalaxyMenu(MainMenu menu, ClientState state)
        {
            if (ClientData.State >= ClientState.GalaxyRadioRoom)
            {
                await ClientData.GalaxyData.UI.MenusWindow.ShowMenu(menu);
            }
            else
            {
                await ChangeState(this, state);
            }
        }

        /// <summary>
        /// Looks up the bottom-button bar by name inside each hosted screen; screens without one
        /// are skipped.
        /// </summary>
        private async Task UpdateMessageButtons()
        {
            foreach (GalaxyBottomButtons buttons in MainContent.Children.OfType<FrameworkElement>().Select(fe => fe.FindName("GalaxyBottomButtons")).OfType<GalaxyBottomButtons>())
            {
                await buttons.UpdateMessageButton();
            }
        }

        /// <summary>
        /// Full entries replace or add ships, partial ones move ships already known, unchanged ones
        /// keep theirs; ships in none of the three have left the view and are dropped.
        /// </summary>
        private void UpdatePlayersList(Collection<PlayerStatusOther> full, Collection<PlayerStatusOtherPartial> partial, Collection<PlayerStatusOtherUnchanged> unchanged)
        {
            var others = ClientData.GalaxyData.PlayerStatusOthers;
            var keep = new HashSet<string>((full ?? []).Select(p => p.UniqueId)
                .Concat((partial ?? []).Select(p => p.UniqueId))
                .Concat((unchanged ?? []).Select(p => p.UniqueId)));
            foreach (string gone in others.Keys.Where(k => !keep.Contains(k)).ToList())
            {
                others.Remove(gone);
            }
            foreach (var p in full ?? [])
            {
                others[p.UniqueId] = p;
            }
            foreach (var p in partial ?? [])
            {
                if (others.TryGetValue(p.UniqueId, out var known))
                {
                    CopyLocation(p, known);
                }
            }
        }

        private static void CopyLocation(PlayerStatusLocation from, PlayerStatusLocation to)
        {
            to.Id = from.Id;
            to.ShipConfigurationId = from.ShipConfigurationId;
            to.X = from.X;
            to.Y = from.Y;
            to.Direction = from.Direction;
            to.Velocity = from.Velocity;
            to.InStar = from.InStar;
            to.OnPlanet = from.OnPlanet;
        }

        /// <summary>
        /// The ship name for an inventory slot, by the shipyard id of the galaxy's ships.
        /// </summary>
        private string ShipSlotName(int slot) =>
            ClientData.GalaxyData.GalaxyShips.FirstOrDefault(sc => sc.ShipyardShipId == slot)?.LongName ?? $"Ship {slot}";

        #endregion

        #region Internal Methods

        public Task ChangeAppTitle(string newTitle) => OnUIThread(() =>
        {
            Title = newTitle;
            TitleLabel.Content = newTitle;
            return Task.CompletedTask;
        });

        public Task ChangeComputerMenu(ComputerMenuItem menu) => OnUIThread(() => UpdateComputerMenu(menu));

        public Task ChangeState(object sender, ClientState newState, string info = "", object dataItem = null) => OnUIThread(async () =>
        {
            if (IsForMenusWindow(newState))
            {
                await ClientData.GalaxyData.UI.MenusWindow.ChangeState(newState, info, dataItem);
                return;
            }
            await HostState(newState, info, dataItem);
        });

        /// <summary>
        /// Buffers are cleared only while the flight screen is up, in Flight or above. From a menu
        /// this does nothing.
        /// </summary>
        public Task ClearBuffers(string command) => OnUIThread(async () =>
        {
            if (ClientData.State >= ClientState.Flight)
            {
                await UI.InputBox.Clear(command);
            }
        });

        public Task SendCommandToServer(string command, object sender) => OnUIThread(() => UI.FlightCollection.SendCommandToServer(command, sender));

        /// <summary>
        /// Scales the hosted screens with the window from the 1024 x 768 they are laid out for;
        /// without scaling they keep their own size.
        /// </summary>
        public Task CalculateScale(bool scale) => OnUIThread(() =>
        {
            double factor = scale && ActualWidth > 0 && ActualHeight > 0 ? Math.Min(ActualWidth / 1024d, ActualHeight / 768d) : 1d;
            MainContent.LayoutTransform = new ScaleTransform(factor, factor);
            return Task.CompletedTask;
        });

        /// <summary>
        /// Picks FlightCollection1 for the original layout and FlightCollection2 for widescreen.
        /// A new layout replaces the old collection in place; otherwise layoutChanged redraws it.
        /// </summary>
        public Task UpdateUILayout(bool layoutChanged = false) => OnUIThread(async () =>
        {
            var current = UI.FlightCollection;
            bool wantOriginal = Settings.Preferences.Layout == DisplayLayout.Original;
            bool hosted = current != null && MainContent.Children.Contains((UIElement)current);
            if (current == null || (current is FlightCollection1) != wantOriginal)
            {
                if (current != null)
                {
                    await current.ClearChatInfoVisuals();
                    MainContent.Children.Remove((UIElement)current);
                    current.Dispose();
                }
                UI.FlightCollection = wantOriginal ? new FlightCollection1() : new FlightCollection2();
                if (hosted)
                {
                    MainContent.Children.Add((UIElement)UI.FlightCollection);
                }
            }
            if (hosted && (layoutChanged || current != UI.FlightCollection))
            {
                await UI.FlightCollection.UpdateView(ClientData.State);
                await DrawScreen();
            }
        });

        public Task UpdateColors(int id) => UpdateColors([id]);

        /// <summary>
        /// Redraws what shows colour tags: the flight view always, the maps while they are open.
        /// </summary>
        public Task UpdateColors(IEnumerable<int> ids) => OnUIThread(async () =>
        {
            if (!ids.Any() || ClientData.SelectedGalaxyId == 0)
            {
                return;
            }
            await UI.FlightCollection.FlightView.UpdateSelectionsAndColors();
            await ClientData.GalaxyData.UI.PlanetLibrary.UpdateStarColorList(ids);
            if (ClientData.GalaxyData.UI.GalaxyMap.IsVisible)
            {
                await ClientData.GalaxyData.UI.GalaxyMap.DrawNeededStars();
            }
            if (ClientData.GalaxyData.UI.ProvinceMap.IsVisible)
            {
                await ClientData.GalaxyData.UI.ProvinceMap.UpdateMap();
            }
        });

        public Task UpdateNewMail() => OnUIThread(async () =>
        {
            await UpdateMessageButtons();
            if (ClientData.SelectedGalaxyId != 0 && ClientData.GalaxyData.UI != null)
            {
                await ClientData.GalaxyData.UI.MenusWindow.UpdateMessageButton();
            }
        });

        public Task ShowMessageBox(string messageText, string messageTitle = "") => OnUIThread(() =>
        {
            SEMessageBox.Show(messageText, messageTitle);
            return Task.CompletedTask;
        });

        /// <summary>
        /// Disposing the galaxy data also closes the galaxy's windows.
        /// </summary>
        public Task DisposeGalaxyData() => OnUIThread(() => ClientData.DisposeGalaxyData());

        /// <summary>
        /// Back to the global main menu, with the galaxy's data and windows gone and the title
        /// back to none selected.
        /// </summary>
        public Task DeselectGalaxy(bool galaxyClosed) => OnUIThread(async () =>
        {
            if (galaxyClosed)
            {
                SEMessageBox.Show("The galaxy has closed.");
            }
            await DisposeGalaxyData();
            await ChangeAppTitle(InitialTitle);
            await HostState(ClientState.MenuGlobalMain, string.Empty, null);
        });

        #endregion

        #region Event Handlers

        /// <summary>
        /// Every crash is written to the error log. While connected it is also reported: the user
        /// is asked for a description, which may be left empty if the dialog is cancelled. When
        /// offline, the exception is left unhandled.
        /// </summary>
        private async void UserInterfaceDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            ErrorLogger.LogError(e.Exception);
            if (ClientData?.FlightServiceClient?.Connected == true)
            {
                e.Handled = true;
                var inputDialog = new InputDialog(InputDialog.InputType.Text, "Error detected", "An error has been detected, please provide a brief description of the events leading up to this error.");
                inputDialog.ShowDialog();
                await ClientData.FlightServiceClient.SendErrorReport(e.Exception.ToString(), inputDialog.Validated ? inputDialog.Input.Text : string.Empty);
            }
        }

        private async void FrmClientLoaded(object sender, RoutedEventArgs e)
        {
            await Start();
        }

        private async void FrmClientPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+F1 to Ctrl+F12 are the flight macros, so they are left to the flight screen.
            switch (Keyboard.Modifiers == ModifierKeys.Control ? Key.None : e.Key)
            {
                case Key.F1:
                    // In the flight group, F1 asks the server for help. The key is not marked
                    // handled, so it still reaches focused controls.
                    if (ClientData.State >= ClientState.GlobalRadioRoom)
                    {
                        await SendCommandToServer("HEL", this);
                    }
                    break;
                case Key.F11:
                    e.Handled = true;
                    await ScreenHandler.ToggleFullscreen();
                    break;
                case Key.F12:
                    e.Handled = true;
                    await ScreenCapture.CaptureScreen();
                    break;
            }
        }

        private void MainClosing(object sender, CancelEventArgs e)
        {
            // In the flight group, closing is cancelled and "END" is sent to the server instead.
            // The server's reply then drives the exit to the menus.
            if (ClientData.FlightServiceClient.Connected && ClientData.State >= ClientState.GlobalRadioRoom)
            {
                e.Cancel = true;
                _ = ClientData.FlightServiceClient.SendCommandToServer("END");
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

        private async void MainSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // These are Marlett glyphs: "1" shows the maximize box and "2" the restore box.
            MiMaximize.Header = WindowState == WindowState.Normal ? "1" : "2";
            await CalculateScale(!Settings.Preferences.DisableUIScaling);
        }

        #endregion

        #region MenuHandlers

        /* File Menu */

        private async void MiScreenCaptureClick(object sender, RoutedEventArgs e)
        {
            await ScreenCapture.CaptureScreen();
        }

        private void MiPreferencesClick(object sender, RoutedEventArgs e)
        {
            new Controls.Preferences { Owner = this }.Show();
        }

        private async void MiFullscreenClick(object sender, RoutedEventArgs e)
        {
            await ScreenHandler.ToggleFullscreen();
        }

        private async void MiDisconnectClick(object sender, RoutedEventArgs e)
        {            
            // This follows the same split as closing the window. In flight, "END" asks the server
            // to send the client back to the menus. Otherwise the client disconnects locally and
            // then shuts down.
            if (ClientData.FlightServiceClient.Connected && ClientData.State >= ClientState.GlobalRadioRoom)
            {
                await ClientData.FlightServiceClient.SendCommandToServer("END");
            }
            else
            {
                if (ClientData.FlightServiceClient.Connected)
                {
                    await ClientData.FlightServiceClient.LocalDisconnect();
                }
                // MainClosing is called directly with a fresh argument, which the else branch
                // there never cancels.
                MainClosing(this, new CancelEventArgs());
            }
        }

        /* Menus Menu */

        private async void MiMainMenuClick(object sender, RoutedEventArgs e)
        {
            await ShowGalaxyMenu(MainMenu.GalaxyMain, ClientState.MenuGalaxyMain);
        }

        private async void MiPlanetaryManagementClick(object sender, RoutedEventArgs e)
        {
            await ShowGalaxyMenu(MainMenu.PlanetaryManagement, ClientState.MenuPlanetaryManagementMenu);
        }

        private async void MiMessageCenterClick(object sender, RoutedEventArgs e)
        {
            await ShowGalaxyMenu(MainMenu.MessageCenter, ClientState.MenuGalaxyMessageCenter);
        }

        private async void MiTeamsAndScoresClick(object sender, RoutedEventArgs e)
        {
            await ShowGalaxyMenu(MainMenu.TeamsAndScores, ClientState.MenuTeamsAndScores);
        }

        /* Command Menu */

        private async void MiResizeChatClick(object sender, RoutedEventArgs e)
        {
            await UI.FlightCollection.ToggleChat();
        }

        private async void MiResizeInfoClick(object sender, RoutedEventArgs e)
        {
            await UI.FlightCollection.ToggleInfo();
        }

        /* Map Menu */

        private async void MiGalaxyMapClick(object sender, RoutedEventArgs e)
        {
            await ClientData.GalaxyData.UI.GalaxyMap.ShowGalaxyMap();
        }

        private async void MiProvinceMapClick(object sender, RoutedEventArgs e)
        {
            await ClientData.GalaxyData.UI.ProvinceMap.ShowProvinceMap();
        }

        private async void MiLocateStarClick(object sender, RoutedEventArgs e)
        {
            await ClientData.GalaxyData.UI.GalaxyMap.ShowFindStarDialog();
        }

        /* Help Menu */

        private async void MiHelpCommandClick(object sender, RoutedEventArgs e)
        {
            if (ClientData.State >= ClientState.GlobalRadioRoom)
            {
                await SendCommandToServer("HEL", this);
            }
        }

        private void MiHelpClick(object sender, RoutedEventArgs e)
        {
            string clientVersion = GetType().Assembly.GetName().Version.ToString();
            string commonVersion = VersionGetter.GetVersion.ToString();
            SEMessageBox.Show(string.Format("PriroLin Client Version {0}{2}Common Library Version {1}", clientVersion, commonVersion, Environment.NewLine), "PriroLin Client Help");
        }

        #endregion

        #region Window Handlers

        private void MiToggleWindowStateClick(object sender, RoutedEventArgs e)
        {
            ScreenHandler.ToggleWindowStateClick(sender, e);
        }

        private void MiMinimizeClick(object sender, RoutedEventArgs e)
        {
            ScreenHandler.MinimizeClick(sender, e);
        }

        private void TopMenuMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ScreenHandler.TopMenuMouseLeftButtonDown(sender, e);
        }

        #endregion

        #region Server Message Handlers

        public Task AddChatText(string info, SEColor? color = null) => OnUIThread(() => UI.FlightCollection.UpdateChat(info, color));

        public Task AddInfoText(string info, SEColor? color = null) => OnUIThread(() => UI.FlightCollection.UpdateInfo(info, color));

        public Task DisplayStartLocations(Dictionary<string, string> startLocations) =>
            OnUIThread(() => HostState(ClientState.MenuSelectLocation, string.Empty, startLocations));

        public Task DisplayStartShips(Collection<ShipConfiguration> shipConfigurations) =>
            OnUIThread(() => HostState(ClientState.MenuSelectShip, string.Empty, shipConfigurations));

        public Task EnterRadioRoom() => OnUIThread(() => HostState(ClientState.GalaxyRadioRoom, string.Empty, null));

        public Task ExitToMenu(ExitToMenuReason exitToMenuReason) => OnUIThread(async () =>
        {
            switch (exitToMenuReason)
            {
                case ExitToMenuReason.ShipDestroyed:
                    SEMessageBox.Show("Your ship has been destroyed!", "Bad News");
                    break;
                case ExitToMenuReason.ShipOverheated:
                    SEMessageBox.Show("Your ship has overheated!", "Bad News");
                    break;
                case ExitToMenuReason.ShipRanOutOfEnergy:
                    SEMessageBox.Show("Your ship has run out of energy!", "Bad News");
                    break;
                case ExitToMenuReason.WarFlightEnded:
                    SEMessageBox.Show("Flight in this galaxy has ended.");
                    break;
            }
            await ClearBuffers("CLS INF");
            // This returns to the menu that matches the chat level: GlobalRadioRoom goes back to
            // the global main menu, and everything else goes to the galaxy main menu.
            await HostState(ClientData.State == ClientState.GlobalRadioRoom ? ClientState.MenuGlobalMain : ClientState.MenuGalaxyMain, string.Empty, null);
        });

        public Task ReceiveCombatVisuals(CombatType combatType, SEPoint startPoint, SEPoint endPoint, DamageLineLocation hitEnd) =>
            OnUIThread(() => UI.FlightCollection.FlightView.DisplayCombat(combatType, startPoint, endPoint, hitEnd));

        public Task ReceiveCommandBufferCount(int commandBufferCount) => OnUIThread(async () =>
        {
            ClientData.CommandBufferCount = commandBufferCount;
            await UI.FlightCollection.UpdateBuffer();
        });

        public Task ReceiveDamageGiven(DamageGiven damage) => OnUIThread(async () =>
        {
            string showHandle = damage.Target.Handle;
            string showShip = damage.Target.Id.ToString();
            string extraInfo = string.Empty;
            // Probes get "+" and " (p)", missiles "-" and " (m)"; ships are left unmarked. A ship
            // configuration the galaxy does not list counts as a ship.
            switch (ClientData.GalaxyData.GalaxyShips.FirstOrDefault(sc => sc.Id == damage.Target.ShipConfigurationId)?.Class)
            {
                case ShipBaselineClass.Probe:
                    showHandle = string.Format("+{0}", showHandle);
                    showShip = string.Format("+{0}", showShip);
                    extraInfo = " (p)";
                    break;
                case ShipBaselineClass.Missile:
                    showHandle = string.Format("-{0}", showHandle);
                    showShip = string.Format("-{0}", showShip);
                    extraInfo = " (m)";
                    break;
            }
            switch (damage.CombatType)
            {
                case CombatType.Laser:
                    foreach (var shipDamage in damage.Damage)
                    {
                        // Only laser hits name the damage key, such as the hit location, one line
                        // per entry. Other types print the combat type alone.
                        await UI.FlightCollection.UpdateInfo(string.Format("Hit {0} ({1}){2} with {3} MW {4} {5}.", showShip, showHandle, extraInfo, shipDamage.Value, shipDamage.Key, damage.CombatType), SEColors.White);
                    }
                    Sounds.FireLaser.Play();
                    break;
                default:
                    foreach (var shipDamage in damage.Damage)
                    {
                        await UI.FlightCollection.UpdateInfo(string.Format("Hit {0} ({1}){2} with {3} MW {4}.", showShip, showHandle, extraInfo, shipDamage.Value, damage.CombatType), SEColors.White);
                    }
                    if (damage.CombatType == CombatType.Torpedo)
                    {
                        Sounds.FireTorpedo.Play();
                    }
                    break;
            }
        });

        public Task ReceiveDamageTaken(DamageTaken damage, PlayerStatusSelf newStatus) => OnUIThread(async () =>
        {
            foreach (int shipDamage in damage.HitsTaken)
            {
                await UI.FlightCollection.UpdateInfo(string.Format("Ship {0} ({1}) hits with {2} MW {3}.", damage.Source.Handle, damage.Source.Id, shipDamage, damage.CombatType), SEColors.Red);
            }
            foreach (string s in damage.AdditionalDamages)
            {
                await UI.FlightCollection.UpdateInfo(s, SEColors.Red);
            }
            // Status is replaced only after the messages are printed. The sound follows, and types
            // other than these three play nothing.
            ClientData.GalaxyData.PlayerStatusSelf = newStatus;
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
            await DrawScreen();
        });

        /// <summary>
        /// Galaxy details pushed while that galaxy is loaded replace the ones it was loaded with.
        /// </summary>
        public Task ReceiveGalaxyInfo(GalaxyInfo galaxyInfo) => OnUIThread(() =>
        {
            if (ClientData.SelectedGalaxyId == galaxyInfo.Id)
            {
                ClientData.GalaxyData.SelectedGalaxy = galaxyInfo;
            }
            return Task.CompletedTask;
        });

        public Task ReceiveGalaxyStatusSelf(PlayerStatusSelf playerStatusSelf) => OnUIThread(async () =>
        {
            // Until a galaxy is loaded there is nowhere to keep a galaxy status.
            if (ClientData.SelectedGalaxyId == 0)
            {
                return;
            }
            ClientData.GalaxyData.PlayerStatusSelf = playerStatusSelf;
            switch (ClientData.State)
            {
                case ClientState.MenuTeamsAndScores: // Looking at the Galaxy's Team, and Player Lists
                    foreach (TeamsAndScores teamsAndScores in MainContent.Children.OfType<TeamsAndScores>())
                    {
                        await teamsAndScores.UpdateList();
                    }
                    break;
                case ClientState.GalaxyRadioRoom: // In the Galaxy Radio Room
                    await UI.InputBox.UpdateInputBox();
                    break;
            }
        });

        /// <summary>
        /// The switch to the global main menu after logging in follows the log-in-successful push,
        /// which the server sends after this one.
        /// </summary>
        public Task ReceiveGlobalStatusSelf(GlobalSelf globalSelf) => OnUIThread(async () =>
        {
            ClientData.GlobalData.GlobalSelf = globalSelf;
            if (ClientData.SelectedGalaxyId == 0)
            {
                await ChangeAppTitle(InitialTitle);
            }
            //Reprint the radio channels if they are in the global radio room and we get a new GlobalSelf.
            if (ClientData.State == ClientState.GlobalRadioRoom)
            {
                await UI.InputBox.UpdateInputBox();
            }
        });

        public Task ReceiveInStarData(SystemLibrary systemLibrary, bool isShip) => OnUIThread(async () =>
        {
            if (isShip)
            {
                // Only the player's own ship entering a star replaces CurrentStar. A probe's entry
                // is just reported. The star entered stays the last star once the ship is back in
                // hyperspace, for RET and the nav buttons.
                ClientData.GalaxyData.CurrentStar = systemLibrary;
                ClientData.GalaxyData.LastStarNumber = systemLibrary.Star.Id;
            }
            else
            {
                await UI.FlightCollection.UpdateInfo(string.Format("Probe has entered star {0}.", systemLibrary.Star), SEColors.LawnGreen);
            }
            await ClientData.GalaxyData.UI.PlanetLibrary.AddNewLibrary(systemLibrary);
            await DrawScreen();
            if (ClientData.GalaxyData.UI.ProvinceMap.IsVisible)
            {
                await ClientData.GalaxyData.UI.ProvinceMap.UpdateMap();
            }
        });

        public Task ReceiveInventoryImp(InventoryImp inventoryImp) => OnUIThread(async () =>
        {
            await UI.FlightCollection.UpdateInfo(string.Format("Imperial inventory for {0}{1}", inventoryImp.PlanetId, inventoryImp.ColonyName?.Length > 0 ? string.Format(" ({0})", inventoryImp.ColonyName) : string.Empty));
            int[] ships = [inventoryImp.Ship1, inventoryImp.Ship2, inventoryImp.Ship3, inventoryImp.Ship4, inventoryImp.Ship5, inventoryImp.Ship6, inventoryImp.Ship7, inventoryImp.Ship8, inventoryImp.Ship9, inventoryImp.Ship10, inventoryImp.Ship11, inventoryImp.Ship12, inventoryImp.Ship13, inventoryImp.Ship14, inventoryImp.Ship15];
            for (int slot = 1; slot <= ships.Length; slot++)
            {
                if (ships[slot - 1] > 0)
                {
                    await UI.FlightCollection.UpdateInfo(string.Format("{0}:\t{1:#,0}", ShipSlotName(slot), ships[slot - 1]));
                }
            }
        });

        public Task ReceiveInventoryOther(InventoryOther invOther) => OnUIThread(async () =>
        {
            await UI.FlightCollection.UpdateInfo(string.Format("Inventory for {0}{1}", invOther.PlanetId, invOther.ColonyName?.Length > 0 ? string.Format(" ({0})", invOther.ColonyName) : string.Empty));
            await UI.FlightCollection.UpdateInfo(string.Format("Probes:\t{0:#,0.##}", invOther.Probes));
            await UI.FlightCollection.UpdateInfo(string.Format("Torpedoes:\t{0:#,0.##}", invOther.Torpedoes));
            await UI.FlightCollection.UpdateInfo(string.Format("Missiles:\t{0:#,0.##}", invOther.Missiles));
        });

        public Task ReceiveInventorySelf(InventorySelf invSelf) => OnUIThread(async () =>
        {
            await UI.FlightCollection.UpdateInfo(string.Format("Inventory for {0}{1}", invSelf.PlanetId, invSelf.ColonyName?.Length > 0 ? string.Format(" ({0})", invSelf.ColonyName) : string.Empty));
            await UI.FlightCollection.UpdateInfo(string.Format("Probes:\t{0:#,0.##}", invSelf.Probes));
            await UI.FlightCollection.UpdateInfo(string.Format("Torpedoes: {0:#,0.##}", invSelf.Torpedoes));
            await UI.FlightCollection.UpdateInfo(string.Format("Missiles:\t{0:#,0.##}", invSelf.Missiles));
            await UI.FlightCollection.UpdateInfo(string.Format("Troops:\t{0:#,0.##}", invSelf.Troops));
            await UI.FlightCollection.UpdateInfo(string.Format("Guns:\t{0:#,0.##}", invSelf.Guns));
            await UI.FlightCollection.UpdateInfo(string.Format("Fighters:\t{0:#,0.##}", invSelf.Fighters));
            double[] ships = [invSelf.Ship1, invSelf.Ship2, invSelf.Ship3, invSelf.Ship4, invSelf.Ship5, invSelf.Ship6, invSelf.Ship7, invSelf.Ship8, invSelf.Ship9, invSelf.Ship10, invSelf.Ship11, invSelf.Ship12, invSelf.Ship13, invSelf.Ship14, invSelf.Ship15];
            for (int slot = 1; slot <= ships.Length; slot++)
            {
                if (ships[slot - 1] > 0)
                {
                    await UI.FlightCollection.UpdateInfo(string.Format("{0}:\t{1:#,0.##}", ShipSlotName(slot), ships[slot - 1]));
                }
            }
        });

        public Task ReceiveLaserLockStatus(bool status, SelectedShip shipToLock) => OnUIThread(async () =>
        {
            if (status)
            {
                await UI.FlightCollection.UpdateInfo(string.Format("Lasers locked on {0}.", shipToLock.ToStringLong()), SEColors.Red);
                ClientData.GalaxyData.LockedShip = shipToLock;
                Sounds.LockLaser.Play();
            }
            else if(null!=shipToLock)
            {
                await UI.FlightCollection.UpdateInfo(string.Format("Lasers lost lock on {0}.", shipToLock.ToStringLong()), SEColors.Orange);
                ClientData.GalaxyData.LockedShip = null;
            }
        });

        public Task ReceiveNavLost() => OnUIThread(async () =>
        {
            await UI.FlightCollection.UpdateInfo("Navigation target lost due to computer damage.", SEColors.Red);
            ClientData.GalaxyData.NavigationTarget = null;
            await DrawScreen();
        });

        /// <summary>
        /// A target of type None clears the current one; any other replaces it.
        /// </summary>
        public Task ReceiveNavTarget(NavigationTarget target) => OnUIThread(async () =>
        {
            ClientData.GalaxyData.NavigationTarget = target?.NavType == NavType.None ? null : target;
            await DrawScreen();
        });

        public Task ReceiveTargetShip(int shipNumber, int shipConfigurationId, string handle) => OnUIThread(async () =>
        {
            var configuration = ClientData.GalaxyData.GalaxyShips.FirstOrDefault(sc => sc.Id == shipConfigurationId);
            ClientData.GalaxyData.SelectedShip = new SelectedShip
            {
                Id = shipNumber,
                ShipConfigurationId = shipConfigurationId,
                Class = configuration?.Class ?? ShipBaselineClass.Ship,
                Handle = handle,
                LongName = configuration?.LongName ?? string.Empty,
            };
            await UI.FlightCollection.UpdateInfo(string.Format("Target set to {0}", ClientData.GalaxyData.SelectedShip.ToStringLong()), SEColors.LawnGreen);
            await DrawScreen();
        });

        public Task ReceiveTorpedoLoad(int tube) => OnUIThread(async () =>
        {
            await UI.FlightCollection.UpdateInfo(string.Format("Torpedo tube {0} loaded.", tube), SEColors.LawnGreen);
            Sounds.LoadTorpedo.Play();
        });

        /// <summary>
        /// No need to hold onto this, each one manages its own self.
        /// </summary>
        public Task ReceiveUpgradeInstructions(VersionInfo versionInfo) => OnUIThread(() =>
        {
            new Upgrade(versionInfo).Show();
            return Task.CompletedTask;
        });

        /// <summary>
        /// The maps are redrawn from MyBases, so the list has to be stored before they redraw. The
        /// text listing is printed only when a player command asked for it.
        /// </summary>
        public Task ReceiveBaseList(Collection<SystemLibrary> libraries, Collection<Base> bases, bool isCommand) => OnUIThread(async () =>
        {
            ClientData.GalaxyData.MyBases = [.. bases];
            await ClientData.GalaxyData.SystemLibraryList.Add(libraries ?? []);
            // While the galaxy is still loading its windows do not exist yet.
            if (ClientData.GalaxyData.UI != null)
            {
                await ClientData.GalaxyData.UI.PlanetLibrary.AddNewLibraries(libraries ?? [], true);
                await ClientData.GalaxyData.UI.GalaxyMap.DrawNeededStars();
                await ClientData.GalaxyData.UI.ProvinceMap.UpdateMap();
            }
            if (!isCommand) return;
            await UI.FlightCollection.UpdateInfo("Your bases:");
            foreach (var b in bases)
                await UI.FlightCollection.UpdateInfo(string.Format("{0}{1} - Population: {2:#,0}", b.PlanetId, b.ColonyName?.Length > 0 ? string.Format(" ({0})", b.ColonyName) : string.Empty, b.Population));
            if (bases.Count == 0)
                await UI.FlightCollection.UpdateInfo("No established bases.");
        });

        /// <summary>
        /// The owner of the planet just reached decides which options the computer menu offers.
        /// </summary>
        public Task ReceiveBasicPlanetOwner(int planetLetter, BasicOwnerInfo ownerInfo) => OnUIThread(async () =>
        {
            ClientData.GalaxyData.LastPlanetLetter = planetLetter;
            ClientData.GalaxyData.CurrentPlanetOwnerType = ownerInfo;
            await DrawScreen();
        });

        public Task ReceiveMessageHeaders(Collection<MessageHeader> messageHeaders) => OnUIThread(async () =>
        {
            // Mail can arrive outside a galaxy; loading one fetches its headers anyway.
            if (ClientData.SelectedGalaxyId == 0)
            {
                return;
            }
            ClientData.GalaxyData.Messages = [.. messageHeaders];
            await UpdateNewMail();
        });

        public Task ReceiveSurvey(ISurveyGeneric survey) => OnUIThread(async () =>
        {
            // Each survey also joins the galaxy's survey history, which the planet library shows.
            await ClientData.GalaxyData.SurveyLibraryList.Add(new SurveyLibrary(survey));
            await ClientData.GalaxyData.UI.PlanetLibrary.UpdateSurveyInfo(survey.PlanetId);
            await UpdateRightPanel(survey);
        });

        public Task ForceFlightState() => OnUIThread(() => HostState(ClientState.Flight, string.Empty, null));

        public Task UpdatePlayersStatus(PlayerStatusSelf playerStatusSelf, Collection<PlayerStatusOther> playerStatusOtherFull,
            Collection<PlayerStatusOtherPartial> playerStatusOtherPartial,
            Collection<PlayerStatusOtherUnchanged> playerStatusOtherUnchanged) => OnUIThread(async () =>
        {
            ClientData.GalaxyData.PlayerStatusSelf = playerStatusSelf;
            UpdatePlayersList(playerStatusOtherFull, playerStatusOtherPartial, playerStatusOtherUnchanged);
            // Status updates arrive only while flying, so the Exit item is relabeled here without
            // waiting for UpdateMenus.
            MiDisconnect.Header = "Exit To Menus";
            await DrawScreen();
        });

        public Task UpdatePlayersStatus(PlayerStatusSelfPartial playerStatusSelfPartial, Collection<PlayerStatusOther> playerStatusOtherFull,
            Collection<PlayerStatusOtherPartial> playerStatusOtherPartial,
            Collection<PlayerStatusOtherUnchanged> playerStatusOtherUnchanged) => OnUIThread(async () =>
        {
            // The short status updates the existing self status in place, so a full one must have
            // arrived before this.
            var self = ClientData.GalaxyData.PlayerStatusSelf;
            CopyLocation(playerStatusSelfPartial, self);
            self.Temperature = playerStatusSelfPartial.Temperature;
            self.FuelLevel = playerStatusSelfPartial.FuelLevel;
            UpdatePlayersList(playerStatusOtherFull, playerStatusOtherPartial, playerStatusOtherUnchanged);
            MiDisconnect.Header = "Exit To Menus";
            await DrawScreen();
        });

        public Task UpdateRightPanel(params object[] panelObjects) => OnUIThread(() => UI.FlightCollection.RightPanel.UpdateRightPanel(panelObjects));

        public Task UpdateRightPanelVisibleShips() => OnUIThread(() => UI.FlightCollection.RightPanel.UpdateRightPanelVisibleShips());

        #endregion

        /// <summary>
        /// The one chat, info and input box of the client, moved between the flight layouts, and
        /// the flight layout in use.
        /// </summary>
        private sealed class ClientUserInterface : IClientUserInterface
        {
            public IChatBox ChatBox { get; } = new ChatBox();

            public IFlightCollection FlightCollection { get; set; }

            public IInfoBox InfoBox { get; } = new InfoBox();

            public IInputBox InputBox { get; } = new InputBox();
        }
    }
}
