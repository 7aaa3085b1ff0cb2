using PriroLin.Common.FlightService;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.MessageData;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.StarData;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace PriroLin.Common.Client;

/// <summary>
/// Central client contract tying server traffic to the UI. It exposes ClientData, the UI, machine
/// and platform details and data paths; the Receive methods take results from the server, and the
/// other methods change state, menus and title, send commands, and refresh panels, colors and
/// layout.
/// </summary>
public interface IPriroLinClient
{
    ClientData ClientData { get; }
    IClientUserInterface UI { get; }

    /// <summary>
    /// Host details come as plain strings, including the screen resolution.
    /// </summary>
    string MACAddress { get; }
    string PlatformName { get; }
    string OperatingSystem { get; }
    string MachineName { get; }
    string MachineUserName { get; }
    string ScreenResolution { get; }

    string BaseDataPath { get; }
    string CurrentDataPath { get; set; }
    string Title { get; set; }

    Task AddChatText(string info, SEColor? color = null);
    Task AddInfoText(string info, SEColor? color = null);
    Task ChangeAppTitle(string newTitle);
    Task ChangeComputerMenu(ComputerMenuItem menu);
    /// <summary>
    /// info and dataItem default to an empty string and null, matching what
    /// IMenusWindow.ChangeState takes alongside the new state.
    /// </summary>
    Task ChangeState(object sender, ClientState newState, string info = "", object dataItem = null);
    Task ClearBuffers(string command);
    Task DeselectGalaxy(bool galaxyClosed);
    Task DisplayStartLocations(Dictionary<string, string> startLocations);
    Task DisplayStartShips(Collection<ShipConfiguration> shipConfigurations);
    Task DisposeGalaxyData();
    Task EnterRadioRoom();
    /// <summary>
    /// exitToMenuReason gives why flight ended, such as the ship being destroyed or overheating.
    /// </summary>
    Task ExitToMenu(ExitToMenuReason exitToMenuReason);
    Task ForceFlightState();
    Task ReceiveBaseList(Collection<SystemLibrary> libraries, Collection<Base> bases, bool isCommand);
    Task ReceiveBasicPlanetOwner(int planetLetter, BasicOwnerInfo ownerInfo);
    /// <summary>
    /// hitEnd picks which end of the combat line, if any, shows damage, as DamageLineLocation None,
    /// Start or End.
    /// </summary>
    Task ReceiveCombatVisuals(CombatType combatType, SEPoint startPoint, SEPoint endPoint, DamageLineLocation hitEnd);
    Task ReceiveCommandBufferCount(int commandBufferCount);
    Task ReceiveDamageGiven(DamageGiven damageGiven);
    Task ReceiveDamageTaken(DamageTaken damageTaken, PlayerStatusSelf newStatus);
    Task ReceiveGalaxyInfo(GalaxyInfo galaxyInfo);
    Task ReceiveGalaxyStatusSelf(PlayerStatusSelf playerStatusSelf);
    Task ReceiveGlobalStatusSelf(GlobalSelf globalSelf);
    Task ReceiveInStarData(SystemLibrary systemLibrary, bool isShip);
    Task ReceiveInventoryImp(InventoryImp inventoryImp);
    Task ReceiveInventoryOther(InventoryOther inventoryOther);
    Task ReceiveInventorySelf(InventorySelf inventorySelf);
    Task ReceiveLaserLockStatus(bool status, SelectedShip shipToLock);
    Task ReceiveMessageHeaders(Collection<MessageHeader> messageHeaders);
    Task ReceiveNavLost();
    Task ReceiveNavTarget(NavigationTarget target);
    Task ReceiveSurvey(ISurveyGeneric survey);
    Task ReceiveTargetShip(int shipNumber, int shipConfigurationId, string handle);
    Task ReceiveTorpedoLoad(int tube);
    Task ReceiveUpgradeInstructions(VersionInfo versionInfo);
    Task SendCommandToServer(string command, object sender);
    Task ShowMessageBox(string messageText, string messageTitle = "");
    Task UpdateNewMail();

    /// <summary>
    /// The two overloads differ only in the self status, a full PlayerStatusSelf or a
    /// PlayerStatusSelfPartial; other players arrive split into full, partial and unchanged
    /// collections.
    /// </summary>
    Task UpdatePlayersStatus(PlayerStatusSelf playerStatusSelf, Collection<PlayerStatusOther> playerStatusOtherFull,
        Collection<PlayerStatusOtherPartial> playerStatusOtherPartial,
        Collection<PlayerStatusOtherUnchanged> playerStatusOtherUnchanged);

    Task UpdatePlayersStatus(
        PlayerStatusSelfPartial playerStatusSelfPartial, Collection<PlayerStatusOther> playerStatusOtherFull,
        Collection<PlayerStatusOtherPartial> playerStatusOtherPartial,
        Collection<PlayerStatusOtherUnchanged> playerStatusOtherUnchanged);

    /// <summary>
    /// params lets callers pass any number of panel objects, including none, as
    /// IRightPanel.UpdateRightPanel also accepts.
    /// </summary>
    Task UpdateRightPanel(params object[] panelObjects);
    Task UpdateRightPanelVisibleShips();
    Task UpdateUILayout(bool forceRedraw = false);

    /// <summary>
    /// Color updates come for one id or, in the overload below, a batch of ids.
    /// </summary>
    Task UpdateColors(int id);
    Task UpdateColors(IEnumerable<int> ids);
}
