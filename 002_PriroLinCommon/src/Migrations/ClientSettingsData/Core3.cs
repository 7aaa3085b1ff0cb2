/*
 * Declares a migration for ClientSettingsDataContext whose Up and Down perform no schema
 * operations, so applying or reverting it only adds or removes its entry in the migrations
 * history. BuildTargetModel describes the resulting model, which is identical to the context's
 * snapshot, as fits a migration that changes nothing. The id in the Migration attribute sets where
 * it falls in the ordered migration sequence.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Migrations;
using PriroLin.Common.Client.WPFClient;
using PriroLin.Common.Client.WPFClient.ClientSettings;

namespace PriroLin.Common.Migrations.ClientSettingsData;

/// <inheritdoc />
[DbContext(typeof(ClientSettingsDataContext))]
[Migration("20191108171941_Core3")]
public class Core3 : Migration
{
    /// <summary>
    /// Empty, so applying this migration runs no SQL against the tables. EF Core still records its
    /// id in the history table, so it is not applied again.
    /// </summary>
    protected override void Up(MigrationBuilder migrationBuilder)
    {
    }

    /// <summary>
    /// Also empty: rolling back past this migration leaves the four tables untouched and only
    /// deletes its history entry.
    /// </summary>
    protected override void Down(MigrationBuilder migrationBuilder)
    {
    }

    /// <summary>
    /// Gives the model as it stands once this migration is applied. EF Core uses it, for example,
    /// to restore the snapshot when a later migration is removed.
    /// </summary>
    protected override void BuildTargetModel(ModelBuilder modelBuilder)
    {
        // Same version annotation as the snapshot, marking which EF Core release produced this
        // model.
        modelBuilder
            .HasAnnotation("ProductVersion", "3.0.0");

        // The entity definitions below repeat the snapshot's exactly; a change here that is not
        // mirrored there makes the two models disagree.
        modelBuilder.Entity("PriroLin.Common.Client.WPFClient.ClientSettings.Macros", b =>
            {
                // Each table's Id is generated by the store on insert and is its only key column.
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                // Twelve nullable text columns, Macro1 through Macro12, listed in string order
                // rather than numeric order.
                b.Property<string>("Macro1")
                    .HasColumnType("TEXT");

                b.Property<string>("Macro10")
                    .HasColumnType("TEXT");

                b.Property<string>("Macro11")
                    .HasColumnType("TEXT");

                b.Property<string>("Macro12")
                    .HasColumnType("TEXT");

                b.Property<string>("Macro2")
                    .HasColumnType("TEXT");

                b.Property<string>("Macro3")
                    .HasColumnType("TEXT");

                b.Property<string>("Macro4")
                    .HasColumnType("TEXT");

                b.Property<string>("Macro5")
                    .HasColumnType("TEXT");

                b.Property<string>("Macro6")
                    .HasColumnType("TEXT");

                b.Property<string>("Macro7")
                    .HasColumnType("TEXT");

                b.Property<string>("Macro8")
                    .HasColumnType("TEXT");

                b.Property<string>("Macro9")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                // Schema "main" is given on every table of this model.
                b.ToTable("Macros", "main");
            });

        modelBuilder.Entity("PriroLin.Common.Client.WPFClient.ClientSettings.Preferences", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                // Boolean switches map to INTEGER, alongside the int-valued DesiredAnimationFPS,
                // Layout and RightPanelClearDelay.
                b.Property<bool>("AutoApproveHyperspaceJump")
                    .HasColumnType("INTEGER");

                b.Property<bool>("AutoApproveRedline")
                    .HasColumnType("INTEGER");

                b.Property<bool>("AutoLogChat")
                    .HasColumnType("INTEGER");

                b.Property<bool>("AutoLogInfo")
                    .HasColumnType("INTEGER");

                // BackgroundOpacity is a double and therefore a REAL column.
                b.Property<double>("BackgroundOpacity")
                    .HasColumnType("REAL");

                b.Property<int>("DesiredAnimationFPS")
                    .HasColumnType("INTEGER");

                b.Property<bool>("DisableAnimation")
                    .HasColumnType("INTEGER");

                b.Property<bool>("DisableFlightViewBackground")
                    .HasColumnType("INTEGER");

                b.Property<bool>("DisableUIScaling")
                    .HasColumnType("INTEGER");

                b.Property<bool>("DrawLinesOnProvinceMap")
                    .HasColumnType("INTEGER");

                b.Property<int>("Layout")
                    .HasColumnType("INTEGER");

                b.Property<int>("RightPanelClearDelay")
                    .HasColumnType("INTEGER");

                b.Property<bool>("StartWithCommandFocused")
                    .HasColumnType("INTEGER");

                b.Property<bool>("StretchClientBackgrounds")
                    .HasColumnType("INTEGER");

                b.Property<bool>("StretchGalaxyMapBackground")
                    .HasColumnType("INTEGER");

                b.Property<bool>("StretchProvMapBackground")
                    .HasColumnType("INTEGER");

                b.Property<bool>("UseAlphaHighlights")
                    .HasColumnType("INTEGER");

                b.Property<bool>("UseGameFolderForData")
                    .HasColumnType("INTEGER");

                b.Property<bool>("UseSpellCheck")
                    .HasColumnType("INTEGER");

                b.Property<bool>("UseTimestamps")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.ToTable("Preferences", "main");
            });

        // Six boolean sound switches with their own key, in a separate table.
        modelBuilder.Entity("PriroLin.Common.Client.WPFClient.ClientSettings.SoundPreferences", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<bool>("DisableAllSounds")
                    .HasColumnType("INTEGER");

                b.Property<bool>("PlayBackgroundMusic")
                    .HasColumnType("INTEGER");

                b.Property<bool>("PlayShipAcceleratingSound")
                    .HasColumnType("INTEGER");

                b.Property<bool>("PlayShipDeceleratingSound")
                    .HasColumnType("INTEGER");

                b.Property<bool>("PlayShipIdleSound")
                    .HasColumnType("INTEGER");

                b.Property<bool>("PlayShipMovingSound")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.ToTable("SoundPreferences", "main");
            });

        // A two-column table: the Id key and one text column for custom dictionary words.
        modelBuilder.Entity("PriroLin.Common.Client.WPFClient.ClientSettings.UserDictionary", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("CustomDictionaryWords")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                // Last entity of the target model; no relationships between the four tables are
                // declared.
                b.ToTable("UserDictionary", "main");
            });
#pragma warning restore 612, 618
    }
}
