/*
 * Builds the initial local database layout for LocalDataContext by creating the main schema, six
 * tables and two indexes when Up runs. ColorItem, GalaxyInfo and SurveyLibrary stand alone with
 * autoincrement integer keys, while Star, SystemLibrary and PlanetStat form a chain linked by
 * foreign keys. Tables are created in dependency order: Star before SystemLibrary, and
 * SystemLibrary before PlanetStat, because each foreign key must name a table that already exists.
 * The indexes come last, once their tables are in place.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace PriroLin.Common.Migrations
{
    [DbContext(typeof(LocalDataContext))]
    [Migration("20190513142827_InitialMigration")]
    public partial class InitialMigration : Migration
    {
        /// <summary>
        /// Runs when the migration is applied. Every operation is queued on migrationBuilder in the
        /// order written, so moving a CreateTable call could place a foreign key ahead of the table
        /// it names.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every table and index below is placed in the schema named main, so this name must
            // match the schema argument of each later call.
            migrationBuilder.EnsureSchema(
                name: "main");

            // ColorItem stores one colour as separate Red, Green and Blue bytes, each limited to 0
            // to 255, plus a Type byte. ColorItemObjectId and ColorItemObjectId2 are plain
            // required integers with no foreign key, so the database does not check that they
            // point at any row.
            migrationBuilder.CreateTable(
                name: "ColorItem",
                schema: "main",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ColorItemObjectId = table.Column<int>(nullable: false),
                    ColorItemObjectId2 = table.Column<int>(nullable: false),
                    Type = table.Column<byte>(nullable: false),
                    Red = table.Column<byte>(nullable: false),
                    Green = table.Column<byte>(nullable: false),
                    Blue = table.Column<byte>(nullable: false)
                },
                constraints: table =>
                {
                    // The key Id carries the Sqlite:Autoincrement annotation, so the database
                    // assigns it and rows need not supply it.
                    table.PrimaryKey("PK_ColorItem", x => x.Id);
                });

            // Every non-string column here is declared not null, so each row needs values for all
            // the timestamps and flags, including SoftEnd, even while the galaxy is still running.
            // Only Name, Description, GreetingMessage and ImpListString may be null.
            migrationBuilder.CreateTable(
                name: "GalaxyInfo",
                schema: "main",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    NamedWarNumber = table.Column<int>(nullable: false),
                    Name = table.Column<string>(nullable: true),
                    Description = table.Column<string>(nullable: true),
                    GreetingMessage = table.Column<string>(nullable: true),
                    SoftStart = table.Column<DateTimeOffset>(nullable: false),
                    FlightStart = table.Column<DateTimeOffset>(nullable: false),
                    FlightEnd = table.Column<DateTimeOffset>(nullable: false),
                    SoftEnd = table.Column<DateTimeOffset>(nullable: false),
                    ByInviteOnly = table.Column<bool>(nullable: false),
                    ManagedTeams = table.Column<bool>(nullable: false),
                    IsTrainingGalaxy = table.Column<bool>(nullable: false),
                    ImpListString = table.Column<string>(nullable: true),
                    NumberOfStars = table.Column<int>(nullable: false),
                    MaxPlanetsPerSystem = table.Column<int>(nullable: false),
                    GalaxyWidthHeight = table.Column<int>(nullable: false),
                    ProvinceBase = table.Column<int>(nullable: false),
                    WormholePairs = table.Column<int>(nullable: false),
                    MaxTeamSize = table.Column<int>(nullable: false),
                    MaxPlanetsPerPlayer = table.Column<int>(nullable: false),
                    PlanetsToScore = table.Column<int>(nullable: false),
                    MaxTraShipsForFactor = table.Column<int>(nullable: false),
                    MaxTraEffectiveFactor = table.Column<float>(nullable: false),
                    NumberOfRadioChannels = table.Column<int>(nullable: false),
                    MaxRadioChannelNumber = table.Column<int>(nullable: false),
                    AllowPlanetAttacks = table.Column<bool>(nullable: false),
                    AllowCombat = table.Column<bool>(nullable: false),
                    AllowImpAttacks = table.Column<bool>(nullable: false),
                    AllowImpCombat = table.Column<bool>(nullable: false),
                    AllowImpBases = table.Column<bool>(nullable: false),
                    AllowTeamCombat = table.Column<bool>(nullable: false),
                    AllowTeamCombatScoring = table.Column<bool>(nullable: false),
                    AllowTeamBaseAttacks = table.Column<bool>(nullable: false),
                    AllowFreeResources = table.Column<bool>(nullable: false),
                    AllowTradeTroops = table.Column<bool>(nullable: false),
                    AllowAllianceDrops = table.Column<bool>(nullable: false),
                    AllPlanetsGrow = table.Column<bool>(nullable: false),
                    TroopsPerFighterATT = table.Column<int>(nullable: false),
                    TroopsPerFighterOCC = table.Column<int>(nullable: false),
                    TroopsPerGun = table.Column<int>(nullable: false),
                    GunsKilledPerFighter = table.Column<float>(nullable: false),
                    GunToFighterRatioForReturns = table.Column<float>(nullable: false),
                    TroopStrafeDefaultReturn = table.Column<float>(nullable: false),
                    TroopStrafeMaxTraReturnChange = table.Column<float>(nullable: false),
                    TroopStrafeTroopsKilledPerFighter = table.Column<float>(nullable: false),
                    TroopStrafeRandomness = table.Column<float>(nullable: false),
                    ScoringGunKill = table.Column<float>(nullable: false),
                    ScoringTroopAttackKill = table.Column<float>(nullable: false),
                    ScoringTroopOccupyKill = table.Column<float>(nullable: false),
                    RatioMultiplier = table.Column<float>(nullable: false),
                    FlightUpdateRate = table.Column<float>(nullable: false),
                    CommandProcessRate = table.Column<float>(nullable: false),
                    LaserFalloffDistance = table.Column<float>(nullable: false),
                    TorpedoFalloffDistance = table.Column<float>(nullable: false),
                    LaserRechargeTime = table.Column<float>(nullable: false),
                    DrydockRepairTime = table.Column<float>(nullable: false),
                    CombatTimer = table.Column<int>(nullable: false),
                    PlanetaryAttackTime = table.Column<float>(nullable: false),
                    PlanetaryOccupyTime = table.Column<float>(nullable: false),
                    StarEntranceDistance = table.Column<float>(nullable: false),
                    StarExitUnsafeDistance = table.Column<float>(nullable: false),
                    StarExitSafeDistance = table.Column<float>(nullable: false),
                    StarspaceCenter = table.Column<float>(nullable: false),
                    StarspaceSlingDistance = table.Column<float>(nullable: false),
                    HoUsedPerCivilian = table.Column<float>(nullable: false),
                    HoUsedPerTroop = table.Column<float>(nullable: false),
                    SOLTroopToCivilianRate = table.Column<float>(nullable: false),
                    SOLFactorHy = table.Column<float>(nullable: false),
                    SOLFactorAg = table.Column<float>(nullable: false),
                    SOLFactorSv = table.Column<float>(nullable: false),
                    SOLFactorMi = table.Column<float>(nullable: false),
                    SOLFactorEng = table.Column<float>(nullable: false),
                    SOLFactorRd = table.Column<float>(nullable: false),
                    SOLFactorAr = table.Column<float>(nullable: false),
                    SOLFactorSy = table.Column<float>(nullable: false),
                    SOLFactorHo = table.Column<float>(nullable: false),
                    SOLFactorBu = table.Column<float>(nullable: false),
                    SOLFactorUe = table.Column<float>(nullable: false),
                    AllowMultipleAccounts = table.Column<bool>(nullable: false),
                    MaxTotalAccounts = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    // Id is the only key and constraint on GalaxyInfo, so the table may hold any
                    // number of rows, and nothing here ties a row to NamedWarNumber or to
                    // PlanetStat.GalaxyId.
                    table.PrimaryKey("PK_GalaxyInfo", x => x.Id);
                });

            // Star holds a position X, Y and an Intensity for each star.
            migrationBuilder.CreateTable(
                name: "Star",
                schema: "main",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    X = table.Column<float>(nullable: false),
                    Y = table.Column<float>(nullable: false),
                    Intensity = table.Column<float>(nullable: false)
                },
                constraints: table =>
                {
                    // Unlike the other integer keys in this migration, Star.Id has no
                    // autoincrement annotation; its values are what SystemLibrary.StarId must
                    // match.
                    table.PrimaryKey("PK_Star", x => x.Id);
                });

            // SurveyLibrary keeps per-planet records of an owner, a population stored as a 64-bit
            // long, and a LastUpdate timestamp.
            migrationBuilder.CreateTable(
                name: "SurveyLibrary",
                schema: "main",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    PlanetId = table.Column<string>(maxLength: 16, nullable: false),
                    OwnerId = table.Column<int>(nullable: false),
                    Population = table.Column<long>(nullable: false),
                    LastUpdate = table.Column<DateTimeOffset>(nullable: false)
                },
                constraints: table =>
                {
                    // The key is the autoincrement Id rather than PlanetId, so the same planet may
                    // appear in many rows; PlanetId has the same 16-character limit as
                    // PlanetStat.PlanetId but no foreign key to it.
                    table.PrimaryKey("PK_SurveyLibrary", x => x.Id);
                });

            // SystemLibrary has a single column, StarId, which serves as both its key and its link
            // to Star.
            migrationBuilder.CreateTable(
                name: "SystemLibrary",
                schema: "main",
                columns: table => new
                {
                    StarId = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    // Using StarId as the primary key allows at most one SystemLibrary row per
                    // star: star 7 can have one row with StarId 7, and a second insert with StarId
                    // 7 fails.
                    table.PrimaryKey("PK_SystemLibrary", x => x.StarId);
                    // Each StarId must already exist in Star.Id. Cascade means deleting a star
                    // also deletes its SystemLibrary row, which in turn cascades to that system's
                    // PlanetStat rows through the foreign key below.
                    table.ForeignKey(
                        name: "FK_SystemLibrary_Star_StarId",
                        column: x => x.StarId,
                        principalSchema: "main",
                        principalTable: "Star",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // PlanetStat holds the physical description of each planet: orbit, ratings, mass,
            // temperature range and atmosphere values, all required. PlanetLetter is limited to
            // one character and PlanetId to 16. GalaxyId is a plain required integer with no
            // foreign key.
            migrationBuilder.CreateTable(
                name: "PlanetStat",
                schema: "main",
                columns: table => new
                {
                    PlanetId = table.Column<string>(maxLength: 16, nullable: false),
                    StarId = table.Column<int>(nullable: false),
                    GalaxyId = table.Column<int>(nullable: false),
                    PlanetLetter = table.Column<string>(maxLength: 1, nullable: false),
                    Orbit = table.Column<float>(nullable: false),
                    StartLocation = table.Column<float>(nullable: false),
                    HabitabilityRating = table.Column<float>(nullable: false),
                    MetalRating = table.Column<float>(nullable: false),
                    Type = table.Column<byte>(nullable: false),
                    Mass = table.Column<float>(nullable: false),
                    Radius = table.Column<float>(nullable: false),
                    Gravity = table.Column<float>(nullable: false),
                    Pressure = table.Column<float>(nullable: false),
                    MinTemp = table.Column<float>(nullable: false),
                    MaxTemp = table.Column<float>(nullable: false),
                    DayLength = table.Column<float>(nullable: false),
                    Methane = table.Column<float>(nullable: false),
                    CarbonDioxide = table.Column<float>(nullable: false),
                    Nitrogen = table.Column<float>(nullable: false),
                    Hydrogen = table.Column<float>(nullable: false),
                    Oxygen = table.Column<float>(nullable: false),
                    Chlorine = table.Column<float>(nullable: false),
                    Ammonia = table.Column<float>(nullable: false),
                    SulfuricAcid = table.Column<float>(nullable: false),
                    NobleGases = table.Column<float>(nullable: false),
                    Helium = table.Column<float>(nullable: false)
                },
                constraints: table =>
                {
                    // The string PlanetId is the key, so each planet id appears once and, having
                    // no autoincrement, must be given with each inserted row.
                    table.PrimaryKey("PK_PlanetStat", x => x.PlanetId);
                    // The foreign key points at SystemLibrary.StarId, not at Star.Id, so a planet
                    // can be stored only after its star has a SystemLibrary row, and removing that
                    // row removes the planet rows with it.
                    table.ForeignKey(
                        name: "FK_PlanetStat_SystemLibrary_StarId",
                        column: x => x.StarId,
                        principalSchema: "main",
                        principalTable: "SystemLibrary",
                        principalColumn: "StarId",
                        onDelete: ReferentialAction.Cascade);
                });

            // Indexing StarId speeds finding all planets of one system and the lookup made when a
            // SystemLibrary row is deleted and its planets cascade. Without unique set, the index
            // is non-unique, as many planets share one star.
            migrationBuilder.CreateIndex(
                name: "IX_PlanetStat_StarId",
                schema: "main",
                table: "PlanetStat",
                column: "StarId");

            // A non-unique index on PlanetId supports looking up the survey rows of one planet,
            // since several rows may share the same PlanetId.
            migrationBuilder.CreateIndex(
                name: "IX_SurveyLibrary_PlanetId",
                schema: "main",
                table: "SurveyLibrary",
                column: "PlanetId");
        }
    }
}
