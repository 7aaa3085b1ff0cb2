/*
 * Records the Entity Framework Core model for ClientSettingsDataContext as it stands after the
 * latest migration: four tables in schema "main" (Macros, Preferences, SoundPreferences and
 * UserDictionary), each keyed by an integer Id generated on insert. EF Core tooling compares the
 * live model against this snapshot when a new migration is added, and rewrites the snapshot
 * afterwards. It must therefore stay equal to the newest migration's target model. Entities are
 * named by full type-name strings rather than by CLR types.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PriroLin.Common.Client.WPFClient;

namespace PriroLin.Common.Migrations.ClientSettingsData;

/// <summary>
/// The attribute ties the snapshot to its context type, which is how the tooling finds the snapshot
/// for that context.
/// </summary>
[DbContext(typeof(ClientSettingsDataContext))]
internal class ClientSettingsDataContextModelSnapshot : ModelSnapshot
{
    protected override void BuildModel(ModelBuilder modelBuilder)
    {
        // Records the EF Core version that produced the snapshot; it describes the generator and
        // does not change the schema.
        modelBuilder
            .HasAnnotation("ProductVersion", "3.0.0");

        // Naming the entity by string keeps the snapshot compiling and describing this shape even
        // if the CLR class is renamed or changed.
        modelBuilder.Entity("PriroLin.Common.Client.WPFClient.ClientSettings.Macros", b =>
            {
                // Store-generated on add, so a new row leaves Id at its default and takes the
                // value the database assigns.
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                // Properties appear sorted as strings, so Macro10 to Macro12 come before Macro2.
                // With no IsRequired call, each text column accepts null.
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

                // Each entity maps to a table of its own name inside schema "main".
                b.ToTable("Macros", "main");
            });

        modelBuilder.Entity("PriroLin.Common.Client.WPFClient.ClientSettings.Preferences", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                // Boolean settings use INTEGER columns, as do the int settings below.
                b.Property<bool>("AutoApproveHyperspaceJump")
                    .HasColumnType("INTEGER");

                b.Property<bool>("AutoApproveRedline")
                    .HasColumnType("INTEGER");

                b.Property<bool>("AutoLogChat")
                    .HasColumnType("INTEGER");

                b.Property<bool>("AutoLogInfo")
                    .HasColumnType("INTEGER");

                // The only floating-point setting, held in a REAL column.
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

        // Sound toggles sit in their own table, separate from Preferences.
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

        modelBuilder.Entity("PriroLin.Common.Client.WPFClient.ClientSettings.UserDictionary", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                // All custom words share one nullable text column; how they are split is decided
                // outside this model.
                b.Property<string>("CustomDictionaryWords")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.ToTable("UserDictionary", "main");
            });
#pragma warning restore 612, 618
    }
}
