using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Net.WebSockets;
using PriroLin.Common.FlightService;
using PriroLin.Common.FlightService.Packets;
using PriroLin.Common.FlightService.Packets.ClientToServer;
using PriroLin.Common.FlightService.Packets.ServerToClient;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.MessageData;
using PriroLin.Common.Networking;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.StarData;

namespace PriroLin.Common.Client.NetworkData;

/// <summary>
/// The client's link to the game server over one WebSocket. Every request carries its own non-zero
/// packet id and waits for the result packet with that id; packets with id 0 are server pushes,
/// which go through the callback interface to the client.
/// </summary>
public class FlightServiceClient : IFlightServiceClient, IFlightServiceClientCallback
{
    /// <summary>
    /// Used when the environment variable PRIROLIN_SERVER_ADDRESS is not set.
    /// </summary>
    private const string DefaultServerAddress = "ws://alpha.gameserver.example:8324/FlightService/";

    /// <summary>
    /// Every failure of the connection is reported with this Strings key.
    /// </summary>
    private static readonly string FailureKey = LogInResult.GeneralFailure.GetDisplayDescription();

    private readonly IPriroLinClient _client;

    /// <summary>
    /// Captured on the thread that builds the client (the UI thread), so pushes reach the client
    /// there rather than on the socket's receive thread.
    /// </summary>
    private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;

    /// <summary>
    /// The dictionary is written by callers on any thread and read by the receive loop, so it must
    /// be concurrent.
    /// </summary>
    private readonly ConcurrentDictionary<ushort, TaskCompletionSource<IFlightServiceClientPayload>> _pendingRequests = new();

    private WebSocketProxy<IFlightServiceClientPayload> _proxy;

    private int _lastPacketId;

    /// <summary>
    /// Kept only when Connect was asked to remember the log-in, to answer a log-in request of the
    /// server without the log-in screen.
    /// </summary>
    private (string Username, string Password)? _rememberedLogIn;

    public FlightServiceClient(IPriroLinClient client)
    {
        _client = client;
    }

    /// <summary>
    /// The game server's WebSocket address, read by Connect. The environment variable
    /// PRIROLIN_SERVER_ADDRESS overrides the default, e.g. ws://127.0.0.1:5000/ for a local server.
    /// </summary>
    public Uri ServerAddress { get; set; } = new(Environment.GetEnvironmentVariable("PRIROLIN_SERVER_ADDRESS") ?? DefaultServerAddress);

    /// <summary>
    /// This is false before the first Connect and after the proxy reports the socket closed.
    /// </summary>
    public bool Connected => _proxy?.Connected ?? false;

    /// <summary>
    /// Both counters are 0 until a connection has been opened.
    /// </summary>
    public long BytesReceived => _proxy?.BytesReceived ?? 0;

    public long BytesSent => _proxy?.BytesSent ?? 0;

    /// <summary>
    /// The loaded galaxy's data, which the galaxy pushes update; set while a GalaxyData lives.
    /// </summary>
    internal GalaxyData GalaxyData { get; set; }

    /// <summary>
    /// The check comes before any packet id is taken or any waiter is registered, so a closed
    /// connection leaves no trace behind.
    /// </summary>
    private WebSocketProxy<IFlightServiceClientPayload> OpenProxy =>
        _proxy is { Connected: true } proxy ? proxy : throw new ConnectionClosedException(FailureKey);

    /// <summary>
    /// Opens the connection when there is none, negotiates MessagePack, identifies the client and
    /// logs in. A refusal or failure throws an exception whose message is a Strings key; a refused
    /// log-in keeps the connection for the next attempt.
    /// </summary>
    public async Task Connect(string username, string password, bool rememberMe)
    {
        LogInResult result;

        try
        {
            // An open connection is reused, and initialization and log-in are sent again on it.
            if (!Connected)
            {
                await OpenConnection();
            }

            if (!await InitializeClient())
            {
                throw new ConnectException(FailureKey);
            }

            result = await LogIn(username, password);
        }
        catch (Exception ex)
        {
            // Any failure while opening, initializing or logging in closes the connection, so the
            // next Connect starts with a fresh socket.
            await CloseConnection();
            throw new ConnectException(FailureKey, ex);
        }

        // A refused log-in is checked outside the try, so the connection stays open for the next
        // attempt.
        if (result != LogInResult.Success)
        {
            // The message is the Strings key of the refusal itself, not the general failure key.
            throw new ConnectException(result.GetDisplayDescription());
        }

        // The log-in is remembered only after it succeeds. A call with rememberMe false clears any
        // log-in remembered before.
        _rememberedLogIn = rememberMe ? (username, password) : null;
    }

    /// <summary>
    /// Tells the server that a logged-in client leaves, then closes the socket.
    /// </summary>
    public async Task LocalDisconnect()
    {
        try
        {
            // The leave request is sent only when the socket is open and the client is not already
            // disconnected. Its result does not change what follows.
            if (Connected && _client.ClientData.GeneralState != ClientGeneralState.Disconnected)
            {
                await CanDisconnect();
            }
        }
        finally
        {
            // The connection is closed and the state is reset even when the leave request throws
            // or times out.
            await CloseConnection();
            _client.ClientData.GeneralState = ClientGeneralState.Disconnected;
        }
    }

    #region IFlightServiceClient

    /// <summary>
    /// Negotiation uses its own timeout instead of the default.
    /// </summary>
    public async Task<NegotiateCommunicationResultWrapper> NegotiateCommunication(PacketSerializationType serialization, bool disableCompression) =>
        (await Request<NegotiateCommunicationResultPacket>(new NegotiateCommunicationPacket(serialization, disableCompression), NetworkSettings.NegotiateTimeoutMilliseconds)).Result;

    public async Task<bool> InitializeClient(VersionWrapper clientVersion, string macAddress, string operatingSystemName, string machineName, string machineUserName, string resolution) =>
        (await Request<InitializeClientResultPacket>(new InitializeClientPacket(clientVersion, macAddress, operatingSystemName, machineName, machineUserName, resolution))).Result;

    public async Task<LogInResult> LogIn(string username, string password) =>
        (await Request<LoginResultPacket>(new LogInPacket(username, password))).Result;

    public async Task<Collection<GalaxyInfo>> ListGalaxies() =>
        (await Request<ListGalaxiesResultPacket>(new ListGalaxiesPacket())).Result;

    public async Task<SelectGalaxyResultWrapper> SelectGalaxy(int galaxyId, bool needStars)
    {
        var result = (await Request<SelectGalaxyResultPacket>(new SelectGalaxyPacket(galaxyId, needStars))).Result;

        // The state changes only when the server reports success.
        if (result.Result == SelectGalaxyResult.Success)
        {
            _client.ClientData.GeneralState = ClientGeneralState.Galaxy;
        }

        return result;
    }

    public async Task<TakeFlightResult> TakeFlight() =>
        (await Request<TakeFlightResultPacket>(new TakeFlightPacket())).Result;

    public async Task<SelectStartLocationResult> SelectStartLocation(string planetId) =>
        (await Request<SelectStartLocationResultPacket>(new SelectStartLocationPacket(planetId))).Result;

    public async Task<bool> SelectStartingShip(int listId) =>
        (await Request<SelectStartingShipResultPacket>(new SelectStartingShipPacket(listId))).Result;

    public async Task<bool> SendGalaxyDeselectToServer()
    {
        bool result = (await Request<SendGalaxyDeselectToServerResultPacket>(new SendGalaxyDeselectToServerPacket())).Result;

        // The client returns to the global state only when the server accepts the deselect.
        if (result)
        {
            _client.ClientData.GeneralState = ClientGeneralState.Global;
        }

        return result;
    }

    public async Task<bool> CanDisconnect() =>
        (await Request<DisconnectResultPacket>(new DisconnectPacket())).Result;

    public async Task<bool> EnterGlobalRadioRoom() =>
        (await Request<EnterGlobalRadioRoomResultPacket>(new EnterGlobalRadioRoomPacket())).Result;

    public async Task<bool> EnterGalaxyRadioRoom() =>
        (await Request<EnterGalaxyRadioRoomResultPacket>(new EnterGalaxyRadioRoomPacket())).Result;

    public async Task<TeamManagementResult> CreateTeam(string teamHandle, string teamName) =>
        (await Request<CreateTeamResultPacket>(new CreateTeamPacket(teamHandle, teamName))).Result;

    public async Task<TeamManagementResult> DisbandTeam() =>
        (await Request<DisbandTeamResultPacket>(new DisbandTeamPacket())).Result;

    public async Task<TeamManagementResult> LeaveTeam() =>
        (await Request<LeaveTeamResultPacket>(new LeaveTeamPacket())).Result;

    public async Task<TeamManagementResult> KickMember(int playerToKick) =>
        (await Request<KickMemberResultPacket>(new KickMemberPacket(playerToKick))).Result;

    public async Task<TeamManagementResult> SendInvite(int playerToInvite) =>
        (await Request<SendInviteResultPacket>(new SendInvitePacket(playerToInvite))).Result;

    public async Task<TeamManagementResult> RespondToInvite(int inviteId, bool response) =>
        (await Request<RespondToInviteResultPacket>(new RespondToInvitePacket(inviteId, response))).Result;

    public async Task<TeamManagementResult> SendRequest(int teamIdToRequest) =>
        (await Request<SendRequestResultPacket>(new SendRequestPacket(teamIdToRequest))).Result;

    public async Task<TeamManagementResult> RespondToRequest(int requestId, bool response) =>
        (await Request<RespondToRequestResultPacket>(new RespondToRequestPacket(requestId, response))).Result;

    public async Task<bool> SendMessage(int recipientId, MessageType type, string subject, string messageText) =>
        (await Request<SendMessageResultPacket>(new SendMessagePacket(recipientId, type, subject, messageText))).Result;

    /// <summary>
    /// This sends without waiting for a result; a result packet the server might send has no waiter
    /// and is dropped.
    /// </summary>
    public Task SendCommandToServer(string command) => Send(new SendCommandToServerPacket(command));

    public async Task<Collection<MessageHeader>> GetMessageHeaders() =>
        (await Request<GetMessageHeadersResultPacket>(new GetMessageHeadersPacket())).Result;

    public async Task<Message> GetMessage(int messageId) =>
        (await Request<GetMessageResultPacket>(new GetMessagePacket(messageId))).Result;

    public async Task<Collection<Message>> GetMessages(Collection<int> messageIds) =>
        (await Request<GetMessagesResultPacket>(new GetMessagesPacket(messageIds))).Result;

    public async Task<bool> DeleteMessage(int messageId) =>
        (await Request<DeleteMessageResultPacket>(new DeleteMessagePacket(messageId))).Result;

    public async Task<bool> DeleteMessages(Collection<int> messageIds) =>
        (await Request<DeleteMessagesResultPacket>(new DeleteMessagesPacket(messageIds))).Result;

    public Task SendPongToServer(string challenge) => Send(new SendPongToServerPacket(challenge));

    public async Task<Collection<ThreePartId>> GetPlayersList() =>
        (await Request<GetPlayersListResultPacket>(new GetPlayersListPacket())).Result;

    public async Task<ThreePartId> GetPlayerThreePartId(int shipId) =>
        (await Request<GetPlayerThreePartIdResultPacket>(new GetPlayerThreePartIdPacket(shipId))).Result;

    public async Task<Collection<ThreePartId>> GetTeamsList() =>
        (await Request<GetTeamsListResultPacket>(new GetTeamsListPacket())).Result;

    public async Task<Collection<PlayerTeamInfo>> GetTeamManagementList() =>
        (await Request<GetTeamManagementListResultPacket>(new GetTeamManagementListPacket())).Result;

    public async Task<bool> UpdateTeamInfo(string teamHandle, string teamName) =>
        (await Request<UpdateTeamInfoResultPacket>(new UpdateTeamInfoPacket(teamHandle, teamName))).Result;

    public async Task<bool> UpdatePlayerTeamPermission(int shipNumber, TeamControlFlags teamFlags) =>
        (await Request<UpdatePlayerTeamPermissionResultPacket>(new UpdatePlayerTeamPermissionPacket(shipNumber, teamFlags))).Result;

    public async Task<ThreePartId> GetTeamThreePartId(int teamId) =>
        (await Request<GetTeamThreePartIdResultPacket>(new GetTeamThreePartIdPacket(teamId))).Result;

    public async Task<Planet> GetMyPlanet(string planetId) =>
        (await Request<GetMyPlanetResultPacket>(new GetMyPlanetPacket(planetId))).Result;

    public async Task<Collection<UpdateUserSettingResult>> UpdatePlanet(PlanetUserSetting planetUserSetting) =>
        (await Request<UpdatePlanetResultPacket>(new UpdatePlanetPacket(planetUserSetting))).Result;

    public async Task<string> GetEconomicReport(string planetId) =>
        (await Request<GetEconomicReportResultPacket>(new GetEconomicReportPacket(planetId))).Result;

    public async Task<string> GetAllEconomicReports() =>
        (await Request<GetAllEconomicReportsResultPacket>(new GetAllEconomicReportsPacket())).Result;

    public async Task<Collection<ScoreLine>> GetScoreboardPlayers() =>
        (await Request<GetScoreboardPlayersResultPacket>(new GetScoreboardPlayersPacket())).Result;

    public async Task<Collection<ScoreLine>> GetScoreboardTeams() =>
        (await Request<GetScoreboardTeamsResultPacket>(new GetScoreboardTeamsPacket())).Result;

    public async Task<ScoreLine> GetScoreboardPlayer(int shipId) =>
        (await Request<GetScoreboardPlayerResultPacket>(new GetScoreboardPlayerPacket(shipId))).Result;

    public async Task<Collection<ScoreLine>> GetScoreboardTeam(int teamId) =>
        (await Request<GetScoreboardTeamResultPacket>(new GetScoreboardTeamPacket(teamId))).Result;

    public async Task<Collection<ScoreLine>> GetScoreboardFinal() =>
        (await Request<GetScoreboardFinalResultPacket>(new GetScoreboardFinalPacket())).Result;

    public async Task<string> GetGlobalOnlineUsers() =>
        (await Request<GetGlobalOnlineUsersResultPacket>(new GetGlobalOnlineUsersPacket())).Result;

    public async Task<HandleChangeResult> ChangeGlobalHandle(ThreePartId newHandle) =>
        (await Request<ChangeGlobalHandleResultPacket>(new ChangeGlobalHandlePacket(newHandle))).Result;

    public async Task<HandleChangeResult> ChangeGalaxyHandle(ThreePartId newHandle) =>
        (await Request<ChangeGalaxyHandleResultPacket>(new ChangeGalaxyHandlePacket(newHandle))).Result;

    public Task SendErrorReport(string errorText, string errorDescription) =>
        Send(new SendErrorReportPacket(errorText, errorDescription));

    public async Task<Collection<ArchivedGalaxy>> GetArchivedGalaxies() =>
        (await Request<GetArchivedGalaxiesResultPacket>(new GetArchivedGalaxiesPacket())).Result;

    public async Task<string> GetArchivedGalaxyScoreboard(int galaxyId) =>
        (await Request<GetArchivedGalaxyScoreboardResultPacket>(new GetArchivedGalaxyScoreboardPacket(galaxyId))).Result;

    public async Task<bool> ChangeGlobalCommunicationPreferences(string alternateCommunicationEmail, CommunicationPreferences communicationPreferences) =>
        (await Request<ChangeGlobalCommunicationPreferencesResultPacket>(new ChangeGlobalCommunicationPreferencesPacket(alternateCommunicationEmail, communicationPreferences))).Result;

    public async Task<bool> ChangeGalaxyCommunicationPreferences(string alternateCommunicationEmail, CommunicationPreferences communicationPreferences) =>
        (await Request<ChangeGalaxyCommunicationPreferencesResultPacket>(new ChangeGalaxyCommunicationPreferencesPacket(alternateCommunicationEmail, communicationPreferences))).Result;

    #endregion

    #region IFlightServiceClientCallback

    /// <summary>
    /// A remembered log-in is sent again; otherwise, or when it is refused, the client goes back
    /// to the log-in screen.
    /// </summary>
    async Task IFlightServiceClientCallback.SendLogInRequiredToClient()
    {
        // LogIn is an ordinary request. Awaiting it here is possible only because pushes run
        // outside the receive loop.
        if (_rememberedLogIn is { } logIn && await LogIn(logIn.Username, logIn.Password) == LogInResult.Success)
        {
            return;
        }

        // The state is reset before the screen changes, so the log-in screen sees a disconnected
        // client.
        _client.ClientData.GeneralState = ClientGeneralState.Disconnected;
        await _client.ChangeState(this, ClientState.LogIn);
    }

    Task IFlightServiceClientCallback.SendLogInSuccessfulToClient()
    {
        // This is the point at which a log-in the server has confirmed becomes the global state.
        _client.ClientData.GeneralState = ClientGeneralState.Global;
        return _client.ChangeState(this, ClientState.MenuGlobalMain);
    }

    /// <summary>
    /// The client identifies itself again whenever the server asks for it.
    /// </summary>
    Task IFlightServiceClientCallback.SendInitializeRequiredToClient() => InitializeClient();

    Task IFlightServiceClientCallback.SendUpgradeInstructions(VersionInfo versionInfo) => _client.ReceiveUpgradeInstructions(versionInfo);

    Task IFlightServiceClientCallback.UpdateStatusInfo(string info, SEColor color) => _client.AddInfoText(info, color);

    Task IFlightServiceClientCallback.UpdateChatInfo(string info, SEColor color) => _client.AddChatText(info, color);

    Task IFlightServiceClientCallback.EnterSpace() => _client.ChangeState(this, ClientState.Flight);

    Task IFlightServiceClientCallback.ExitToMenu(ExitToMenuReason exitToMenuReason) => _client.ExitToMenu(exitToMenuReason);

    Task IFlightServiceClientCallback.EnterRadioRoom() => _client.EnterRadioRoom();

    /// <summary>
    /// The pong carries the challenge it received and waits for no result.
    /// </summary>
    Task IFlightServiceClientCallback.SendPingToClient(string challenge) => SendPongToServer(challenge);

    Task IFlightServiceClientCallback.SendWhoToClient(PlayerWho playerWho) => _client.UpdateRightPanel(playerWho);

    Task IFlightServiceClientCallback.SendProbeStatusToClient(Projectile probe)
    {
        // The probe is stored only while a galaxy is loaded, but the right panel is updated either
        // way.
        if (GalaxyData is not null)
        {
            GalaxyData.Probe = probe;
        }

        return _client.UpdateRightPanel(probe);
    }

    Task IFlightServiceClientCallback.SendBasicPlanetOwnerInfoToClient(int planetLetter, BasicOwnerInfo ownerInfo) =>
        _client.ReceiveBasicPlanetOwner(planetLetter, ownerInfo);

    /// <summary>
    /// The library is also kept in the galaxy's system libraries, as entering a system reveals it.
    /// </summary>
    async Task IFlightServiceClientCallback.SendStarEntranceLibraryToClient(SystemLibrary systemLibrary, bool isShip)
    {
        // Without a loaded galaxy, the library reaches the client but is not kept.
        if (GalaxyData is not null)
        {
            await GalaxyData.SystemLibraryList.Add([systemLibrary]);
        }

        await _client.ReceiveInStarData(systemLibrary, isShip);
    }

    Task IFlightServiceClientCallback.SendSurveyGenericToClient(SurveyGeneric surveyGeneric) => _client.ReceiveSurvey(surveyGeneric);

    Task IFlightServiceClientCallback.SendSurveyOpenToClient(SurveyOpen surveyOpen) => _client.ReceiveSurvey(surveyOpen);

    Task IFlightServiceClientCallback.SendSurveySelfToClient(SurveySelf surveySelf) => _client.ReceiveSurvey(surveySelf);

    Task IFlightServiceClientCallback.SendInventoryOtherToClient(InventoryOther inventoryOther) => _client.ReceiveInventoryOther(inventoryOther);

    Task IFlightServiceClientCallback.SendInventorySelfToClient(InventorySelf inventorySelf) => _client.ReceiveInventorySelf(inventorySelf);

    Task IFlightServiceClientCallback.SendInventoryImpToClient(InventoryImp inventoryImp) => _client.ReceiveInventoryImp(inventoryImp);

    Task IFlightServiceClientCallback.SendStartingLocationsToClient(Dictionary<string, string> startLocations) => _client.DisplayStartLocations(startLocations);

    Task IFlightServiceClientCallback.SendStartingShipsToClient(Collection<ShipConfiguration> shipConfigurations) => _client.DisplayStartShips(shipConfigurations);

    Task IFlightServiceClientCallback.SendGalaxySelfStatusToClient(PlayerStatusSelf playerStatusSelf) => _client.ReceiveGalaxyStatusSelf(playerStatusSelf);

    Task IFlightServiceClientCallback.SendGlobalSelfStatusToClient(GlobalSelf globalSelf)
    {
        // The global data is updated before the client is notified, so the client already reads
        // the new values.
        _client.ClientData.GlobalData.GlobalSelf = globalSelf;
        return _client.ReceiveGlobalStatusSelf(globalSelf);
    }

    Task IFlightServiceClientCallback.SendForcedFlightStateToClient() => _client.ForceFlightState();

    Task IFlightServiceClientCallback.SendPlayersStatusFullToClient(PlayerStatusSelf playerStatusSelf,
        Collection<PlayerStatusOther> playerStatusOtherFull,
        Collection<PlayerStatusOtherPartial> playerStatusOtherPartial,
        Collection<PlayerStatusOtherUnchanged> playerStatusOtherUnchanged) =>
        _client.UpdatePlayersStatus(playerStatusSelf, playerStatusOtherFull, playerStatusOtherPartial, playerStatusOtherUnchanged);

    Task IFlightServiceClientCallback.SendPlayersStatusShortToClient(PlayerStatusSelfPartial playerStatusSelfPartial,
        Collection<PlayerStatusOther> playerStatusOtherFull,
        Collection<PlayerStatusOtherPartial> playerStatusOtherPartial,
        Collection<PlayerStatusOtherUnchanged> playerStatusOtherUnchanged) =>
        _client.UpdatePlayersStatus(playerStatusSelfPartial, playerStatusOtherFull, playerStatusOtherPartial, playerStatusOtherUnchanged);

    Task IFlightServiceClientCallback.SendShipConfigurationsToClient(Collection<ShipConfiguration> galaxyShipConfigurations)
    {
        // Ship configurations are kept only while a galaxy is loaded.
        if (GalaxyData is not null)
        {
            GalaxyData.GalaxyShips = galaxyShipConfigurations;
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Star data that arrives while no galaxy is loaded is ignored.
    /// </summary>
    Task IFlightServiceClientCallback.SendStarDataToClient(Collection<Star> starData) =>
        GalaxyData?.GalaxyStars.Add(starData) ?? Task.CompletedTask;

    /// <summary>
    /// The offset is local time minus server time, so subtracting it from local time gives server
    /// time.
    /// </summary>
    Task IFlightServiceClientCallback.SendServerTimeToClient(DateTimeOffset serverTime)
    {
        // The offset is local time minus server time. For example, local time 12:00:05 UTC and
        // server time 12:00:00 give +5 s, and 12:00:05 minus 5 s is the server's 12:00:00. The
        // subtraction compares instants, so the server's UTC offset does not matter.
        _client.ClientData.ServerTimeOffset = DateTimeOffset.UtcNow - serverTime;
        return Task.CompletedTask;
    }

    Task IFlightServiceClientCallback.SendNavigationTargetToClient(NavigationTarget navigationTarget) => _client.ReceiveNavTarget(navigationTarget);

    Task IFlightServiceClientCallback.SendNavigationTargetLossToClient() => _client.ReceiveNavLost();

    Task IFlightServiceClientCallback.SendLaserLockStatusToClient(bool status, SelectedShip shipToLock) => _client.ReceiveLaserLockStatus(status, shipToLock);

    Task IFlightServiceClientCallback.SendTargetInfoToClient(int shipNumber, int shipConfigurationId, string handle) =>
        _client.ReceiveTargetShip(shipNumber, shipConfigurationId, handle);

    Task IFlightServiceClientCallback.SendBaseListToClient(Collection<SystemLibrary> baseLibraries, Collection<Base> bases, bool isCommand) =>
        _client.ReceiveBaseList(baseLibraries, bases, isCommand);

    Task IFlightServiceClientCallback.SendMessageHeadersToClient(Collection<MessageHeader> messageHeaders) => _client.ReceiveMessageHeaders(messageHeaders);

    Task IFlightServiceClientCallback.SendCommandBufferCountToClient(int commandBufferCount) => _client.ReceiveCommandBufferCount(commandBufferCount);

    Task IFlightServiceClientCallback.SendDamageTakenToClient(DamageTaken damageTaken, PlayerStatusSelf newSelfPlayerStatus) =>
        _client.ReceiveDamageTaken(damageTaken, newSelfPlayerStatus);

    Task IFlightServiceClientCallback.SendDamageGivenToClient(DamageGiven damageGiven) => _client.ReceiveDamageGiven(damageGiven);

    Task IFlightServiceClientCallback.SendCombatVisualsToClient(CombatType combatType, SEPoint startPoint, SEPoint endPoint, DamageLineLocation hitEnd) =>
        _client.ReceiveCombatVisuals(combatType, startPoint, endPoint, hitEnd);

    Task IFlightServiceClientCallback.SendTorpedoLoadToClient(int tube) => _client.ReceiveTorpedoLoad(tube);

    Task IFlightServiceClientCallback.EnforceGalaxyClosing()
    {
        // The state is set before the deselect runs, so it already shows the galaxy as left.
        _client.ClientData.GeneralState = ClientGeneralState.Global;
        return _client.DeselectGalaxy(true);
    }

    Task IFlightServiceClientCallback.SendGalaxyInfoToClient(GalaxyInfo galaxyInfo) => _client.ReceiveGalaxyInfo(galaxyInfo);

    Task IFlightServiceClientCallback.SendUserScoresToClient(Collection<ScoreLine> scores)
    {
        if (GalaxyData is not null)
        {
            // The cache is replaced as a whole. Two lines with the same UserId make ToDictionary
            // throw, which leaves the old cache in place.
            GalaxyData.ScoreLinesCache = scores.ToDictionary(scoreLine => scoreLine.UserId);
        }

        return Task.CompletedTask;
    }

    #endregion

    #region connection

    private async Task OpenConnection()
    {
        var socket = new ClientWebSocket();

        using (var timeout = new CancellationTokenSource(NetworkSettings.SendReceiveTimeoutMilliseconds))
        {
            // The connect attempt uses the send/receive timeout. The token source is disposed once
            // the socket is open.
            await socket.ConnectAsync(ServerAddress, timeout.Token);
        }

        // The proxy only starts reading a socket that is already open, from the first handler on.
        _proxy = new WebSocketProxy<IFlightServiceClientPayload>(new FlightServiceClientPacketGenerator(), socket, CancellationToken.None);
        _proxy.HandleIncomingPacket += ProxyHandleIncomingPacket;
        _proxy.SocketClosed += ProxySocketClosed;
        _proxy.SocketReceiveError += ProxySocketReceiveError;
        // Every new connection starts with fresh global data, set before any packet can be
        // exchanged on it.
        _client.ClientData.GlobalData = new GlobalData();

        // This throws when the server refuses MessagePack; Connect catches the exception and
        // closes the socket.
        if (!(await NegotiateCommunication(PacketSerializationType.MessagePack, false)).Result)
        {
            throw new NegotiateCommunicationException(FailureKey);
        }
    }

    private Task<bool> InitializeClient() =>
        InitializeClient(new VersionWrapper(VersionGetter.GetVersion), _client.MACAddress, _client.OperatingSystem,
            _client.MachineName, _client.MachineUserName, _client.ScreenResolution);

    /// <summary>
    /// Closes the socket on the client's own initiative, so the client does not go back to the
    /// log-in screen as it does when the server closes the connection.
    /// </summary>
    private async Task CloseConnection()
    {
        if (_proxy is { } proxy)
        {
            // The handlers are removed before Close, so a close the client starts itself does not
            // raise ProxySocketClosed and send the client to the log-in screen.
            proxy.SocketClosed -= ProxySocketClosed;
            proxy.SocketReceiveError -= ProxySocketReceiveError;
            await proxy.Close();
            // Waiting callers fail at once with ConnectionClosedException instead of waiting out
            // their timeouts.
            FailPendingRequests();
        }
    }

    private ushort NextPacketId()
    {
        ushort packetId;

        // Id 0 marks a push, so the counter skips it when it wraps.
        do
        {
            // Only the low 16 bits of the counter are used, and Interlocked.Increment wraps
            // silently. For example, 65536 casts to 0 and is skipped, so the next id is 1. Ids
            // therefore repeat after 65535 packets.
            packetId = unchecked((ushort)Interlocked.Increment(ref _lastPacketId));
        } while (packetId == 0);

        return packetId;
    }

    private async Task<TResult> Request<TResult>(IFlightServiceClientPayload request, int timeoutMilliseconds = NetworkSettings.SendReceiveTimeoutMilliseconds)
        where TResult : IFlightServiceClientPayload
    {
        var proxy = OpenProxy;
        ushort packetId = NextPacketId();
        // The result is set from inside the proxy's receive loop, so continuations must run
        // asynchronously; otherwise the awaiting caller would resume inline on that loop and hold
        // up reading the next packet until it yields.
        var pending = new TaskCompletionSource<IFlightServiceClientPayload>(TaskCreationOptions.RunContinuationsAsynchronously);
        // The entry is added before the packet is sent, so a reply that arrives before SendPacket
        // returns still finds its waiter.
        _pendingRequests[packetId] = pending;

        try
        {
            await proxy.SendPacket(request, packetId);
            // WaitAsync throws TimeoutException when no result comes in time. A result of another
            // packet type makes the cast throw InvalidCastException.
            return (TResult)await pending.Task.WaitAsync(TimeSpan.FromMilliseconds(timeoutMilliseconds));
        }
        finally
        {
            // Removal in finally covers a timeout, a failed send or a bad cast, so no entry
            // outlives its request; when the receive loop or FailPendingRequests already removed
            // it, TryRemove just returns false.
            _pendingRequests.TryRemove(packetId, out _);
        }
    }

    /// <summary>
    /// For requests without a result packet.
    /// </summary>
    private Task Send(IFlightServiceClientPayload payload) => OpenProxy.SendPacket(payload, NextPacketId());

    private void FailPendingRequests()
    {
        // Keys is read once, as a snapshot. TryRemove lets a request that the receive loop
        // completes at the same moment be completed only once, and TrySetException does nothing to
        // a task that is already complete.
        foreach (ushort packetId in _pendingRequests.Keys)
        {
            if (_pendingRequests.TryRemove(packetId, out var pending))
            {
                pending.TrySetException(new ConnectionClosedException(FailureKey));
            }
        }
    }

    /// <summary>
    /// Runs inside the proxy's receive loop, so the negotiated serialization is in force before the
    /// next packet is read.
    /// </summary>
    private void ProxyHandleIncomingPacket(object sender, HandlePacketEventArgs<IFlightServiceClientPayload> e)
    {
        // A non-zero id marks the result of a request; id 0 marks a push.
        if (e.UniquePacketId != 0)
        {
            // The new serialization and compression are applied here, before the result is handed
            // to the waiting caller, because the next packet is read with whatever settings the
            // proxy holds when this handler returns.
            if (e.Payload is NegotiateCommunicationResultPacket { Result.Result: true } negotiated)
            {
                // A negotiation that failed leaves the serialization unchanged.
                _proxy.Serialization = negotiated.Result.SerializationResult;
                _proxy.DisableCompression = negotiated.Result.DisableCompressionResult;
            }

            // A result whose id has no waiter, for instance one that arrives after its request
            // timed out, is dropped.
            if (_pendingRequests.TryRemove(e.UniquePacketId, out var pending))
            {
                pending.TrySetResult(e.Payload);
            }

            return;
        }

        // Pushes leave the receive loop and run on the captured context, so handlers may await
        // requests of their own without blocking the loop that has to read those results.
        Post(() => ReceivePush(e.Payload));
    }

    /// <summary>
    /// A connection the server closed or lost sends the client back to the log-in screen.
    /// </summary>
    private void ProxySocketClosed(object sender, SocketClosedEventArgs e)
    {
        // Pending requests fail before the state changes, so no caller goes on to act on a
        // connection that is gone.
        FailPendingRequests();
        _client.ClientData.GeneralState = ClientGeneralState.Disconnected;
        Post(() => _client.ChangeState(this, ClientState.LogIn));
    }

    /// <summary>
    /// A socket torn down without a close handshake ends the receive loop with an error only.
    /// </summary>
    private void ProxySocketReceiveError(object sender, SocketErrorEventArgs e)
    {
        // This acts only when the proxy reports that it is no longer connected. The handlers are
        // removed first, so a later SocketClosed or a second error cannot repeat the move to the
        // log-in screen.
        if (sender is WebSocketProxy<IFlightServiceClientPayload> { Connected: false } proxy)
        {
            proxy.SocketClosed -= ProxySocketClosed;
            proxy.SocketReceiveError -= ProxySocketReceiveError;
            // The close arguments are null because no close handshake took place.
            ProxySocketClosed(sender, new SocketClosedEventArgs(null));
        }
    }

    private void Post(Func<Task> action)
    {
        if (_synchronizationContext is null)
        {
            // With no captured context, the action runs inline on the receive thread. In either
            // branch the returned task is not awaited.
            _ = action();
        }
        else
        {
            // Each push is queued on its own, so pushes start in the order they arrived, but their
            // work may interleave after their first await.
            _synchronizationContext.Post(_ => _ = action(), null);
        }
    }

    private Task ReceivePush(IFlightServiceClientPayload payload)
    {
        IFlightServiceClientCallback callback = this;

        return payload switch
        {
            SendLogInRequiredToClientPacket => callback.SendLogInRequiredToClient(),
            SendLoginSuccessfulToClientPacket => callback.SendLogInSuccessfulToClient(),
            SendInitializeRequiredToClientPacket => callback.SendInitializeRequiredToClient(),
            SendUpgradeInstructionsPacket p => callback.SendUpgradeInstructions(p.VersionInfo),
            UpdateStatusInfoPacket p => callback.UpdateStatusInfo(p.Info, p.Color),
            UpdateChatInfoPacket p => callback.UpdateChatInfo(p.Info, p.Color),
            EnterSpacePacket => callback.EnterSpace(),
            ExitToMenuPacket p => callback.ExitToMenu(p.Reason),
            EnterRadioRoomPacket => callback.EnterRadioRoom(),
            SendPingToClientPacket p => callback.SendPingToClient(p.Challenge),
            SendWhoToClientPacket p => callback.SendWhoToClient(p.PlayerWho),
            SendProbeStatusToClientPacket p => callback.SendProbeStatusToClient(p.ProbeStatus),
            SendBasicPlanetOwnerInfoToClientPacket p => callback.SendBasicPlanetOwnerInfoToClient(p.PlanetLetter, p.OwnerInfo),
            SendStarEntranceLibraryToClientPacket p => callback.SendStarEntranceLibraryToClient(p.SystemLibrary, p.IsShip),
            SendSurveyGenericToClientPacket p => callback.SendSurveyGenericToClient(p.SurveyGeneric),
            SendSurveyOpenToClientPacket p => callback.SendSurveyOpenToClient(p.SurveyOpen),
            SendSurveySelfToClientPacket p => callback.SendSurveySelfToClient(p.SurveySelf),
            SendInventoryOtherToClientPacket p => callback.SendInventoryOtherToClient(p.InventoryOther),
            SendInventorySelfToClientPacket p => callback.SendInventorySelfToClient(p.InventorySelf),
            SendInventoryImpToClientPacket p => callback.SendInventoryImpToClient(p.InventoryImp),
            SendStartingLocationsToClientPacket p => callback.SendStartingLocationsToClient(p.StartLocations),
            SendStartingShipsToClientPacket p => callback.SendStartingShipsToClient(p.ShipConfigurations),
            SendGalaxySelfStatusToClientPacket p => callback.SendGalaxySelfStatusToClient(p.PlayerStatusSelf),
            SendGlobalSelfStatusToClientPacket p => callback.SendGlobalSelfStatusToClient(p.GlobalSelf),
            SendForcedFlightStateToClientPacket => callback.SendForcedFlightStateToClient(),
            SendPlayersStatusFullToClientPacket p => callback.SendPlayersStatusFullToClient(p.PlayerStatusSelf, p.PlayerStatusOtherFull, p.PlayerStatusOtherPartial, p.PlayerStatusOtherUnchanged),
            SendPlayersStatusShortToClientPacket p => callback.SendPlayersStatusShortToClient(p.PlayerStatusSelfPartial, p.PlayerStatusOtherFull, p.PlayerStatusOtherPartial, p.PlayerStatusOtherUnchanged),
            SendShipConfigurationsToClientPacket p => callback.SendShipConfigurationsToClient(p.GalaxyShipConfigurations),
            SendStarDataToClientPacket p => callback.SendStarDataToClient(p.StarData),
            SendServerTimeToClientPacket p => callback.SendServerTimeToClient(p.ServerTime),
            SendNavigationTargetToClientPacket p => callback.SendNavigationTargetToClient(p.NavigationTarget),
            SendNavigationTargetLossToClientPacket => callback.SendNavigationTargetLossToClient(),
            SendLaserLockStatusToClientPacket p => callback.SendLaserLockStatusToClient(p.Status, p.ShipToLock),
            SendTargetInfoToClientPacket p => callback.SendTargetInfoToClient(p.ShipNumber, p.ShipConfigurationId, p.Handle),
            SendBaseListToClientPacket p => callback.SendBaseListToClient(p.BaseLibraries, p.Bases, p.IsCommand),
            SendMessageHeadersToClientPacket p => callback.SendMessageHeadersToClient(p.MessageHeaders),
            SendCommandBufferCountToClientPacket p => callback.SendCommandBufferCountToClient(p.CommandBufferCount),
            SendDamageTakenToClientPacket p => callback.SendDamageTakenToClient(p.DamageTaken, p.NewSelfPlayerStatus),
            SendDamageGivenToClientPacket p => callback.SendDamageGivenToClient(p.DamageGiven),
            SendCombatVisualsToClientPacket p => callback.SendCombatVisualsToClient(p.CombatType, p.StartPoint, p.EndPoint, p.HitEnd),
            SendTorpedoLoadToClientPacket p => callback.SendTorpedoLoadToClient(p.TubeId),
            EnforceGalaxyClosingPacket => callback.EnforceGalaxyClosing(),
            SendGalaxyInfoToClientPacket p => callback.SendGalaxyInfoToClient(p.GalaxyInfo),
            SendUserScoresToClientPacket p => callback.SendUserScoresToClient(p.Scores),
            // A result packet without a packet id answers nothing the client waits for.
            _ => Task.CompletedTask,
        };
    }

    #endregion
}
