using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using PriroLin.Common.Client.WPFClient;

namespace PriroLin.Common.Migrations.ClientSettingsData
{
    [DbContext(typeof(ClientSettingsDataContext))]
    [Migration("20190607212300_InitialMigration")]
    partial class InitialMigration
    {
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.4-servicing-10062");

            modelBuilder.Entity("PriroLin.Common.Client.WPFClient.ClientSettings.Macros", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("Macro1");

                    b.Property<string>("Macro10");

                    b.Property<string>("Macro11");

                    b.Property<string>("Macro12");

                    b.Property<string>("Macro2");

                    b.Property<string>("Macro3");

                    b.Property<string>("Macro4");

                    b.Property<string>("Macro5");

                    b.Property<string>("Macro6");

                    b.Property<string>("Macro7");

                    b.Property<string>("Macro8");

                    b.Property<string>("Macro9");

                    b.HasKey("Id");

                    b.ToTable("Macros","main");
                });

            modelBuilder.Entity("PriroLin.Common.Client.WPFClient.ClientSettings.Preferences", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<bool>("AutoApproveHyperspaceJump");

                    b.Property<bool>("AutoApproveRedline");

                    b.Property<bool>("AutoLogChat");

                    b.Property<bool>("AutoLogInfo");

                    b.Property<double>("BackgroundOpacity");

                    b.Property<int>("DesiredAnimationFPS");

                    b.Property<bool>("DisableAnimation");

                    b.Property<bool>("DisableFlightViewBackground");

                    b.Property<bool>("DisableUIScaling");

                    b.Property<bool>("DrawLinesOnProvinceMap");

                    b.Property<int>("Layout");

                    b.Property<int>("RightPanelClearDelay");

                    b.Property<bool>("StartWithCommandFocused");

                    b.Property<bool>("StretchClientBackgrounds");

                    b.Property<bool>("StretchGalaxyMapBackground");

                    b.Property<bool>("StretchProvMapBackground");

                    b.Property<bool>("UseAlphaHighlights");

                    b.Property<bool>("UseGameFolderForData");

                    b.Property<bool>("UseSpellCheck");

                    b.Property<bool>("UseTimestamps");

                    b.HasKey("Id");

                    b.ToTable("Preferences","main");
                });

            modelBuilder.Entity("PriroLin.Common.Client.WPFClient.ClientSettings.SoundPreferences", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<bool>("DisableAllSounds");

                    b.Property<bool>("PlayBackgroundMusic");

                    b.Property<bool>("PlayShipAcceleratingSound");

                    b.Property<bool>("PlayShipDeceleratingSound");

                    b.Property<bool>("PlayShipIdleSound");

                    b.Property<bool>("PlayShipMovingSound");

                    b.HasKey("Id");

                    b.ToTable("SoundPreferences","main");
                });

            modelBuilder.Entity("PriroLin.Common.Client.WPFClient.ClientSettings.UserDictionary", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("CustomDictionaryWords");

                    b.HasKey("Id");

                    b.ToTable("UserDictionary","main");
                });
#pragma warning restore 612, 618
        }
    }
}
