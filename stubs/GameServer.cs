// Part of the stand-in for the game server (see Program.cs): the WebSocket listener, the sessions
// and the answer to each request.

using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Net.WebSockets;
using PriroLin.Common;
using PriroLin.Common.FlightService;
using PriroLin.Common.FlightService.Packets;
using PriroLin.Common.FlightService.Packets.ClientToServer;
using PriroLin.Common.FlightService.Packets.ServerToClient;
using PriroLin.Common.Networking;

namespace PriroLin.StubServer;

/// <summary>
/// One client connection: its proxy, who logged in on it, the galaxy it selected and the room its
/// chat lines reach (null: none, 0: the global radio room, else the galaxy id).
/// </summary>
internal sealed class Session(WebSocketProxy<IFlightServiceClientPayload> proxy)
{
    public WebSocketProxy<IFlightServiceClientPayload> Proxy { get; } = proxy;
    public Account Account { get; set; }
    public Player Player { get; set; }
    public int? Room { get; set; }
    public TaskCompletionSource<string> Pong { get; set; }
}

/// <summary>
/// Listens on 127.0.0.1, speaks the flight-service protocol over Common's server-side
/// WebSocketProxy, and answers each request with the result packet of the same id. Requests run
/// concurrently, each under one lock on the game state, so answers may leave out of order.
/// </summary>
public sealed class GameServer(string dataFile, TimeSpan pingInterval) : IDisposable
{
    private readonly GameState _state = new(dataFile);
    private readonly HttpListener _listener = new();
    private readonly CancellationTokenSource _stop = new();
    private readonly ConcurrentDictionary<Session, byte> _sessions = new();

    /// <summary>
    /// One line for each thing worth telling: connections, log-ins, pongs, error reports.
    /// </summary>
    public event Action<string> Log;

    public void Start(int port)
    {
        _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        _listener.Start();
        _ = AcceptAsync();
    }

    public void Dispose()
    {
        _stop.Cancel();
        _listener.Close();
    }

    private void Say(string line) => Log?.Invoke(line);

    private async Task AcceptAsync()
    {
        while (!_stop.IsCancellationRequested)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync();
            }
            catch (Exception) when (_stop.IsCancellationRequested)
            {
                return;
            }

            if (!context.Request.IsWebSocketRequest)
            {
                context.Response.StatusCode = 400;
                context.Response.Close();
                continue;
            }

            HttpListenerWebSocketContext webSocket;
            try
            {
                webSocket = await context.AcceptWebSocketAsync(null);
            }
            catch (Exception ex)
            {
                Say($"handshake failed: {ex.Message}");
                continue;
            }

            var session = new Session(new WebSocketProxy<IFlightServiceClientPayload>(new FlightServiceClientPacketGenerator(), context, webSocket, _stop.Token));
            session.Proxy.HandleIncomingPacket += (_, e) => Receive(session, e);
            session.Proxy.SocketClosed += (_, _) => _sessions.TryRemove(session, out _);
            session.Proxy.SocketReceiveError += (_, e) => Say($"receive error: {e.Exception.Message}");
            _sessions.TryAdd(session, 0);
            Say($"connection from {session.Proxy.IPAddress}");
        }
    }

    /// <summary>
    /// Runs inside the proxy's receive loop. The negotiate answer goes out in the old serialization
    /// before the switch, and before the next packet is read; everything else runs on its own task.
    /// </summary>
    private void Receive(Session s, HandlePacketEventArgs<IFlightServiceClientPayload> e)
    {
        if (e.Payload is NegotiateCommunicationPacket n)
        {
            var agreed = n.Serialization != PacketSerializationType.Negotiate;
            s.Proxy.SendPacket(new NegotiateCommunicationResultPacket(new NegotiateCommunicationResultWrapper(agreed, n.Serialization, n.DisableCompression)), e.UniquePacketId)
                .GetAwaiter().GetResult();
            if (agreed) (s.Proxy.Serialization, s.Proxy.DisableCompression) = (n.Serialization, n.DisableCompression);
            return;
        }

        _ = Task.Run(() => HandleAsync(s, e.Payload, e.UniquePacketId));
    }

    private async Task HandleAsync(Session s, IFlightServiceClientPayload request, ushort id)
    {
        var pushes = new List<(Session To, IFlightServiceClientPayload Push)>();
        IFlightServiceClientPayload result;
        lock (_state)
        {
            try
            {
                result = Answer(s, request, pushes);
                pushes.AddRange(_state.Outbox.SelectMany(o => _sessions.Keys
                    .Where(x => x.Account?.Id == o.AccountId && (o.GalaxyId == 0 || x.Player?.Galaxy.Info.Id == o.GalaxyId)).Select(x => (x, o.Push))));
            }
            catch (Exception ex)
            {
                Say($"{request.GetType().Name} failed: {ex}");
                return;
            }
            finally
            {
                _state.Outbox.Clear();
            }
        }

        if (result is not null) await s.Proxy.SendPacket(result, id);
        foreach (var (to, push) in pushes)
        {
            await to.Proxy.SendPacket(push);
        }

        if (request is LogInPacket && s.Account is not null && s.Pong is null) _ = PingAsync(s);
    }

    /// <summary>
    /// The result for one request, or null for the requests that have none. Before initializing
    /// and logging in only those steps (and leaving) are answered; anything else gets the push
    /// asking for them.
    /// </summary>
    private IFlightServiceClientPayload Answer(Session s, IFlightServiceClientPayload request, List<(Session, IFlightServiceClientPayload)> pushes)
    {
        switch (request)
        {
            case SendErrorReportPacket r:
                Say($"error report: {r.ErrorText} {r.ErrorDescription}");
                return null;
            case DisconnectPacket:
                (s.Account, s.Player, s.Room, s.Proxy.IsAuthenticated) = (null, null, null, false);
                return new DisconnectResultPacket(true);
            case InitializeClientPacket r:
                s.Proxy.IsClientInitialized = r.VersionWrapper is not null;
                Say($"client {r.VersionWrapper?.Major}.{r.VersionWrapper?.Minor}.{r.VersionWrapper?.Build} on {r.OperatingSystemName}, {r.MachineName}");
                return new InitializeClientResultPacket(s.Proxy.IsClientInitialized);
            case not null when !s.Proxy.IsClientInitialized:
                pushes.Add((s, new SendInitializeRequiredToClientPacket()));
                return null;
            case LogInPacket r:
                var result = _state.LogIn(r.Username, r.Password, out var account);
                (s.Account, s.Proxy.IsAuthenticated) = (account, account is not null);
                Say($"log in {r.Username}: {result}");
                if (account is null) return new LoginResultPacket(result);
                pushes.Add((s, new SendGlobalSelfStatusToClientPacket(_state.GlobalSelf(account))));
                pushes.Add((s, new SendServerTimeToClientPacket(DateTimeOffset.UtcNow)));
                pushes.Add((s, new SendLoginSuccessfulToClientPacket()));
                return new LoginResultPacket(result);
            case SendPongToServerPacket r:
                s.Pong?.TrySetResult(r.Challenge);
                return null;
            case not null when !s.Proxy.IsAuthenticated:
                pushes.Add((s, new SendLogInRequiredToClientPacket()));
                return null;
        }

        var me = s.Player;
        switch (request)
        {
            case SelectGalaxyPacket r:
                var wrapper = _state.SelectGalaxy(s.Account, me, r.GalaxyId, r.NeedStars, out var player);
                s.Player = player ?? me;
                return new SelectGalaxyResultPacket(wrapper);
            case SendGalaxyDeselectToServerPacket:
                var left = _state.Deselect(me);
                (s.Player, s.Room) = (null, null);
                return new SendGalaxyDeselectToServerResultPacket(left);
            case EnterGlobalRadioRoomPacket:
                s.Room = 0;
                return new EnterGlobalRadioRoomResultPacket(true);
            case EnterGalaxyRadioRoomPacket:
                s.Room = me?.Galaxy.Info.Id ?? s.Room;
                return new EnterGalaxyRadioRoomResultPacket(me is not null);
            case SendCommandToServerPacket r:
                Command(s, r.Command ?? string.Empty, pushes);
                return null;
        }

        return request switch
        {
            ListGalaxiesPacket => new ListGalaxiesResultPacket(_state.ListGalaxies()),
            GetGlobalOnlineUsersPacket => new GetGlobalOnlineUsersResultPacket(OnlineUsers()),
            GetArchivedGalaxiesPacket => new GetArchivedGalaxiesResultPacket(_state.ArchivedGalaxies()),
            GetArchivedGalaxyScoreboardPacket r => new GetArchivedGalaxyScoreboardResultPacket(_state.ArchivedScoreboard(r.GalaxyId)),
            ChangeGlobalHandlePacket r => new ChangeGlobalHandleResultPacket(_state.ChangeGlobalHandle(s.Account, r.ThreePartId)),
            ChangeGlobalCommunicationPreferencesPacket r => new ChangeGlobalCommunicationPreferencesResultPacket(
                _state.ChangeGlobalPreferences(s.Account, r.AlternatCommunicationEmail, r.CommunicationPreferences)),
            ChangeGalaxyHandlePacket r => new ChangeGalaxyHandleResultPacket(_state.ChangeGalaxyHandle(me, r.ThreePartId)),
            ChangeGalaxyCommunicationPreferencesPacket r => new ChangeGalaxyCommunicationPreferencesResultPacket(
                _state.ChangeGalaxyPreferences(me, r.AlternatCommunicationEmail, r.CommunicationPreferences)),
            TakeFlightPacket => new TakeFlightResultPacket(_state.TakeFlight(me)),
            SelectStartLocationPacket r => new SelectStartLocationResultPacket(_state.SelectStartLocation(me, r.PlanetId)),
            SelectStartingShipPacket r => new SelectStartingShipResultPacket(_state.SelectStartingShip(me, r.ListId)),
            CreateTeamPacket r => new CreateTeamResultPacket(_state.CreateTeam(me, r.TeamHandle, r.TeamName)),
            DisbandTeamPacket => new DisbandTeamResultPacket(_state.DisbandTeam(me)),
            LeaveTeamPacket => new LeaveTeamResultPacket(_state.LeaveTeam(me)),
            KickMemberPacket r => new KickMemberResultPacket(_state.KickMember(me, r.PlayerToKick)),
            SendInvitePacket r => new SendInviteResultPacket(_state.SendInvite(me, r.PlayerToInvite)),
            RespondToInvitePacket r => new RespondToInviteResultPacket(_state.RespondToInvite(me, r.InviteId, r.Response)),
            SendRequestPacket r => new SendRequestResultPacket(_state.SendRequest(me, r.TeamIdToRequest)),
            RespondToRequestPacket r => new RespondToRequestResultPacket(_state.RespondToRequest(me, r.RequestId, r.Response)),
            UpdateTeamInfoPacket r => new UpdateTeamInfoResultPacket(_state.UpdateTeamInfo(me, r.TeamHandle, r.TeamName)),
            UpdatePlayerTeamPermissionPacket r => new UpdatePlayerTeamPermissionResultPacket(_state.UpdatePlayerTeamPermission(me, r.ShipNumber, r.TeamFlags)),
            GetTeamManagementListPacket => new GetTeamManagementListResultPacket(_state.TeamManagementList(me)),
            GetTeamThreePartIdPacket r => new GetTeamThreePartIdResultPacket(_state.TeamThreePartId(me, r.TeamId)),
            GetTeamsListPacket => new GetTeamsListResultPacket(_state.TeamsList(me)),
            GetPlayersListPacket => new GetPlayersListResultPacket(_state.PlayersList(me)),
            GetPlayerThreePartIdPacket r => new GetPlayerThreePartIdResultPacket(_state.PlayerThreePartId(me, r.ShipId)),
            SendMessagePacket r => new SendMessageResultPacket(_state.SendMessage(me, r.RecipientId, r.Type, r.Subject, r.MessageText)),
            GetMessageHeadersPacket => new GetMessageHeadersResultPacket(me is null ? null : _state.Headers(me)),
            GetMessagePacket r => new GetMessageResultPacket(_state.Read(me, [r.MessageId]).FirstOrDefault()),
            GetMessagesPacket r => new GetMessagesResultPacket(_state.Read(me, r.MessageIds ?? [])),
            DeleteMessagePacket r => new DeleteMessageResultPacket(_state.Delete(me, [r.MessageId])),
            DeleteMessagesPacket r => new DeleteMessagesResultPacket(_state.Delete(me, r.MessageIds ?? [])),
            GetMyPlanetPacket r => new GetMyPlanetResultPacket(_state.MyPlanet(me, r.PlanetId)),
            UpdatePlanetPacket r => new UpdatePlanetResultPacket(_state.UpdatePlanet(me, r.PlanetUserSetting)),
            GetEconomicReportPacket r => new GetEconomicReportResultPacket(_state.EconomicReport(me, r.PlanetId)),
            GetAllEconomicReportsPacket => new GetAllEconomicReportsResultPacket(_state.AllEconomicReports(me)),
            GetScoreboardPlayersPacket => new GetScoreboardPlayersResultPacket(_state.Scoreboard(me)),
            GetScoreboardTeamsPacket => new GetScoreboardTeamsResultPacket(_state.TeamScoreboard(me, 0)),
            GetScoreboardPlayerPacket r => new GetScoreboardPlayerResultPacket(_state.PlayerScore(me, r.ShipId)),
            GetScoreboardTeamPacket r => new GetScoreboardTeamResultPacket(_state.TeamScoreboard(me, r.TeamId)),
            GetScoreboardFinalPacket => new GetScoreboardFinalResultPacket(_state.FinalScoreboard(me)),
            _ => throw new NotSupportedException(request.GetType().Name)
        };
    }

    private string OnlineUsers()
    {
        var handles = _sessions.Keys.Where(x => x.Account is not null).Select(x => _state.Handle(x.Account, x.Player)).Order().ToList();
        return $"Players online ({handles.Count}): {string.Join(", ", handles)}";
    }

    /// <summary>
    /// A ship in flight hears the radio of its galaxy; otherwise the room entered counts.
    /// </summary>
    private static int? RoomOf(Session x) => x.Player is { InFlight: true } p ? p.Galaxy.Info.Id : x.Room;

    /// <summary>
    /// A line "x/text" is chat on radio x, heard by everyone in the same room tuned to its
    /// channel. "TUN x,n" tunes radio x, "SEN n,text" sends a private line to ship n, "END" leaves
    /// the radio room or flight for the menus. Whatever else happens is told back as status text.
    /// </summary>
    private void Command(Session s, string line, List<(Session, IFlightServiceClientPayload)> pushes)
    {
        var radio = _state.Radio(s.Account, s.Player);
        var handle = _state.Handle(s.Account, s.Player);
        void Status(string text, SEColor color = null) => pushes.Add((s, new UpdateStatusInfoPacket(text, color)));
        int RadioIndex(string letter) => letter.Trim().Length == 1 && char.ToLower(letter.Trim()[0]) - 'a' is var i && i < radio.Count ? i : -1;

        if (line.Length > 1 && line[1] == '/')
        {
            var index = RadioIndex(line[..1]);
            if (RoomOf(s) is null) Status("You are not in a radio room.", SEColors.Red);
            else if (index < 0) Status($"There is no radio {line[0]}.", SEColors.Red);
            else
            {
                var channel = radio[index];
                pushes.AddRange(_sessions.Keys.Where(x => x.Account is not null && RoomOf(x) == RoomOf(s) && _state.Radio(x.Account, x.Player).Contains(channel))
                    .Select(x => (x, (IFlightServiceClientPayload)new UpdateChatInfoPacket($"[{channel}] {handle}: {line[2..]}"))));
            }

            return;
        }

        var verb = line.Split(' ')[0].ToUpperInvariant();
        var args = line.Length > verb.Length ? line[(verb.Length + 1)..].Split(',', 2) : [];
        var max = s.Player?.Galaxy.Info.MaxRadioChannelNumber ?? 999;
        switch (verb)
        {
            case "TUN" when args.Length == 2 && RadioIndex(args[0]) is >= 0 and var r && int.TryParse(args[1], out var channel) && channel >= 0 && channel <= max:
                radio[r] = channel;
                Status($"Radio {args[0].Trim().ToUpper()} tuned to channel {channel}.");
                if (s.Player is null) pushes.Add((s, new SendGlobalSelfStatusToClientPacket(_state.GlobalSelf(s.Account))));
                else pushes.Add((s, new SendGalaxySelfStatusToClientPacket(_state.Status(s.Player))));
                break;
            case "TUN":
                Status($"Use TUN <radio>,<channel 0-{max}>.", SEColors.Red);
                break;
            case "SEN" when args.Length == 2 && int.TryParse(args[0], out var ship)
                            && _sessions.Keys.FirstOrDefault(x => x.Account?.Id == ship && x.Player?.Galaxy == s.Player?.Galaxy) is { } to:
                pushes.Add((to, new UpdateChatInfoPacket($"Private message from {handle}: {args[1].Trim()}", SEColors.HotPink)));
                Status($"Message sent to {ship}.");
                break;
            case "SEN":
                Status($"{(args.Length > 0 ? args[0].Trim() : "That player")} is not online here.", SEColors.Red);
                break;
            case "END":
                s.Room = null;
                if (s.Player is not null) s.Player.InFlight = false;
                pushes.Add((s, new ExitToMenuPacket(ExitToMenuReason.ClientEnded)));
                break;
            default:
                Status($"Unknown command {verb}.", SEColors.Red);
                break;
        }
    }

    /// <summary>
    /// Pings the client at each interval; a pong that is missing or carries another challenge
    /// after PingTimeoutMilliseconds ends the connection.
    /// </summary>
    private async Task PingAsync(Session s)
    {
        try
        {
            while (s.Proxy.Connected)
            {
                var challenge = Guid.NewGuid().ToString("N");
                var pong = s.Pong = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
                var started = Stopwatch.GetTimestamp();
                await s.Proxy.SendPacket(new SendPingToClientPacket(challenge));
                var answered = await Task.WhenAny(pong.Task, Task.Delay(NetworkSettings.PingTimeoutMilliseconds, _stop.Token)) == pong.Task;
                if (!answered || pong.Task.Result != challenge)
                {
                    Say($"no pong for {challenge}: closing");
                    await s.Proxy.Close();
                    return;
                }

                Say($"pong {challenge} after {Stopwatch.GetElapsedTime(started).TotalMilliseconds:0} ms");
                await Task.Delay(pingInterval, _stop.Token);
            }
        }
        catch (OperationCanceledException)
        {
        }
    }
}
