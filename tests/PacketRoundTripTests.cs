using System.Collections.ObjectModel;
using Newtonsoft.Json;
using PriroLin.Common;
using PriroLin.Common.FlightService;
using PriroLin.Common.FlightService.Packets;
using PriroLin.Common.FlightService.Packets.ServerToClient;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.MessageData;
using PriroLin.Common.Networking;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.StarData;
using Xunit;

namespace PriroLin.Tests;

/// <summary>
/// Each packet goes through FlightServiceClientPacketGenerator as the client and server send it:
/// header and payload bytes in MessagePack, then rebuilt from those bytes. "Equal" compares the
/// wire members (the DataMember set), written out as JSON.
/// </summary>
public class PacketRoundTripTests
{
    /// <summary>
    /// Sends a payload out and reads it back through one generator, the way both ends of the
    /// connection do.
    /// </summary>
    private static IFlightServiceClientPayload RoundTrip(IFlightServiceClientPayload payload,
        PacketSerializationType serialization)
    {
        var generator = new FlightServiceClientPacketGenerator();
        // 42 is an arbitrary packet id, and the rebuilt header must carry it unchanged.
        var header = generator.CreatePacketHeader(payload, 42);
        var sent = generator.CreatePacket(serialization, false, header, payload);
        // The receiving side gets header and payload as one buffer, so the two parts are joined
        // before being parsed.
        var bytes = sent.HeaderBytes.Concat(sent.PayloadBytes).ToArray();

        var received = generator.CreatePacket(serialization, bytes);

        Assert.Equal(42, received.Header.UniquePacketId);
        return received.Payload;
    }

    /// <summary>
    /// MessagePack is what the client negotiates; Json is the other serialization it can agree on.
    /// </summary>
    private static void AssertRoundTrip(IFlightServiceClientPayload payload)
    {
        // Every payload must survive both serializations, not only the one in use.
        foreach (var serialization in new[] { PacketSerializationType.MessagePack, PacketSerializationType.Json })
        {
            var back = RoundTrip(payload, serialization);

            // IsType demands the exact runtime type, so a payload rebuilt as a base or sibling
            // type fails.
            Assert.IsType(payload.GetType(), back);
            // Comparing the JSON text compares values member by member, without relying on Equals
            // of the payload types.
            Assert.Equal(JsonConvert.SerializeObject(payload), JsonConvert.SerializeObject(back));
        }
    }

    /// <summary>
    /// Members get distinct, non-default values, so one lost on the wire shows up as a changed
    /// value in the JSON.
    /// </summary>
    private static PlayerStatusSelf Self() => new()
    {
        UniqueId = "1-3", Id = 1, ShipConfigurationId = 3, X = 10.5f, Y = -2.25f, Direction = 100, Velocity = 7,
        InStar = 12, OnPlanet = 'B', Temperature = 300, FuelLevel = 0.5f, Radio = [1, 0, 5], HullDamage = 0.1f,
        MaxSafeWarp = 9, ShieldForeActive = 1, ShieldForeAvailable = 2, ShieldForeDesired = 3, ShieldAftActive = 4,
        ShieldAftAvailable = 5, ShieldAftDesired = 6, LaserFore = 7, LaserAft = 8, TorpedoBaysLoaded = [1, 1, 0],
        StockTorpedo = 9, StockMissile = 10, StockProbe = 11, StockTroops = 12, StockFighter = 13, StockGun = 14,
        AutoDump = 15, Handle = "Nova", Title = "Captain", TeamId = 4, TeamHandle = "RED",
        TeamControlLevel = TeamControlFlags.Leader, ScoopActive = true, ProbeRacksActive = true, RadioActive = true,
        AlternateCommunicationEmail = "nova@example.org", CommunicationPreferences = (CommunicationPreferences)3,
    };

    /// <summary>
    /// UniqueId is the id followed by "-2", so Other(7) gives "7-2".
    /// </summary>
    private static PlayerStatusOther Other(int id) => new()
    {
        UniqueId = $"{id}-2", Id = id, ShipConfigurationId = 2, X = 3, Y = 4, Direction = 50, Velocity = 1, InStar = 0,
        Handle = "Vega", TeamId = 2, TeamHandle = "BLU", TeamControlLevel = TeamControlFlags.SendInvites,
        ShieldForeActive = 0.5f, ShieldAftActive = 0.25f,
    };

    /// <summary>
    /// PlanetId is the star id followed by the letter, so Stat("A") gives "12A".
    /// </summary>
    private static PlanetStat Stat(string letter) => new()
    {
        PlanetId = $"12{letter}", StarId = 12, GalaxyId = 5, PlanetLetter = letter, Type = PlanetType.Jungle,
        Orbit = 1.5f, StartLocation = 120, HabitabilityRating = 0.7f, MetalRating = 0.2f, Mass = 1, Radius = 2,
        Gravity = 3, Pressure = 4, MinTemp = -40, MaxTemp = 45, DayLength = 26, Methane = 0.01f, Nitrogen = 0.7f,
        Oxygen = 0.2f, Helium = 0.09f,
    };

    private static Star Star12() => new() { Id = 12, X = 250, Y = 125.5f, Intensity = 0.8f };

    private static SystemLibrary Library() => new() { StarId = 12, Star = Star12(), Planets = [Stat("A"), Stat("B")] };

    private static Base MyBase() => new() { PlanetId = "12B", StarId = 12, ColonyName = "Haven", Population = 50000, Hab = 0.7f, Met = 0.2f };

    /// <summary>
    /// The first value of each case is only its display name in the test list.
    /// </summary>
    public static TheoryData<string, IFlightServiceClientPayload> PlayerPackets() => new()
    {
        { "self status", new SendGalaxySelfStatusToClientPacket(Self()) },
        {
            "players full", new SendPlayersStatusFullToClientPacket(Self(), [Other(7)],
                [new PlayerStatusOtherPartial { UniqueId = "8-2", Id = 8, X = 1, Y = 2, InStar = 12, OnPlanet = 'A' }],
                [new PlayerStatusOtherUnchanged { UniqueId = "9-2" }])
        },
        {
            "players short", new SendPlayersStatusShortToClientPacket(
                new PlayerStatusSelfPartial { UniqueId = "1-3", Id = 1, X = 5, Temperature = 280, FuelLevel = 0.75f },
                [Other(7)], [], [new PlayerStatusOtherUnchanged { UniqueId = "7-2" }])
        },
        { "global self", new SendGlobalSelfStatusToClientPacket(new GlobalSelf { Id = 1, GlobalHandle = "Nova", GlobalTitle = "Admiral", GlobalRadioChannels = [3, 4], AlternateCommunicationEmail = "n@example.org", CommunicationPreferences = (CommunicationPreferences)1 }) },
        { "who", new SendWhoToClientPacket(new PlayerWho { Id = 7, Handle = "Vega", Title = "Pilot", IsOnline = true, TeamId = 2, TeamName = "Blue", TeamHandle = "BLU", Wins = 3, Losses = 1, WinBoard = [1, 2], ShipConfigurationId = 2 }) },
        { "team list", new GetTeamManagementListResultPacket([new PlayerTeamInfo { Id = 7, Handle = "Vega", Flags = TeamControlFlags.KickPlayers | TeamControlFlags.SendInvites }]) },
        { "laser lock", new SendLaserLockStatusToClientPacket(true, new SelectedShip(Other(7), [new ShipConfiguration { Id = 2, Class = ShipBaselineClass.Ship, LongName = "Corvette" }])) },
        { "navigation target", new SendNavigationTargetToClientPacket(new NavigationTarget { NavType = NavType.Star, TargetId = 12, Velocity = 5 }) },
        { "probe", new SendProbeStatusToClientPacket(new Projectile { X = 1, Y = 2, Velocity = 3, Energy = 4, InStar = 12, Target = 14 }) },
        { "chat colour", new UpdateChatInfoPacket("hello", new SEColor(128, 1, 2, 3)) },
    };

    public static TheoryData<string, IFlightServiceClientPayload> GalaxyPackets() => new()
    {
        {
            "select galaxy", new SelectGalaxyResultPacket(new SelectGalaxyResultWrapper(SelectGalaxyResult.Success, [Star12()],
                [new ShipConfiguration { Id = 2, ShortName = "COR" }],
                [new MessageHeader { Id = 5, FromUserId = 7, FromName = "Vega", Timestamp = new DateTimeOffset(2024, 1, 2, 3, 4, 5, TimeSpan.Zero) }],
                Self(), [new ScoreLine { UserId = 7, Handle = "Vega" }], [Library()], [MyBase()]))
        },
        {
            "my planet", new GetMyPlanetResultPacket(new Planet { Id = "12B", StarId = 12, PlanetLetter = "B", OwnerUserId = 1, IsEstablished = true, Star = Star12(), Stat = Stat("B"), Value = new PlanetValue(), UserSetting = new PlanetUserSetting() })
        },
        { "inventory self", new SendInventorySelfToClientPacket(new InventorySelf { PlanetId = "12B", ColonyName = "Haven", Troops = 100, Torpedoes = 2, Missiles = 3, Probes = 4, Guns = 5, Fighters = 6, Ship1 = 1, Ship15 = 15 }) },
        { "inventory other", new SendInventoryOtherToClientPacket(new InventoryOther { PlanetId = "14A", ColonyName = "Far", Troops = 10, Torpedoes = 1, Missiles = 1, Probes = 1 }) },
        { "inventory imp", new SendInventoryImpToClientPacket(new InventoryImp { PlanetId = "1A", ColonyName = "Throne", Ship1 = 4, Ship15 = 2 }) },
        { "upgrade", new SendUpgradeInstructionsPacket(new VersionInfo(new Version(1, 2, 3, 4), "https://www.gameserver.example/download") { Message = "Please upgrade." }) },
    };

    [Theory]
    [MemberData(nameof(PlayerPackets))]
    [MemberData(nameof(GalaxyPackets))]
    public void PacketComesBackEqual(string name, IFlightServiceClientPayload payload)
    {
        _ = name; // names the case in the test list only
        AssertRoundTrip(payload);
    }

    /// <summary>
    /// Damage travels in both directions of a fight: the hits and their source must survive, not
    /// only the combat type.
    /// </summary>
    [Fact]
    public void DamagePacketsKeepHitsAndSource()
    {
        // The indexer initializer adds entries to the Damage dictionary the constructor made,
        // rather than assigning a new one.
        var given = new DamageGiven(CombatType.Laser, Other(7)) { Damage = { ["fore"] = 12, ["hull"] = 30 } };
        var taken = new DamageTaken(given, new PlayerWhoPartial { Id = 7, Handle = "Vega", Title = "Pilot", IsOnline = true });

        AssertRoundTrip(new SendDamageGivenToClientPacket(given));
        // The taken packet carries the given damage plus a full self status, so both parts must
        // survive.
        AssertRoundTrip(new SendDamageTakenToClientPacket(taken, Self()));
    }
}
