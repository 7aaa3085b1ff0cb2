using System.Collections.ObjectModel;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.FlightService;
using PriroLin.Common.FlightService.Packets;
using PriroLin.Common.FlightService.Packets.ClientToServer;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.MessageData;
using PriroLin.Common.Networking;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.Resources.Text;
using PriroLin.StubServer;
using Xunit;

namespace PriroLin.Tests;

/// <summary>
/// The client's FlightServiceClient against the stand-in game server, started for each test on a
/// free loopback port with the accounts and galaxies of stubs/data.json.
/// </summary>
public class StubServerTests : IDisposable
{
    private readonly List<string> _serverLog = [];
    private readonly GameServer _server;
    private readonly Uri _address;
    private readonly List<RecordingClient> _clients = [];

    public StubServerTests()
    {
        // Port 0 lets the system pick a free port. The listener is stopped again so the game
        // server can bind to it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        _server = new GameServer(Path.Combine(AppContext.BaseDirectory, "data.json"), TimeSpan.FromMinutes(5));
        // Log lines come from server threads, so the list is locked for both writes and reads.
        _server.Log += line => { lock (_serverLog) _serverLog.Add(line); };
        _server.Start(port);
        _address = new Uri($"ws://127.0.0.1:{port}/");
    }

    public void Dispose()
    {
        // Only clients still connected are disconnected, each with a five-second limit so a stuck
        // disconnect cannot hold up disposal. The server goes last.
        foreach (var client in _clients.Where(c => c.Server.Connected)) client.Server.LocalDisconnect().Wait(TimeSpan.FromSeconds(5));
        _server.Dispose();
    }

    private async Task<RecordingClient> LogIn(string user, string password, int galaxyId = 0)
    {
        var client = new RecordingClient(_address);
        _clients.Add(client);
        await client.Server.Connect(user, password, false);
        // Connect can return before the account data arrives. Waiting for the global self status
        // means log-in has finished.
        await client.WaitFor(nameof(IPriroLinClient.ReceiveGlobalStatusSelf));
        // A galaxy id of 0 leaves the client in the global menus.
        if (galaxyId > 0) Assert.Equal(SelectGalaxyResult.Success, (await client.Server.SelectGalaxy(galaxyId, false)).Result);
        return client;
    }

    [Fact]
    public async Task LogInBringsGlobalSelfAndTheGlobalMenu()
    {
        var alice = await LogIn("alice", "alpha");

        await alice.WaitFor(nameof(IPriroLinClient.ChangeState), a => (ClientState)a[0] == ClientState.MenuGlobalMain);
        Assert.Equal("Alice", alice.ClientData.GlobalData.GlobalSelf.GlobalHandle);
        Assert.Equal(1001, alice.ClientData.GlobalData.GlobalSelf.Id);
        Assert.Equal(ClientGeneralState.Global, alice.ClientData.GeneralState);
        // Client and server share one clock here, so the measured offset should be close to zero.
        Assert.True(alice.ClientData.ServerTimeOffset.Duration() < TimeSpan.FromSeconds(5));
    }

    [Fact]
    public async Task WrongPasswordIsRefusedWithItsStringsKey()
    {
        var client = new RecordingClient(_address);
        _clients.Add(client);

        var refused = await Assert.ThrowsAsync<ConnectException>(() => client.Server.Connect("alice", "bravo", false));

        Assert.Equal(LogInResult.InvalidUsernamePasswordCombination.GetDisplayDescription(), refused.Message);
        // The refusal message is a key into the Strings resources and must resolve to text.
        Assert.False(string.IsNullOrEmpty(Strings.ResourceManager.GetString(refused.Message)));
        // The refused log-in keeps the connection, and the right password then gets in.
        await client.Server.Connect("alice", "alpha", false);
        await client.WaitFor(nameof(IPriroLinClient.ReceiveGlobalStatusSelf));
    }

    [Fact]
    public async Task GalaxiesAreListedAndOneIsSelected()
    {
        var alice = await LogIn("alice", "alpha");

        var galaxies = await alice.Server.ListGalaxies();
        Assert.Equal(["Orion", "Lyra"], galaxies.Select(g => g.Name));

        var selected = await alice.Server.SelectGalaxy(1, true);

        Assert.Equal(SelectGalaxyResult.Success, selected.Result);
        // The star data holds as many entries as the galaxy list reported stars for Orion, galaxy
        // 1.
        Assert.Equal(galaxies[0].NumberOfStars, selected.StarData.Count);
        Assert.Equal("Terra", Assert.Single(selected.MyBases).ColonyName);
        Assert.Equal(1, Assert.Single(selected.MyBasesSystemLibraries).StarId);
        Assert.Equal("Alice", selected.PlayerStatusSelf.Handle);
        Assert.Equal(ClientGeneralState.Galaxy, alice.ClientData.GeneralState);
    }

    [Fact]
    public async Task ChatLineComesBackAsChatText()
    {
        var alice = await LogIn("alice", "alpha");

        Assert.True(await alice.Server.EnterGlobalRadioRoom());
        await alice.Server.SendCommandToServer("a/hello everyone");

        var channel = alice.ClientData.GlobalData.GlobalSelf.GlobalRadioChannels[0];
        // Chat lines come back prefixed with the account's first radio channel and its handle.
        await alice.WaitFor(nameof(IPriroLinClient.AddChatText), a => (string)a[0] == $"[{channel}] Alice: hello everyone");
    }

    [Fact]
    public async Task EndLeavesTheRadioRoomForTheMenus()
    {
        var alice = await LogIn("alice", "alpha");
        Assert.True(await alice.Server.EnterGlobalRadioRoom());

        await alice.Server.SendCommandToServer("END");

        await alice.WaitFor(nameof(IPriroLinClient.ExitToMenu), a => (ExitToMenuReason)a[0] == ExitToMenuReason.ClientEnded);
        await alice.Server.SendCommandToServer("a/still here?");
        // After END, a chat command no longer reaches a radio room and is answered with info text
        // instead.
        await alice.WaitFor(nameof(IPriroLinClient.AddInfoText), a => (string)a[0] == "You are not in a radio room.");
    }

    [Fact]
    public async Task FlightNeedsAStartLocationAndAShip()
    {
        var alice = await LogIn("alice", "alpha", 1);

        // Without a start location and a ship, flight is refused with a request for more, and the
        // choices are pushed to the client.
        Assert.Equal(TakeFlightResult.FurtherInformationNeeded, await alice.Server.TakeFlight());
        var locations = (Dictionary<string, string>)(await alice.WaitFor(nameof(IPriroLinClient.DisplayStartLocations)))[0];
        Assert.Equal(["1.a", "2.b"], locations.Keys.Order());
        Assert.Equal(SelectStartLocationResult.SuccessNeedShip, await alice.Server.SelectStartLocation("1.a"));
        var ships = (Collection<ShipConfiguration>)(await alice.WaitFor(nameof(IPriroLinClient.DisplayStartShips)))[0];

        Assert.True(await alice.Server.SelectStartingShip(ships[0].Id));

        await alice.WaitFor(nameof(IPriroLinClient.ChangeState), a => (ClientState)a[0] == ClientState.Flight);
        await alice.WaitFor(nameof(IPriroLinClient.ReceiveGalaxyStatusSelf), a => ((PlayerStatusSelf)a[0]).InStar == 1);
    }

    [Fact]
    public async Task MessageIsSentListedReadAndDeleted()
    {
        var alice = await LogIn("alice", "alpha", 1);
        var bob = await LogIn("bob", "bravo", 1);

        Assert.True(await alice.Server.SendMessage(1002, MessageType.Normal, "Supplies", "Meet me at star 2."));

        await bob.WaitFor(nameof(IPriroLinClient.ReceiveMessageHeaders));
        var header = Assert.Single(await bob.Server.GetMessageHeaders());
        // A tuple compares sender, subject and read flag in one assertion.
        Assert.Equal((1001, "Supplies", false), (header.FromUserId, header.Subject, header.MarkedAsRead));
        Assert.Equal("Meet me at star 2.", (await bob.Server.GetMessage(header.Id)).MessageText);
        // Reading the message marks its header as read.
        Assert.True(Assert.Single(await bob.Server.GetMessageHeaders()).MarkedAsRead);
        Assert.True(await bob.Server.DeleteMessage(header.Id));
        Assert.Empty(await bob.Server.GetMessageHeaders());
    }

    [Fact]
    public async Task GalaxyPushReachesOnlyTheAccountsSessionInThatGalaxy()
    {
        var alice = await LogIn("alice", "alpha", 1);
        var bobInOrion = await LogIn("bob", "bravo", 1);
        // Bob holds two sessions at once, one per galaxy.
        var bobInLyra = await LogIn("bob", "bravo", 2);

        Assert.True(await alice.Server.SendMessage(1002, MessageType.Normal, "Supplies", "Meet me at star 2."));

        await bobInOrion.WaitFor(nameof(IPriroLinClient.ReceiveMessageHeaders));
        Assert.Empty(await bobInLyra.Server.GetMessageHeaders());
        // The push must skip the Lyra session entirely, not just leave its mailbox empty.
        Assert.False(bobInLyra.Received(nameof(IPriroLinClient.ReceiveMessageHeaders)));
    }

    [Fact]
    public async Task TeamIsCreatedJoinedByInviteKickedFromAndDisbanded()
    {
        var alice = await LogIn("alice", "alpha", 1);
        var bob = await LogIn("bob", "bravo", 1);

        Assert.Equal(TeamManagementResult.Success, await alice.Server.CreateTeam("ORI", "Orion Guard"));
        Assert.Equal(TeamManagementResult.Success, await alice.Server.SendInvite(1002));
        await bob.WaitFor(nameof(IPriroLinClient.ReceiveMessageHeaders));
        var invite = Assert.Single(await bob.Server.GetMessageHeaders(), m => m.Type == MessageType.Invite);
        Assert.Equal(TeamManagementResult.Success, await bob.Server.RespondToInvite(invite.Id, true));
        // Order makes the check independent of member order in the list.
        Assert.Equal([1001, 1002], (await alice.Server.GetTeamManagementList()).Select(p => p.Id).Order());

        Assert.Equal(TeamManagementResult.Success, await alice.Server.KickMember(1002));
        // The kicked member learns of it through a pushed status with no team.
        await bob.WaitFor(nameof(IPriroLinClient.ReceiveGalaxyStatusSelf), a => ((PlayerStatusSelf)a[0]).TeamId == 0);
        Assert.Equal(TeamManagementResult.Success, await alice.Server.DisbandTeam());
        Assert.Empty(await alice.Server.GetTeamsList());
    }

    [Fact]
    public async Task HandleChangeReachesGlobalSelfAndWrongLengthIsRefused()
    {
        var alice = await LogIn("alice", "alpha");

        // An over-long handle is refused with its own result.
        Assert.Equal(HandleChangeResult.IncorrectHandleLength, await alice.Server.ChangeGlobalHandle(new ThreePartId(1001, "AliceOfTheOrionArm", "Admiral")));
        Assert.Equal(HandleChangeResult.Success, await alice.Server.ChangeGlobalHandle(new ThreePartId(1001, "Ally", "Rear Admiral")));

        await alice.WaitFor(nameof(IPriroLinClient.ReceiveGlobalStatusSelf), a => ((GlobalSelf)a[0]).GlobalHandle == "Ally");
        Assert.Equal("Rear Admiral", alice.ClientData.GlobalData.GlobalSelf.GlobalTitle);
    }

    [Fact]
    public async Task CommunicationPreferencesAreStored()
    {
        var alice = await LogIn("alice", "alpha");
        const CommunicationPreferences wanted = CommunicationPreferences.PersonalMessagesAlternateEmail | CommunicationPreferences.TeamMessagesAccountEmail;

        Assert.True(await alice.Server.ChangeGlobalCommunicationPreferences("alice@alt.example.org", wanted));

        await alice.WaitFor(nameof(IPriroLinClient.ReceiveGlobalStatusSelf), a => ((GlobalSelf)a[0]).CommunicationPreferences == wanted);
        Assert.Equal("alice@alt.example.org", alice.ClientData.GlobalData.GlobalSelf.AlternateCommunicationEmail);
    }

    [Fact]
    public async Task ScoreboardAndEconomicReportBecomeText()
    {
        var alice = await LogIn("alice", "alpha", 1);
        await LogIn("bob", "bravo", 1);
        var orion = (await alice.Server.ListGalaxies())[0];

        var text = GenerateScoreboardText.GenerateScoreboardPlayers(orion, await alice.Server.GetScoreboardPlayers());
        var report = await alice.Server.GetEconomicReport("1.a");

        Assert.True(text.IndexOf("Alice", StringComparison.Ordinal) < text.IndexOf("Bob", StringComparison.Ordinal));
        Assert.Contains("1,000,000", text);
        Assert.Contains("Economic report for 1.a (Terra)", report);
        Assert.Contains(report.Split(Environment.NewLine), l => l.StartsWith("Tax income") && l.EndsWith("200,000"));
    }

    [Fact]
    public async Task PlanetSettingIsReadAndUpdated()
    {
        var alice = await LogIn("alice", "alpha", 1);
        var setting = (await alice.Server.GetMyPlanet("1.a")).UserSetting;

        setting.TaxRate = 0.4f;
        setting.ColonyName = "New Terra";
        Assert.Equal([UpdateUserSettingResult.Success], await alice.Server.UpdatePlanet(setting));
        setting.LaborAssignedAg = 0.6f;
        // Raising the agricultural share alone breaks the labor totals, so this update is refused.
        Assert.Equal([UpdateUserSettingResult.IncorrectTotalsLabor], await alice.Server.UpdatePlanet(setting));

        var planet = await alice.Server.GetMyPlanet("1.a");
        Assert.Equal((0.4f, "New Terra"), (planet.UserSetting.TaxRate, planet.UserSetting.ColonyName));
        // Employment follows the share stored before the refused update: 1,000,000 × 0.2 =
        // 200,000, compared to one decimal place.
        Assert.Equal(1_000_000 * 0.2, planet.Value.EmployedAg, 1);
        // Renaming a colony also pushes a fresh base list.
        await alice.WaitFor(nameof(IPriroLinClient.ReceiveBaseList), a => ((Collection<Base>)a[1])[0].ColonyName == "New Terra");
    }

    [Fact]
    public async Task LogOffLeavesTheServer()
    {
        var alice = await LogIn("alice", "alpha");
        var bob = await LogIn("bob", "bravo");

        await alice.Server.LocalDisconnect();

        Assert.False(alice.Server.Connected);
        Assert.Equal(ClientGeneralState.Disconnected, alice.ClientData.GeneralState);
        // Alice's session has left the server, so only Bob is listed.
        Assert.Equal("Players online (1): Bob", await bob.Server.GetGlobalOnlineUsers());
    }

    [Fact]
    public async Task AnswersFindTheirRequestsWhileSeveralAreInFlight()
    {
        var alice = await LogIn("alice", "alpha", 1);

        // The stand-in answers concurrently, so answers come back in no fixed order.
        var asked = Enumerable.Range(0, 20).Select(i => i % 2 == 0 ? 1001 : 4040).ToList();
        // Even requests ask for 1001 and odd ones for 4040. Each reply must reach the request that
        // asked for it.
        var answers = await Task.WhenAll(asked.Select(id => alice.Server.GetPlayerThreePartId(id)));

        // Answers keep request order: "Alice" for 1001 and null for 4040.
        Assert.Equal(asked.Select(id => id == 1001 ? "Alice" : null), answers.Select(a => a?.Handle));
    }

    [Fact]
    public async Task PingIsAnsweredWithItsChallenge()
    {
        var alice = await LogIn("alice", "alpha");

        // Reads under the same lock the server's Log handler writes under.
        bool Ponged() { lock (_serverLog) return _serverLog.Any(l => l.StartsWith("pong ")); }
        for (var deadline = DateTime.UtcNow.AddSeconds(5); !Ponged(); await Task.Delay(20))
        {
            Assert.True(DateTime.UtcNow < deadline, "no pong reached the server");
        }

        Assert.True(alice.Server.Connected);
    }
}

/// <summary>
/// Apart from the other tests, since it waits out the full request timeout.
/// </summary>
public class RequestTimeoutTests
{
    [Fact]
    public async Task RequestWithoutAnswerTimesOut()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using var server = new GameServer(Path.Combine(AppContext.BaseDirectory, "data.json"), TimeSpan.FromMinutes(5));
        server.Start(port);
        var client = new RecordingClient(new Uri($"ws://127.0.0.1:{port}/"));
        // The refused log-in leaves the connection open but not logged in.
        await Assert.ThrowsAsync<ConnectException>(() => client.Server.Connect("alice", "wrong", false));

        // Not logged in, the server asks for a log-in instead of answering.
        var started = DateTime.UtcNow;
        await Assert.ThrowsAsync<TimeoutException>(() => client.Server.ListGalaxies());

        // 100 ms of slack absorbs clock and timer granularity.
        Assert.True(DateTime.UtcNow - started >= TimeSpan.FromMilliseconds(NetworkSettings.SendReceiveTimeoutMilliseconds - 100));
        // The server's log-in prompt moves the client back to the log-in state.
        await client.WaitFor(nameof(IPriroLinClient.ChangeState), a => (ClientState)a[0] == ClientState.LogIn);
        await client.Server.LocalDisconnect();
    }
}

/// <summary>
/// The stand-in and the client both attach their handler right after building the proxy; a
/// packet already waiting on the socket must still reach it.
/// </summary>
public class WebSocketProxyStartTests
{
    [Fact]
    public async Task PacketWaitingBeforeTheHandlerIsAttachedIsHandled()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        using var socket = new ClientWebSocket();
        // ConnectAsync starts before the listener accepts, since the handshake needs both ends
        // running.
        var connecting = socket.ConnectAsync(new Uri($"ws://127.0.0.1:{port}/"), CancellationToken.None);
        var context = await listener.GetContextAsync();
        var accepted = await context.AcceptWebSocketAsync(null);
        await connecting;
        var generator = new FlightServiceClientPacketGenerator();
        // The client sends before the server proxy exists, so the packet waits unread on the
        // socket.
        await new WebSocketProxy<IFlightServiceClientPayload>(generator, socket, CancellationToken.None).SendPacket(new ListGalaxiesPacket(), 7);
        await Task.Delay(200);

        // A second pause separates building the proxy from attaching the handler.
        var server = new WebSocketProxy<IFlightServiceClientPayload>(generator, context, accepted, CancellationToken.None);
        await Task.Delay(200);
        var received = new TaskCompletionSource<ushort>();
        server.HandleIncomingPacket += (_, e) => received.TrySetResult(e.UniquePacketId);

        // 7 is the packet id sent above.
        Assert.Equal(7, await received.Task.WaitAsync(TimeSpan.FromSeconds(5)));
    }
}

/// <summary>
/// A send that fails, as when the peer drops mid-send, must not keep the sends queued behind it
/// waiting.
/// </summary>
public class WebSocketProxySendTests
{
    [Fact]
    public async Task SendQueuedBehindAFailedSendEnds()
    {
        var socket = new FailingSendSocket();
        var proxy = new WebSocketProxy<IFlightServiceClientPayload>(new FlightServiceClientPacketGenerator(), socket, CancellationToken.None);
        // The first send blocks on Fail, and the second is queued behind it.
        var first = proxy.SendPacket(new ListGalaxiesPacket(), 1);
        var second = proxy.SendPacket(new ListGalaxiesPacket(), 2);
        socket.Fail.SetResult();

        // Awaiting WhenAll rethrows a fault, so this passes only if both sends end without an
        // exception within five seconds.
        await Task.WhenAll(first, second).WaitAsync(TimeSpan.FromSeconds(5));
    }

    /// <summary>Open until closed; each send waits for Fail, then throws.</summary>
    private sealed class FailingSendSocket : WebSocket
    {
        /// <summary>
        /// The test completes this to make the pending send throw.
        /// </summary>
        public readonly TaskCompletionSource Fail = new();
        private WebSocketState _state = WebSocketState.Open;
        public override WebSocketCloseStatus? CloseStatus => null;
        public override string CloseStatusDescription => null;
        public override WebSocketState State => _state;
        public override string SubProtocol => null;
        public override void Abort() => _state = WebSocketState.Aborted;
        public override void Dispose() { }

        public override Task CloseAsync(WebSocketCloseStatus closeStatus, string statusDescription, CancellationToken cancellationToken)
        {
            _state = WebSocketState.Closed;
            return Task.CompletedTask;
        }

        public override Task CloseOutputAsync(WebSocketCloseStatus closeStatus, string statusDescription, CancellationToken cancellationToken) =>
            CloseAsync(closeStatus, statusDescription, cancellationToken);

        public override Task<WebSocketReceiveResult> ReceiveAsync(ArraySegment<byte> buffer, CancellationToken cancellationToken) =>
            throw new NotSupportedException();

        public override async Task SendAsync(ArraySegment<byte> buffer, WebSocketMessageType messageType, bool endOfMessage, CancellationToken cancellationToken)
        {
            await Fail.Task;
            throw new WebSocketException(WebSocketError.ConnectionClosedPrematurely);
        }
    }
}
