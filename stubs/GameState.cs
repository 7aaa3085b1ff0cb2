// Part of the stand-in for the game server (see Program.cs): what it knows, in memory, and the
// rules it answers by.

using System.Collections.ObjectModel;
using System.Text;
using System.Text.Json;
using PriroLin.Common.FlightService;
using PriroLin.Common.FlightService.Packets;
using PriroLin.Common.FlightService.Packets.ServerToClient;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.MessageData;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.StarData;

namespace PriroLin.StubServer;

/// <summary>
/// An account of the data file; the handle, title and email are where its global self starts.
/// </summary>
internal sealed record Account(int Id, string Username, string Password, string Handle, string Title, string Email);

/// <summary>
/// A planet of the data file. Owner 0 is the empire: those planets are start locations for anyone
/// when the galaxy's imperial list names them.
/// </summary>
internal sealed record PlanetSeed(string Id, int StarId, string Letter, int Owner, string ColonyName, double Population, float Hab, float Met);

internal sealed record GalaxySeed(GalaxyInfo Info, List<Star> Stars, List<ShipConfiguration> Ships, List<PlanetSeed> Planets, List<int> Invited);

internal sealed record DataFile(List<int> RadioChannels, List<Account> Accounts, List<GalaxySeed> Galaxies);

/// <summary>
/// One account's state in one galaxy; the account id is its ship number.
/// </summary>
internal sealed class Player
{
    public Account Account { get; init; }
    public GalaxySeed Galaxy { get; init; }
    public int Id => Account.Id;
    public string Handle { get; set; }
    public string Title { get; set; }
    public string Email { get; set; }
    public CommunicationPreferences Preferences { get; set; }
    public Collection<int> Radio { get; init; }
    public int TeamId { get; set; }
    public TeamControlFlags Flags { get; set; }
    public string StartLocation { get; set; }
    public int ShipId { get; set; }
    public bool InFlight { get; set; }
}

internal sealed class Team
{
    public int Id { get; init; }
    public int GalaxyId { get; init; }
    public string Handle { get; set; }
    public string Name { get; set; }
}

/// <summary>
/// Everything the stand-in knows, in memory: the data file plus what players changed since it
/// started. Not thread-safe; the server locks it around each request.
/// </summary>
internal sealed partial class GameState
{
    private const int MaxHandle = 16, MaxTitle = 32;
    private readonly DataFile _data;
    private readonly Dictionary<int, GlobalSelf> _globalSelves;
    private readonly List<Player> _players = [];
    private readonly List<Team> _teams = [];
    private readonly List<(int GalaxyId, Message Message)> _mail = [];
    private readonly Dictionary<string, PlanetUserSetting> _settings = [];
    private int _lastMessageId;

    public GameState(string dataFile)
    {
        _data = JsonSerializer.Deserialize<DataFile>(File.ReadAllText(dataFile), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
        _globalSelves = _data.Accounts.ToDictionary(a => a.Id, a => new GlobalSelf
        {
            Id = a.Id, GlobalHandle = a.Handle, GlobalTitle = a.Title, AlternateCommunicationEmail = a.Email,
            GlobalRadioChannels = [.. _data.RadioChannels]
        });
    }

    /// <summary>
    /// Pushes the last request caused, by account id and galaxy id; the server sends and clears
    /// them. A galaxy's push reaches the account's session in that galaxy, a global one (galaxy 0)
    /// every session of the account.
    /// </summary>
    public List<(int AccountId, int GalaxyId, IFlightServiceClientPayload Push)> Outbox { get; } = [];

    private void Push(Player to, IFlightServiceClientPayload push) => Outbox.Add((to.Id, to.Galaxy.Info.Id, push));

    private static DateTimeOffset Now => DateTimeOffset.UtcNow;

    public LogInResult LogIn(string username, string password, out Account account)
    {
        account = _data.Accounts.FirstOrDefault(a => a.Username.Equals(username?.Trim(), StringComparison.OrdinalIgnoreCase));
        if (string.IsNullOrWhiteSpace(username)) return LogInResult.UsernameRequired;
        if (string.IsNullOrEmpty(password)) return LogInResult.PasswordRequired;
        if (account is not null && account.Password == password) return LogInResult.Success;
        account = null;
        return LogInResult.InvalidUsernamePasswordCombination;
    }

    public GlobalSelf GlobalSelf(Account account) => _globalSelves[account.Id];

    public string Handle(Account account, Player player) => player?.Handle ?? GlobalSelf(account).GlobalHandle;

    public Collection<int> Radio(Account account, Player player) => player?.Radio ?? GlobalSelf(account).GlobalRadioChannels;

    public Player FindPlayer(int galaxyId, int id) => _players.FirstOrDefault(p => p.Galaxy.Info.Id == galaxyId && p.Id == id);

    private IEnumerable<Player> PlayersOf(GalaxySeed galaxy) => _players.Where(p => p.Galaxy == galaxy);

    private static bool Closed(Player me) => me.Galaxy.Info.FlightEnd < Now;

    public Collection<GalaxyInfo> ListGalaxies() => [.. _data.Galaxies.Where(g => g.Info.SoftEnd >= Now).Select(g => g.Info)];

    public Collection<ArchivedGalaxy> ArchivedGalaxies() => [.. _data.Galaxies.Where(g => g.Info.SoftEnd < Now).Select(g => new ArchivedGalaxy
    {
        Id = g.Info.Id, Name = g.Info.Name, NamedWarNumber = g.Info.NamedWarNumber, FlightStart = g.Info.FlightStart, FlightEnd = g.Info.FlightEnd
    })];

    public string ArchivedScoreboard(int galaxyId) =>
        _data.Galaxies.FirstOrDefault(g => g.Info.Id == galaxyId && g.Info.SoftEnd < Now) is { } g
            ? GenerateScoreboardText.GenerateLeaderboard(g.Info, ScoreLines(g)) : null;

    public SelectGalaxyResultWrapper SelectGalaxy(Account account, Player current, int galaxyId, bool needStars, out Player player)
    {
        player = null;
        var galaxy = _data.Galaxies.FirstOrDefault(g => g.Info.Id == galaxyId);
        if (galaxy is null || galaxy.Info.SoftStart > Now || galaxy.Info.SoftEnd < Now)
            return new SelectGalaxyResultWrapper(SelectGalaxyResult.NotYetOpen, galaxy is null ? "No such galaxy." : galaxy.Info.SoftStart.ToString("u"));
        if (current is not null && current.Galaxy != galaxy) return new SelectGalaxyResultWrapper(SelectGalaxyResult.MustLeaveCurrentGalaxyFirst);
        if (galaxy.Info.ByInviteOnly && !(galaxy.Invited ?? []).Contains(account.Id)) return new SelectGalaxyResultWrapper(SelectGalaxyResult.InviteOnly);

        player = FindPlayer(galaxyId, account.Id);
        if (player is null)
        {
            var self = GlobalSelf(account);
            player = new Player
            {
                Account = account, Galaxy = galaxy, Handle = self.GlobalHandle, Title = self.GlobalTitle, Email = self.AlternateCommunicationEmail,
                Preferences = self.CommunicationPreferences, Radio = [.. _data.RadioChannels]
            };
            _players.Add(player);
        }

        return new SelectGalaxyResultWrapper(SelectGalaxyResult.Success, needStars ? [.. galaxy.Stars ?? []] : [], [.. galaxy.Ships ?? []],
            Headers(player), Status(player), ScoreLines(galaxy), Libraries(player), Bases(player));
    }

    public bool Deselect(Player me)
    {
        if (me is null) return false;
        me.InFlight = false;
        return true;
    }

    public PlayerStatusSelf Status(Player me)
    {
        var team = TeamOf(me);
        return new PlayerStatusSelf
        {
            UniqueId = me.Id.ToString(), Id = me.Id, ShipConfigurationId = me.ShipId, Handle = me.Handle, Title = me.Title,
            TeamId = me.TeamId, TeamHandle = team?.Handle ?? string.Empty, TeamControlLevel = me.Flags, Radio = me.Radio,
            AlternateCommunicationEmail = me.Email, CommunicationPreferences = me.Preferences,
            InStar = me.InFlight ? Planets(me.Galaxy).First(p => p.Id == me.StartLocation).StarId : 0
        };
    }

    /// <summary>
    /// Flight needs a start location and a ship; until both are chosen the player is asked for
    /// them, start locations first.
    /// </summary>
    public TakeFlightResult TakeFlight(Player me)
    {
        if (me is null) return TakeFlightResult.GeneralFailure;
        if (me.Galaxy.Info.FlightStart > Now || Closed(me)) return TakeFlightResult.GalaxyNotOpenForFlight;
        if (me.InFlight)
        {
            Push(me, new EnterSpacePacket());
            return TakeFlightResult.Success;
        }

        Push(me, new SendStartingLocationsToClientPacket(StartLocations(me)));
        return TakeFlightResult.FurtherInformationNeeded;
    }

    private Dictionary<string, string> StartLocations(Player me) =>
        Planets(me.Galaxy).Where(p => p.Owner == me.Id || me.Galaxy.Info.ImpList.Contains(p.Id)).ToDictionary(p => p.Id, p => p.ColonyName);

    public SelectStartLocationResult SelectStartLocation(Player me, string planetId)
    {
        if (me is null || !Planets(me.Galaxy).Any(p => p.Id == planetId)) return SelectStartLocationResult.Failure;
        if (!StartLocations(me).ContainsKey(planetId)) return SelectStartLocationResult.LackOwnership;
        me.StartLocation = planetId;
        if (me.ShipId == 0)
        {
            Push(me, new SendStartingShipsToClientPacket(StartingShips(me)));
            return SelectStartLocationResult.SuccessNeedShip;
        }

        EnterSpace(me);
        return SelectStartLocationResult.Success;
    }

    private static Collection<ShipConfiguration> StartingShips(Player me) => [.. (me.Galaxy.Ships ?? []).Where(s => s.Active && s.IsFree)];

    public bool SelectStartingShip(Player me, int listId)
    {
        if (me?.StartLocation is null || StartingShips(me).All(s => s.Id != listId)) return false;
        me.ShipId = listId;
        EnterSpace(me);
        return true;
    }

    private void EnterSpace(Player me)
    {
        me.InFlight = true;
        Push(me, new SendGalaxySelfStatusToClientPacket(Status(me)));
        Push(me, new EnterSpacePacket());
    }

    private static HandleChangeResult CheckHandle(int myId, ThreePartId id, IEnumerable<string> otherHandles) =>
        id is null || id.Number != myId ? HandleChangeResult.GeneralFailure
        : id.Handle is null || id.Handle.Trim().Length is < 2 or > MaxHandle || (id.Name ?? string.Empty).Length > MaxTitle ? HandleChangeResult.IncorrectHandleLength
        : !(id.Handle + id.Name).All(c => char.IsLetterOrDigit(c) || " -_.'".Contains(c)) ? HandleChangeResult.InvalidCharacters
        : otherHandles.Any(h => h.Equals(id.Handle.Trim(), StringComparison.OrdinalIgnoreCase)) ? HandleChangeResult.HandleAlreadyInUse
        : HandleChangeResult.Success;

    public HandleChangeResult ChangeGlobalHandle(Account me, ThreePartId id)
    {
        var result = CheckHandle(me.Id, id, _globalSelves.Values.Where(s => s.Id != me.Id).Select(s => s.GlobalHandle));
        if (result != HandleChangeResult.Success) return result;
        var self = GlobalSelf(me);
        (self.GlobalHandle, self.GlobalTitle) = (id.Handle.Trim(), id.Name ?? string.Empty);
        Outbox.Add((me.Id, 0, new SendGlobalSelfStatusToClientPacket(self)));
        return result;
    }

    public HandleChangeResult ChangeGalaxyHandle(Player me, ThreePartId id)
    {
        if (me is null) return HandleChangeResult.GeneralFailure;
        var result = CheckHandle(me.Id, id, PlayersOf(me.Galaxy).Where(p => p != me).Select(p => p.Handle));
        if (result == HandleChangeResult.Success && me.InFlight) result = HandleChangeResult.PlayerCurrentlyActive;
        if (result != HandleChangeResult.Success) return result;
        (me.Handle, me.Title) = (id.Handle.Trim(), id.Name ?? string.Empty);
        Push(me, new SendGalaxySelfStatusToClientPacket(Status(me)));
        return result;
    }

    /// <summary>
    /// Each kind of message has one bit for the account email and one for the alternate email;
    /// an alternate bit needs an alternate email that looks like one.
    /// </summary>
    private static bool ValidPreferences(string email, CommunicationPreferences preferences)
    {
        const CommunicationPreferences alternateBits = CommunicationPreferences.PersonalMessagesAlternateEmail
            | CommunicationPreferences.PlanetaryAttacksAlternateEmail | CommunicationPreferences.RiotMessagesAlternateEmail
            | CommunicationPreferences.TeamMessagesAlternateEmail | CommunicationPreferences.TeamDispatchMessagesAlternateEmail;
        return string.IsNullOrWhiteSpace(email)
            ? (preferences & alternateBits) == 0
            : email.IndexOf('@') is > 0 and var at && email.IndexOf('.', at) > at + 1 && !email.Contains(' ');
    }

    public bool ChangeGlobalPreferences(Account me, string email, CommunicationPreferences preferences)
    {
        if (!ValidPreferences(email, preferences)) return false;
        var self = GlobalSelf(me);
        (self.AlternateCommunicationEmail, self.CommunicationPreferences) = (email?.Trim() ?? string.Empty, preferences);
        Outbox.Add((me.Id, 0, new SendGlobalSelfStatusToClientPacket(self)));
        return true;
    }

    public bool ChangeGalaxyPreferences(Player me, string email, CommunicationPreferences preferences)
    {
        if (me is null || !ValidPreferences(email, preferences)) return false;
        (me.Email, me.Preferences) = (email?.Trim() ?? string.Empty, preferences);
        Push(me, new SendGalaxySelfStatusToClientPacket(Status(me)));
        return true;
    }

    public Collection<ThreePartId> PlayersList(Player me) => me is null ? null : [.. PlayersOf(me.Galaxy).Select(PlayerId)];

    private static ThreePartId PlayerId(Player p) => new(p.Id, p.Handle, p.Title);

    public ThreePartId PlayerThreePartId(Player me, int id) => me is null || FindPlayer(me.Galaxy.Info.Id, id) is not { } p ? null : PlayerId(p);

    // ----- messages -----

    public Collection<MessageHeader> Headers(Player me) => [.. Mailbox(me).Select(m => new MessageHeader
    {
        Id = m.Id, Subject = m.Subject, FromUserId = m.FromUserId, FromName = m.FromName, Type = m.Type, MarkedAsRead = m.MarkedAsRead, Timestamp = m.Timestamp
    })];

    private IEnumerable<Message> Mailbox(Player me) =>
        me is null ? [] : _mail.Where(m => m.GalaxyId == me.Galaxy.Info.Id && m.Message.UserId == me.Id).Select(m => m.Message);

    /// <summary>
    /// A team message goes to every member of the team named by the recipient id except the
    /// sender; any other type goes to the player with that ship number.
    /// </summary>
    public bool SendMessage(Player me, int recipientId, MessageType type, string subject, string text)
    {
        if (me is null) return false;
        var recipients = type == MessageType.Team
            ? PlayersOf(me.Galaxy).Where(p => p.TeamId == recipientId && p != me && _teams.Any(t => t.Id == recipientId)).ToList()
            : PlayersOf(me.Galaxy).Where(p => p.Id == recipientId).ToList();
        foreach (var recipient in recipients)
        {
            Deliver(me, recipient, type, subject, text, type == MessageType.Team ? recipientId : me.TeamId);
        }

        return recipients.Count > 0;
    }

    private Message Deliver(Player from, Player to, MessageType type, string subject, string text, int teamId)
    {
        var message = new Message
        {
            Id = ++_lastMessageId, UserId = to.Id, Type = type, Subject = subject, MessageText = text, FromUserId = from?.Id,
            FromName = from?.Handle ?? to.Galaxy.Info.Name, TeamId = teamId, Timestamp = Now, ActionResult = MessageActionResult.Unprocessed
        };
        _mail.Add((to.Galaxy.Info.Id, message));
        Push(to, new SendMessageHeadersToClientPacket(Headers(to)));
        return message;
    }

    /// <summary>
    /// Reading a message marks it read.
    /// </summary>
    public Collection<Message> Read(Player me, IEnumerable<int> ids)
    {
        var messages = Mailbox(me).Where(m => ids.Contains(m.Id)).ToList();
        messages.ForEach(m => m.MarkedAsRead = true);
        return [.. messages];
    }

    /// <summary>
    /// Deletes only when every id is one of the player's own messages.
    /// </summary>
    public bool Delete(Player me, ICollection<int> ids)
    {
        var mine = Mailbox(me).Where(m => ids.Contains(m.Id)).ToList();
        if (mine.Count == 0 || mine.Count != ids.Distinct().Count()) return false;
        _mail.RemoveAll(m => mine.Contains(m.Message));
        return true;
    }

    // ----- planets, reports, scores -----

    private static IEnumerable<PlanetSeed> Planets(GalaxySeed galaxy) => galaxy.Planets ?? [];

    private IEnumerable<PlanetSeed> MyPlanets(Player me) => me is null ? [] : Planets(me.Galaxy).Where(p => p.Owner == me.Id);

    private Collection<Base> Bases(Player me) => [.. MyPlanets(me).Select(p => new Base
    {
        PlanetId = p.Id, StarId = p.StarId, ColonyName = Setting(me.Galaxy, p).ColonyName, Population = (long)p.Population, Hab = p.Hab, Met = p.Met
    })];

    private Collection<SystemLibrary> Libraries(Player me) => [.. MyPlanets(me).Select(p => p.StarId).Distinct()
        .Select(id => new SystemLibrary { StarId = id, Star = me.Galaxy.Stars?.FirstOrDefault(s => s.Id == id) })];

    /// <summary>
    /// A colony starts with a fifth in taxes, engineering on engines and the shipyard on guns.
    /// </summary>
    private PlanetUserSetting Setting(GalaxySeed galaxy, PlanetSeed p)
    {
        var key = $"{galaxy.Info.Id}:{p.Id}";
        if (!_settings.TryGetValue(key, out var setting))
        {
            _settings[key] = setting = new PlanetUserSetting
            {
                PlanetId = p.Id, StarId = p.StarId, PlanetLetter = p.Letter, ColonyName = p.ColonyName, LastUpdate = Now, TaxRate = 0.2f,
                LaborAssignedAg = 0.2f, LaborAssignedSv = 0.1f, LaborAssignedMi = 0.1f, LaborAssignedEng = 0.1f, LaborAssignedAr = 0.1f,
                LaborAssignedSy = 0.1f, EngAssignedEng = 1f, SyAssignedGun = 1f
            };
        }

        return setting;
    }

    /// <summary>
    /// The workforce of each sector is the population times the labour share the owner set.
    /// </summary>
    private PlanetValue Value(GalaxySeed galaxy, PlanetSeed p)
    {
        var s = Setting(galaxy, p);
        _ = s.LaborTotals; // brings the housing and bureaucrat shares up to date
        var pop = p.Population;
        return new PlanetValue
        {
            StarId = p.StarId, PlanetId = p.Id, PlanetLetter = p.Letter, LastUpdate = s.LastUpdate, Population = pop,
            EmployedAg = pop * s.LaborAssignedAg, EmployedSv = pop * s.LaborAssignedSv, EmployedMi = pop * s.LaborAssignedMi,
            EmployedEng = pop * s.LaborAssignedEng, EmployedRd = pop * s.LaborAssignedRd, EmployedAr = pop * s.LaborAssignedAr,
            EmployedSy = pop * s.LaborAssignedSy, EmployedHo = pop * s.LaborAssignedHo, EmployedBu = pop * s.LaborAssignedBu,
            StockTax = pop * s.TaxRate
        };
    }

    public Planet MyPlanet(Player me, string planetId) => MyPlanets(me).FirstOrDefault(p => p.Id == planetId) is not { } p ? null : new Planet
    {
        Id = p.Id, StarId = p.StarId, PlanetLetter = p.Letter, OwnerUserId = p.Owner, IsEstablished = true,
        Star = me.Galaxy.Stars?.FirstOrDefault(s => s.Id == p.StarId), Value = Value(me.Galaxy, p), UserSetting = Setting(me.Galaxy, p)
    };

    /// <summary>
    /// One result per failing part of the settings; a single Success when they were stored.
    /// </summary>
    public Collection<UpdateUserSettingResult> UpdatePlanet(Player me, PlanetUserSetting setting)
    {
        if (me is null) return [UpdateUserSettingResult.GalaxyDoesntExist];
        if (Closed(me)) return [UpdateUserSettingResult.GalaxyClosed];
        var planet = Planets(me.Galaxy).FirstOrDefault(p => p.Id == setting?.PlanetId);
        if (planet is null || planet.StarId != setting.StarId || planet.Letter != setting.PlanetLetter) return [UpdateUserSettingResult.PlanetaryIdMismatch];
        if (planet.Owner != me.Id) return [UpdateUserSettingResult.OwnerDoesNotMatch];

        Collection<UpdateUserSettingResult> failures = [];
        if (!setting.ValidateLaborTotals) failures.Add(UpdateUserSettingResult.IncorrectTotalsLabor);
        if (!setting.ValidateEngTotals) failures.Add(UpdateUserSettingResult.IncorrectTotalsEng);
        if (!setting.ValidateSyTotals) failures.Add(UpdateUserSettingResult.IncorrectTotalsSy);
        if (failures.Count > 0) return failures;

        setting.LastUpdate = Now;
        _settings[$"{me.Galaxy.Info.Id}:{planet.Id}"] = setting;
        Push(me, new SendBaseListToClientPacket(Libraries(me), Bases(me), false));
        return [UpdateUserSettingResult.Success];
    }

    public string EconomicReport(Player me, string planetId) =>
        MyPlanets(me).FirstOrDefault(p => p.Id == planetId) is { } p ? Report(me.Galaxy, p) : null;

    public string AllEconomicReports(Player me) => me is null ? null : string.Join(Environment.NewLine, MyPlanets(me).Select(p => Report(me.Galaxy, p)));

    private string Report(GalaxySeed galaxy, PlanetSeed p)
    {
        var v = Value(galaxy, p);
        var s = Setting(galaxy, p);
        var b = new StringBuilder().AppendLine($"Economic report for {p.Id} ({s.ColonyName})")
            .AppendLine($"{"Population",-16}{v.Population,14:#,##0}")
            .AppendLine($"{"Tax rate",-16}{s.TaxRate,14:0.0%}")
            .AppendLine($"{"Tax income",-16}{v.StockTax,14:#,##0}");
        foreach (var (sector, employed) in new[] { ("Agriculture", v.EmployedAg), ("Services", v.EmployedSv), ("Mining", v.EmployedMi),
            ("Engineering", v.EmployedEng), ("Research", v.EmployedRd), ("Armaments", v.EmployedAr), ("Shipyards", v.EmployedSy),
            ("Housing", v.EmployedHo), ("Bureaucrats", v.EmployedBu) })
        {
            b.AppendLine($"{sector,-16}{employed,14:#,##0}");
        }

        return b.ToString();
    }

    /// <summary>
    /// One line per player who entered the galaxy, best full score first; the planetary score is
    /// the population the player holds.
    /// </summary>
    private Collection<ScoreLine> ScoreLines(GalaxySeed galaxy) => [.. PlayersOf(galaxy).Select(p => new ScoreLine
    {
        GalaxyId = galaxy.Info.Id, UserId = p.Id, Handle = p.Handle, Title = p.Title, TeamId = p.TeamId, TeamHandle = TeamOf(p)?.Handle ?? string.Empty,
        TeamName = TeamOf(p)?.Name ?? string.Empty, TeamControlLevel = p.Flags, PlanetaryScore = MyPlanets(p).Sum(x => x.Population)
    }).OrderByDescending(l => l.GetFullScore)];

    public Collection<ScoreLine> Scoreboard(Player me) => me is null ? null : ScoreLines(me.Galaxy);

    /// <summary>
    /// The lines of one team, or of every player on a team when the team id is 0.
    /// </summary>
    public Collection<ScoreLine> TeamScoreboard(Player me, int teamId) =>
        me is null ? null : [.. ScoreLines(me.Galaxy).Where(l => l.TeamId > 0 && (teamId == 0 || l.TeamId == teamId))];

    public ScoreLine PlayerScore(Player me, int id) => me is null ? null : ScoreLines(me.Galaxy).FirstOrDefault(l => l.UserId == id);

    /// <summary>
    /// The final scoreboard exists once flight has ended.
    /// </summary>
    public Collection<ScoreLine> FinalScoreboard(Player me) => me is null ? null : Closed(me) ? ScoreLines(me.Galaxy) : [];
}
