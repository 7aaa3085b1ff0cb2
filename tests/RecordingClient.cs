using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.Client.NetworkData;
using PriroLin.Common.FlightService;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.MessageData;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.StarData;
using Xunit;

namespace PriroLin.Tests;

/// <summary>
/// The client as the tests see it: ClientData built the usual way, with a FlightServiceClient
/// pointed at the stand-in server, and every call that reaches the client written down.
/// </summary>
public sealed class RecordingClient : IPriroLinClient
{
    /// <summary>
    /// Calls arrive from the connection while the test reads them, so every access holds the lock
    /// on this list.
    /// </summary>
    private readonly List<(string Name, object[] Args)> _calls = [];

    public RecordingClient(Uri server)
    {
        ClientData = new ClientData(this);
        ClientData.FlightServiceClient.ServerAddress = server;
    }

    public ClientData ClientData { get; }
    public FlightServiceClient Server => ClientData.FlightServiceClient;

    /// <summary>
    /// Waits up to five seconds for a call of that name whose arguments match.
    /// </summary>
    public async Task<object[]> WaitFor(string name, Func<object[], bool> match = null)
    {
        // Checks first, then fails if the five-second deadline has passed. Otherwise it waits 20
        // ms and checks again.
        for (var deadline = DateTime.UtcNow.AddSeconds(5); ; await Task.Delay(20))
        {
            lock (_calls)
            {
                // Calls are never removed, so one recorded before the wait began also matches. On
                // a miss, FirstOrDefault yields a tuple with a null Name, which the pattern
                // rejects.
                if (_calls.FirstOrDefault(c => c.Name == name && (match?.Invoke(c.Args) ?? true)) is { Name: not null } call) return call.Args;
            }

            Assert.True(DateTime.UtcNow < deadline, $"{name} did not reach the client");
        }
    }

    public bool Received(string name)
    {
        lock (_calls) return _calls.Any(c => c.Name == name);
    }

    /// <summary>
    /// CallerMemberName fills in the interface method's name, so tests look calls up with nameof.
    /// Overloads such as UpdatePlayersStatus share one name and differ only in their arguments.
    /// </summary>
    private Task Record(object[] args, [CallerMemberName] string name = null)
    {
        lock (_calls) _calls.Add((name, args));
        // Returns at once, so the client never waits on the recording.
        return Task.CompletedTask;
    }

    public IClientUserInterface UI => null;
    public string MACAddress => "02-00-00-00-00-01";
    public string PlatformName => "test";
    public string OperatingSystem => Environment.OSVersion.ToString();
    public string MachineName => "test-machine";
    public string MachineUserName => "tester";
    public string ScreenResolution => "1920x1080";
    /// <summary>
    /// Files the client writes land under the system temporary folder.
    /// </summary>
    public string BaseDataPath => Path.GetTempPath();
    public string CurrentDataPath { get; set; }
    public string Title { get; set; }

    public Task AddChatText(string info, SEColor color = null) => Record([info, color]);
    public Task AddInfoText(string info, SEColor color = null) => Record([info, color]);
    public Task ChangeAppTitle(string newTitle) => Record([newTitle]);
    public Task ChangeComputerMenu(ComputerMenuItem menu) => Record([menu]);
    /// <summary>
    /// The sender is not recorded, so tests match on state, info and data item only.
    /// </summary>
    public Task ChangeState(object sender, ClientState newState, string info = "", object dataItem = null) => Record([newState, info, dataItem]);
    public Task ClearBuffers(string command) => Record([command]);
    public Task DeselectGalaxy(bool galaxyClosed) => Record([galaxyClosed]);
    public Task DisplayStartLocations(Dictionary<string, string> startLocations) => Record([startLocations]);
    public Task DisplayStartShips(Collection<ShipConfiguration> shipConfigurations) => Record([shipConfigurations]);
    public Task DisposeGalaxyData() => Record([]);
    public Task EnterRadioRoom() => Record([]);
    public Task ExitToMenu(ExitToMenuReason exitToMenuReason) => Record([exitToMenuReason]);
    public Task ForceFlightState() => Record([]);
    public Task ReceiveBaseList(Collection<SystemLibrary> libraries, Collection<Base> bases, bool isCommand) => Record([libraries, bases, isCommand]);
    public Task ReceiveBasicPlanetOwner(int planetLetter, BasicOwnerInfo ownerInfo) => Record([planetLetter, ownerInfo]);
    public Task ReceiveCombatVisuals(CombatType combatType, SEPoint startPoint, SEPoint endPoint, DamageLineLocation hitEnd) => Record([combatType, startPoint, endPoint, hitEnd]);
    public Task ReceiveCommandBufferCount(int commandBufferCount) => Record([commandBufferCount]);
    public Task ReceiveDamageGiven(DamageGiven damageGiven) => Record([damageGiven]);
    public Task ReceiveDamageTaken(DamageTaken damageTaken, PlayerStatusSelf newStatus) => Record([damageTaken, newStatus]);
    public Task ReceiveGalaxyInfo(GalaxyInfo galaxyInfo) => Record([galaxyInfo]);
    public Task ReceiveGalaxyStatusSelf(PlayerStatusSelf playerStatusSelf) => Record([playerStatusSelf]);
    public Task ReceiveGlobalStatusSelf(GlobalSelf globalSelf) => Record([globalSelf]);
    public Task ReceiveInStarData(SystemLibrary systemLibrary, bool isShip) => Record([systemLibrary, isShip]);
    public Task ReceiveInventoryImp(InventoryImp inventoryImp) => Record([inventoryImp]);
    public Task ReceiveInventoryOther(InventoryOther inventoryOther) => Record([inventoryOther]);
    public Task ReceiveInventorySelf(InventorySelf inventorySelf) => Record([inventorySelf]);
    public Task ReceiveLaserLockStatus(bool status, SelectedShip shipToLock) => Record([status, shipToLock]);
    public Task ReceiveMessageHeaders(Collection<MessageHeader> messageHeaders) => Record([messageHeaders]);
    public Task ReceiveNavLost() => Record([]);
    public Task ReceiveNavTarget(NavigationTarget target) => Record([target]);
    public Task ReceiveSurvey(ISurveyGeneric survey) => Record([survey]);
    public Task ReceiveTargetShip(int shipNumber, int shipConfigurationId, string handle) => Record([shipNumber, shipConfigurationId, handle]);
    public Task ReceiveTorpedoLoad(int tube) => Record([tube]);
    public Task ReceiveUpgradeInstructions(VersionInfo versionInfo) => Record([versionInfo]);
    public Task SendCommandToServer(string command, object sender) => Record([command, sender]);
    public Task ShowMessageBox(string messageText, string messageTitle = "") => Record([messageText, messageTitle]);
    public Task UpdateNewMail() => Record([]);

    public Task UpdatePlayersStatus(PlayerStatusSelf playerStatusSelf, Collection<PlayerStatusOther> playerStatusOtherFull,
        Collection<PlayerStatusOtherPartial> playerStatusOtherPartial, Collection<PlayerStatusOtherUnchanged> playerStatusOtherUnchanged) =>
        Record([playerStatusSelf, playerStatusOtherFull, playerStatusOtherPartial, playerStatusOtherUnchanged]);

    public Task UpdatePlayersStatus(PlayerStatusSelfPartial playerStatusSelfPartial, Collection<PlayerStatusOther> playerStatusOtherFull,
        Collection<PlayerStatusOtherPartial> playerStatusOtherPartial, Collection<PlayerStatusOtherUnchanged> playerStatusOtherUnchanged) =>
        Record([playerStatusSelfPartial, playerStatusOtherFull, playerStatusOtherPartial, playerStatusOtherUnchanged]);

    /// <summary>
    /// The params array itself becomes the recorded arguments.
    /// </summary>
    public Task UpdateRightPanel(params object[] panelObjects) => Record(panelObjects);
    public Task UpdateRightPanelVisibleShips() => Record([]);
    public Task UpdateUILayout(bool forceRedraw = false) => Record([forceRedraw]);
    public Task UpdateColors(int id) => Record([id]);
    public Task UpdateColors(IEnumerable<int> ids) => Record([ids]);
}
