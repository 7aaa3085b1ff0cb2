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
        /// Up only creates objects. Running it against a file that already has these tables fails
        /// on the first CreateTable, which is why the migrations history has to match the file.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // "main" is SQLite's name for the primary database file, so every table below lands in
            // the same file that the context opens.
            migrationBuilder.EnsureSchema(
                name: "main");

            // With the Sqlite:Autoincrement annotation the column becomes INTEGER PRIMARY KEY
            // AUTOINCREMENT, so ids of deleted colour rows are never handed out again.
            migrationBuilder.CreateTable(
                name: "ColorItem",
                schema: "main",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    r = table.Column<int>(nullable: false),
                    g = table.Column<int>(nullable: false),
                    a = table.Column<byte>(nullable: false),
                    r_0_1 = table.Column<byte>(nullable: false),
                    g_0_1 = table.Column<byte>(nullable: false),
                    b_0_1 = table.Column<byte>(nullable: false)
                },
                constraints: table =>
                {
                    // ColorItem has no foreign keys, so colour rows are never touched by the
                    // cascades between stars, systems and planets.
                    table.PrimaryKey("PK_ColorItem", x => x.Id);
                });

            // Every non-string column here is declared not null, so each row needs values for all
            // the timestamps and flags, including GameOver, even while IsGameOver is false. Only
            // Addr, YourPlayer, CurrentTurn and Status may be null.
            migrationBuilder.CreateTable(
                name: "GalaxyInfo",
                schema: "main",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Version = table.Column<int>(nullable: false),
                    Addr = table.Column<string>(nullable: true),
                    YourPlayer = table.Column<string>(nullable: true),
                    CurrentTurn = table.Column<string>(nullable: true),
                    UpdatedAt = table.Column<DateTimeOffset>(nullable: false),
                    StartedAt = table.Column<DateTimeOffset>(nullable: false),
                    StartedAtUpdatedAt = table.Column<DateTimeOffset>(nullable: false),
                    GameOver = table.Column<DateTimeOffset>(nullable: false),
                    IsStarted = table.Column<bool>(nullable: false),
                    IsWaiting = table.Column<bool>(nullable: false),
                    IsGameOver = table.Column<bool>(nullable: false),
                    Status = table.Column<string>(nullable: true),
                    Status2 = table.Column<int>(nullable: false),
                    Status3 = table.Column<int>(nullable: false),
                    Status4 = table.Column<int>(nullable: false),
                    Status5 = table.Column<int>(nullable: false),
                    Status6 = table.Column<int>(nullable: false),
                    Status7 = table.Column<int>(nullable: false),
                    Status8 = table.Column<int>(nullable: false),
                    Status9 = table.Column<int>(nullable: false),
                    Status10 = table.Column<int>(nullable: false),
                    Status11 = table.Column<float>(nullable: false),
                    Status12 = table.Column<int>(nullable: false),
                    Status13 = table.Column<int>(nullable: false),
                    Status14 = table.Column<bool>(nullable: false),
                    Status15 = table.Column<bool>(nullable: false),
                    Status16 = table.Column<bool>(nullable: false),
                    Status17 = table.Column<bool>(nullable: false),
                    Status18 = table.Column<bool>(nullable: false),
                    Status19 = table.Column<bool>(nullable: false),
                    Status20 = table.Column<bool>(nullable: false),
                    Status21 = table.Column<bool>(nullable: false),
                    Status22 = table.Column<bool>(nullable: false),
                    Status23 = table.Column<bool>(nullable: false),
                    Status24 = table.Column<bool>(nullable: false),
                    Status25 = table.Column<bool>(nullable: false),
                    Status26 = table.Column<int>(nullable: false),
                    Status27 = table.Column<int>(nullable: false),
                    Status28 = table.Column<int>(nullable: false),
                    Status29 = table.Column<float>(nullable: false),
                    Status30 = table.Column<float>(nullable: false),
                    Status31 = table.Column<float>(nullable: false),
                    Status32 = table.Column<float>(nullable: false),
                    Status33 = table.Column<float>(nullable: false),
                    Status34 = table.Column<float>(nullable: false),
                    Status35 = table.Column<float>(nullable: false),
                    Status36 = table.Column<float>(nullable: false),
                    Status37 = table.Column<float>(nullable: false),
                    Status38 = table.Column<float>(nullable: false),
                    Status39 = table.Column<float>(nullable: false),
                    Status40 = table.Column<float>(nullable: false),
                    Status41 = table.Column<float>(nullable: false),
                    Status42 = table.Column<float>(nullable: false),
                    Status43 = table.Column<float>(nullable: false),
                    Status44 = table.Column<float>(nullable: false),
                    Status45 = table.Column<int>(nullable: false),
                    Status46 = table.Column<float>(nullable: false),
                    Status47 = table.Column<float>(nullable: false),
                    Status48 = table.Column<float>(nullable: false),
                    Status49 = table.Column<float>(nullable: false),
                    Status50 = table.Column<float>(nullable: false),
                    Status51 = table.Column<float>(nullable: false),
                    Status52 = table.Column<float>(nullable: false),
                    Status53 = table.Column<float>(nullable: false),
                    Status54 = table.Column<float>(nullable: false),
                    Status55 = table.Column<float>(nullable: false),
                    Status56 = table.Column<float>(nullable: false),
                    Status57 = table.Column<float>(nullable: false),
                    Status58 = table.Column<float>(nullable: false),
                    Status59 = table.Column<float>(nullable: false),
                    Status60 = table.Column<float>(nullable: false),
                    Status61 = table.Column<float>(nullable: false),
                    Status62 = table.Column<float>(nullable: false),
                    Status63 = table.Column<float>(nullable: false),
                    Status64 = table.Column<float>(nullable: false),
                    Status65 = table.Column<float>(nullable: false),
                    Status66 = table.Column<float>(nullable: false),
                    Status67 = table.Column<bool>(nullable: false),
                    Status68 = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    // Id is autoincremented, so nothing at this level limits the table to one
                    // GalaxyInfo row. Code that expects a single session row has to enforce that
                    // itself.
                    table.PrimaryKey("PK_GalaxyInfo", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "Star",
                schema: "main",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    PositionX = table.Column<float>(nullable: false),
                    PositionZ = table.Column<float>(nullable: false),
                    DistanceFromCenter = table.Column<float>(nullable: false)
                },
                constraints: table =>
                {
                    // Star.Id carries no autoincrement annotation, so the ids are supplied by the
                    // code that inserts stars, and SystemLibrary and PlanetStat refer to those
                    // same values.
                    table.PrimaryKey("PK_Star", x => x.Id);
                });

            // Survey rows get generated ids, so storing a survey again for the same planet adds a
            // row instead of replacing the earlier one.
            migrationBuilder.CreateTable(
                name: "SurveyLibrary",
                schema: "main",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    PlanetId = table.Column<string>(maxLength: 16, nullable: false),
                    CreatedAtTurn = table.Column<int>(nullable: false),
                    UpdatedAtTurn = table.Column<long>(nullable: false),
                    SurveyedTime = table.Column<DateTimeOffset>(nullable: false)
                },
                constraints: table =>
                {
                    // The key is the generated Id, not PlanetId, so duplicate planet ids are
                    // allowed here while they are rejected in PlanetStat.
                    table.PrimaryKey("PK_SurveyLibrary", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "SystemLibrary",
                schema: "main",
                columns: table => new
                {
                    StarId = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    // StarId is both the key and the foreign key, so a star has at most one system
                    // row and the system takes its id from the star rather than generating one.
                    table.PrimaryKey("PK_SystemLibrary", x => x.StarId);
                    // The cascade means that removing a star never leaves an orphan system row
                    // behind. It also means that clearing the Star table clears every system and
                    // planet with it.
                    table.ForeignKey(
                        name: "FK_SystemLibrary_Star_StarId",
                        column: x => x.StarId,
                        principalSchema: "main",
                        principalTable: "Star",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // This table must be created after SystemLibrary, and SystemLibrary after Star,
            // because each foreign key names a table that has to exist already. Keep this order if
            // tables are added or moved.
            migrationBuilder.CreateTable(
                name: "PlanetStat",
                schema: "main",
                columns: table => new
                {
                    PlanetId = table.Column<string>(maxLength: 16, nullable: false),
                    StarId = table.Column<int>(nullable: false),
                    Seed = table.Column<int>(nullable: false),
                    Name = table.Column<string>(maxLength: 1, nullable: false),
                    Habitability = table.Column<float>(nullable: false),
                    Durability = table.Column<float>(nullable: false),
                    Fertility = table.Column<float>(nullable: false),
                    MineralAbundance = table.Column<float>(nullable: false),
                    AtmospherePressure = table.Column<byte>(nullable: false),
                    AtmosphereRichness = table.Column<float>(nullable: false),
                    AtmosphereDensity = table.Column<float>(nullable: false),
                    LifePotential = table.Column<float>(nullable: false),
                    HabitableArea = table.Column<float>(nullable: false),
                    Velocity = table.Column<float>(nullable: false),
                    Mass = table.Column<float>(nullable: false),
                    Density = table.Column<float>(nullable: false),
                    Diameter = table.Column<float>(nullable: false),
                    Gravity = table.Column<float>(nullable: false),
                    EscapeVelocity = table.Column<float>(nullable: false),
                    Temperature = table.Column<float>(nullable: false),
                    Radius = table.Column<float>(nullable: false),
                    OrbitRadius = table.Column<float>(nullable: false),
                    OrbitPeriod = table.Column<float>(nullable: false),
                    RotationPeriod = table.Column<float>(nullable: false),
                    Albedo = table.Column<float>(nullable: false),
                    AxialTilt = table.Column<float>(nullable: false)
                },
                constraints: table =>
                {
                    // The planet's string id is the key, so each planet is stored once. The
                    // declared maximum length of 16 is recorded in the schema, but SQLite does not
                    // enforce declared lengths, so the limit holds only through the model.
                    table.PrimaryKey("PK_PlanetStat", x => x.PlanetId);
                    // The planet rows point at SystemLibrary.StarId, not at Star.Id, so the
                    // cascade runs Star to SystemLibrary to PlanetStat. Deleting a star removes
                    // its system row, and that removal then removes every planet of the system. A
                    // planet can only be inserted once its star has a SystemLibrary row.
                    table.ForeignKey(
                        name: "FK_PlanetStat_SystemLibrary_StarId",
                        column: x => x.StarId,
                        principalSchema: "main",
                        principalTable: "SystemLibrary",
                        principalColumn: "StarId",
                        onDelete: ReferentialAction.Cascade);
                });

            // SQLite does not index foreign key columns on its own. This index keeps lookups of a
            // system's planets, and the cascade delete from SystemLibrary, from scanning the whole
            // table.
            migrationBuilder.CreateIndex(
                name: "IX_PlanetStat_StarId",
                schema: "main",
                table: "PlanetStat",
                column: "StarId");

            // This index is not unique, so one planet can have several survey rows. SurveyLibrary
            // has no foreign key to PlanetStat, so a survey can name a planet that is not stored,
            // and deleting a planet or star does not remove its surveys.
            migrationBuilder.CreateIndex(
                name: "IX_SurveyLibrary_PlanetId",
                schema: "main",
                table: "SurveyLibrary",
                column: "PlanetId");
        }
    }
}
