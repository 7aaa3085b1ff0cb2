/*
 * Sets up the first schema migration for the client settings database. Up ensures the "main"
 * schema and creates four tables, Macros, Preferences, SoundPreferences and UserDictionary, each
 * keyed by an auto-incrementing integer Id. Down drops those four tables again. EF Core runs Up
 * when this migration is applied and Down when it is reverted, so a table added to Up needs a
 * matching DropTable in Down. The columns must agree with the entity model recorded in
 * BuildTargetModel for ClientSettingsDataContext, or the database and the entities fall out of
 * step.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace PriroLin.Common.Migrations.ClientSettingsData
{
    public partial class InitialMigration : Migration
    {
        /// <summary>
        /// Every string column here is nullable, while every int, bool and double column is NOT
        /// NULL, so a row written through EF gets the CLR default (false, 0 or 0.0) for any such
        /// property the entity leaves unset.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The schema is ensured before any CreateTable because every table below is placed in
            // schema "main".
            migrationBuilder.EnsureSchema(
                name: "main");

            // Macros holds twelve free-text slots, Macro1 to Macro12; a slot left null is stored
            // as NULL.
            migrationBuilder.CreateTable(
                name: "Macros",
                schema: "main",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Macro1 = table.Column<string>(nullable: true),
                    Macro2 = table.Column<string>(nullable: true),
                    Macro3 = table.Column<string>(nullable: true),
                    Macro4 = table.Column<string>(nullable: true),
                    Macro5 = table.Column<string>(nullable: true),
                    Macro6 = table.Column<string>(nullable: true),
                    Macro7 = table.Column<string>(nullable: true),
                    Macro8 = table.Column<string>(nullable: true),
                    Macro9 = table.Column<string>(nullable: true),
                    Macro10 = table.Column<string>(nullable: true),
                    Macro11 = table.Column<string>(nullable: true),
                    Macro12 = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // Id is the primary key, and its Sqlite:Autoincrement annotation has SQLite
                    // assign it on insert, which matches ValueGeneratedOnAdd in the model.
                    table.PrimaryKey("PK_Macros", x => x.Id);
                });

            // Preferences mixes on/off flags, integer settings (DesiredAnimationFPS, Layout,
            // RightPanelClearDelay) and one double, BackgroundOpacity. Its column order differs
            // from the alphabetical order in the model, which does no harm because EF matches
            // columns by name.
            migrationBuilder.CreateTable(
                name: "Preferences",
                schema: "main",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DesiredAnimationFPS = table.Column<int>(nullable: false),
                    DisableAnimation = table.Column<bool>(nullable: false),
                    DisableUIScaling = table.Column<bool>(nullable: false),
                    UseAlphaHighlights = table.Column<bool>(nullable: false),
                    AutoLogInfo = table.Column<bool>(nullable: false),
                    UseTimestamps = table.Column<bool>(nullable: false),
                    Layout = table.Column<int>(nullable: false),
                    RightPanelClearDelay = table.Column<int>(nullable: false),
                    AutoLogChat = table.Column<bool>(nullable: false),
                    DrawLinesOnProvinceMap = table.Column<bool>(nullable: false),
                    DisableFlightViewBackground = table.Column<bool>(nullable: false),
                    AutoApproveHyperspaceJump = table.Column<bool>(nullable: false),
                    AutoApproveRedline = table.Column<bool>(nullable: false),
                    StartWithCommandFocused = table.Column<bool>(nullable: false),
                    StretchClientBackgrounds = table.Column<bool>(nullable: false),
                    StretchGalaxyMapBackground = table.Column<bool>(nullable: false),
                    BackgroundOpacity = table.Column<double>(nullable: false),
                    StretchProvMapBackground = table.Column<bool>(nullable: false),
                    UseGameFolderForData = table.Column<bool>(nullable: false),
                    UseSpellCheck = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Preferences", x => x.Id);
                });

            // SoundPreferences holds only flags, DisableAllSounds beside one flag per sound.
            migrationBuilder.CreateTable(
                name: "SoundPreferences",
                schema: "main",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DisableAllSounds = table.Column<bool>(nullable: false),
                    PlayBackgroundMusic = table.Column<bool>(nullable: false),
                    PlayShipAcceleratingSound = table.Column<bool>(nullable: false),
                    PlayShipDeceleratingSound = table.Column<bool>(nullable: false),
                    PlayShipIdleSound = table.Column<bool>(nullable: false),
                    PlayShipMovingSound = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SoundPreferences", x => x.Id);
                });

            // UserDictionary keeps all custom words in the single nullable CustomDictionaryWords
            // column, not one row per word.
            migrationBuilder.CreateTable(
                name: "UserDictionary",
                schema: "main",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    CustomDictionaryWords = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UserDictionary", x => x.Id);
                });
        }

        /// <summary>
        /// None of the four tables has a foreign key to another, so they can be dropped in any
        /// order. The "main" schema itself is left in place.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "Macros",
                schema: "main");

            migrationBuilder.DropTable(
                name: "Preferences",
                schema: "main");

            migrationBuilder.DropTable(
                name: "SoundPreferences",
                schema: "main");

            migrationBuilder.DropTable(
                name: "UserDictionary",
                schema: "main");
        }
    }
}
