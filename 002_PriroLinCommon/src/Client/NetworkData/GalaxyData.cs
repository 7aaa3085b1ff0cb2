using System.Collections.Immutable;
using System.Collections.ObjectModel;
using PriroLin.Common.Client.NetworkData;
using PriroLin.Common.FlightService;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.MessageData;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.StarData;

// In PriroLin.Common.Client rather than NetworkData: there the name GalaxyData is found before the
// namespace PriroLin.Common.GalaxyData, both in ClientData and in the client's screens.
namespace PriroLin.Common.Client;

/// <summary>
/// Everything the client holds for the galaxy it plays in, from the select-galaxy result, the local
/// galaxy database and the galaxy pushes of the server. It lives from loading the galaxy until
/// DisposeData.
/// </summary>
public class GalaxyData
{
    private readonly FlightServiceClient _flightServiceClient;

    public GalaxyData(FlightServiceClient flightServiceClient, GalaxyInfo selectedGalaxy, StarList galaxyStars,
        string galaxyDatabasePath, SelectGalaxyResultWrapper selectGalaxyResult)
    {
        _flightServiceClient = flightServiceClient;
        SelectedGalaxy = selectedGalaxy;
        GalaxyStars = galaxyStars;
        PlayerStatusSelf = selectGalaxyResult.PlayerStatusSelf;
        GalaxyShips = selectGalaxyResult.GalaxyShipConfigurations;
        Messages = [.. selectGalaxyResult.MessageHeaders];
        MyBases = [.. selectGalaxyResult.MyBases];
        ScoreLinesCache = selectGalaxyResult.Scores.ToDictionary(scoreLine => scoreLine.UserId);
        ColorsList = new ColorItemList(galaxyDatabasePath);
        SurveyLibraryList = new SurveyLibraryList(galaxyDatabasePath);
        SystemLibraryList = new SystemLibraryList(galaxyDatabasePath);

        // Loaded before the constructor returns, like the colour and survey lists; run on the
        // thread pool so that waiting here cannot block the load's own continuations.
        Task.Run(SystemLibraryList.LoadAllSystemLibraries).GetAwaiter().GetResult();

        // From here on the galaxy pushes of the server update this instance.
        _flightServiceClient.GalaxyData = this;
    }

    public GalaxyInfo SelectedGalaxy { get; set; }

    public StarList GalaxyStars { get; }

    public SystemLibraryList SystemLibraryList { get; }

    public SurveyLibraryList SurveyLibraryList { get; }

    public ColorItemList ColorsList { get; }

    public Collection<ShipConfiguration> GalaxyShips { get; set; }

    /// <summary>
    /// Scoreboard lines by user id.
    /// </summary>
    public Dictionary<int, ScoreLine> ScoreLinesCache { get; set; }

    public ImmutableList<MessageHeader> Messages { get; set; }

    public ImmutableList<Base> MyBases { get; set; }

    public PlayerStatusSelf PlayerStatusSelf { get; set; }

    /// <summary>
    /// The other players' statuses by their UniqueId.
    /// </summary>
    public Dictionary<string, PlayerStatusOther> PlayerStatusOthers { get; } = [];

    /// <summary>
    /// The configuration of the ship the player flies; null while the player has no ship.
    /// </summary>
    public ShipConfiguration CurrentShip =>
        PlayerStatusSelf is { ShipConfigurationId: > 0 }
            ? GalaxyShips.FirstOrDefault(ship => ship.Id == PlayerStatusSelf.ShipConfigurationId)
            : null;

    public SystemLibrary CurrentStar { get; set; }

    public BasicOwnerInfo CurrentPlanetOwnerType { get; set; } = BasicOwnerInfo.Unknown;

    public NavigationTarget NavigationTarget { get; set; }

    public Projectile Probe { get; set; }

    public SelectedItem SelectedItem { get; set; } = SelectedItem.None;

    public SelectedShip SelectedShip { get; set; }

    public SelectedShip LockedShip { get; set; }

    public string PendingLock { get; set; } = string.Empty;

    public DateTimeOffset PendingLockTimeout { get; set; }

    public bool AttackLeader { get; set; }

    public int SelectedStar { get; set; }

    public PlanetStat SelectedPlanet { get; set; }

    public Base SelectedPlanetaryManagementBase { get; set; }

    public Planet SelectedPlanetaryManagementPlanet { get; set; }

    public int LastStarNumber { get; set; }

    public int LastPlanetLetter { get; set; }

    /// <summary>
    /// The span the flight view shows, which its zoom halves or doubles (80 to 640 light-years in
    /// hyperspace, 10 to 320 AU in starspace). Both start inside those limits, as a zero span
    /// gives the view an infinite scale.
    /// </summary>
    public double ViewSizeHyperspace { get; set; } = 80;

    public double ViewSizeStarspace { get; set; } = 80;

    public double CenterOffsetX { get; set; }

    public double CenterOffsetY { get; set; }

    public IClientGalaxyUserInterface UI { get; set; }

    /// <summary>
    /// Closes the galaxy's windows and stops the server's galaxy pushes from reaching this instance.
    /// </summary>
    public void DisposeData()
    {
        if (_flightServiceClient.GalaxyData == this)
        {
            _flightServiceClient.GalaxyData = null;
        }

        UI?.Dispose();
        UI = null;
    }
}
