/*
 * Describes the Entity Framework Core model of LocalDataContext as six entity types with their
 * columns, keys, indexes and two relationships. The migrations tooling compares the live model
 * against what BuildModel produces to work out the next migration, so this description has to
 * match the schema the applied migrations create. Entities are named by string rather than by CLR
 * type, so the snapshot does not depend on the current classes. Columns and keys are declared
 * first, one block per entity. Two later blocks reopen PlanetStat and SystemLibrary by name to add
 * the foreign keys, so both ends of each relationship already exist when it is wired.
 */
#pragma warning disable 1591

using System;
using Microsoft.EntityFrameworkCore;

namespace PriroLin.Common.Migrations
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(PriroLin.Common.LocalDataContext))]
    partial class LocalDataContextModelSnapshot : Microsoft.EntityFrameworkCore.Infrastructure.ModelSnapshot
    {
        protected override void BuildModel(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // Stamps the model with the product version that last wrote the snapshot; it adds no
            // table or column.
            modelBuilder
                .HasAnnotation("ProductVersion", "3.0.0");

            // ColorItem holds an RGB triple plus a type byte, keyed by its own Id.
            modelBuilder.Entity("PriroLin.Common.GalaxyData.ColorItem", b =>
                {
                    // ValueGeneratedOnAdd lets the database assign the key on insert, so new rows
                    // can leave Id at its default of 0.
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // The byte colour channels (0–255 on the CLR side) share the INTEGER storage
                    // type used for every whole-number and bool column in this model.
                    b.Property<byte>("Blue")
                        .HasColumnType("INTEGER");

                    // ColorItemObjectId and ColorItemObjectId2 are plain integers with no
                    // relationship declared, so nothing ties them to another table or checks them
                    // on insert.
                    b.Property<int>("ColorItemObjectId")
                        .HasColumnType("INTEGER");

                    b.Property<int>("ColorItemObjectId2")
                        .HasColumnType("INTEGER");

                    b.Property<byte>("Green")
                        .HasColumnType("INTEGER");

                    b.Property<byte>("Red")
                        .HasColumnType("INTEGER");

                    b.Property<byte>("Type")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    // Every table in this model is placed in the "main" schema, so a migration
                    // that renames the schema must change every ToTable call.
                    b.ToTable("ColorItem", "main");
                });

            // GalaxyInfo is a single wide row of settings: flags, rates, limits and timing
            // windows, each stored as its own column.
            modelBuilder.Entity("PriroLin.Common.GalaxyData.GalaxyInfo", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // Each bool flag is stored as INTEGER, so raw SQL sees 0 or 1 rather than true
                    // or false.
                    b.Property<bool>("AllPlanetsGrow")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("AllowAllianceDrops")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("AllowCombat")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("AllowFreeResources")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("AllowImpAttacks")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("AllowImpBases")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("AllowImpCombat")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("AllowMultipleAccounts")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("AllowPlanetAttacks")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("AllowTeamBaseAttacks")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("AllowTeamCombat")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("AllowTeamCombatScoring")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("AllowTradeTroops")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("ByInviteOnly")
                        .HasColumnType("INTEGER");

                    b.Property<int>("CombatTimer")
                        .HasColumnType("INTEGER");

                    // Floats such as rates and distances map to REAL; no precision or range is
                    // constrained at the database level.
                    b.Property<float>("CommandProcessRate")
                        .HasColumnType("REAL");

                    // String columns without IsRequired, such as Description, GreetingMessage,
                    // ImpListString and Name, allow NULL in the table.
                    b.Property<string>("Description")
                        .HasColumnType("TEXT");

                    b.Property<float>("DrydockRepairTime")
                        .HasColumnType("REAL");

                    // DateTimeOffset values, used for the Flight and Soft start/end pairs, are
                    // stored as TEXT rather than as a numeric timestamp.
                    b.Property<DateTimeOffset>("FlightEnd")
                        .HasColumnType("TEXT");

                    b.Property<DateTimeOffset>("FlightStart")
                        .HasColumnType("TEXT");

                    b.Property<float>("FlightUpdateRate")
                        .HasColumnType("REAL");

                    b.Property<int>("GalaxyWidthHeight")
                        .HasColumnType("INTEGER");

                    b.Property<string>("GreetingMessage")
                        .HasColumnType("TEXT");

                    b.Property<float>("GunToFighterRatioForReturns")
                        .HasColumnType("REAL");

                    b.Property<float>("GunsKilledPerFighter")
                        .HasColumnType("REAL");

                    b.Property<float>("HoUsedPerCivilian")
                        .HasColumnType("REAL");

                    b.Property<float>("HoUsedPerTroop")
                        .HasColumnType("REAL");

                    // ImpListString is a single TEXT column; whatever list it carries is not
                    // broken out into a table of its own.
                    b.Property<string>("ImpListString")
                        .HasColumnType("TEXT");

                    b.Property<bool>("IsTrainingGalaxy")
                        .HasColumnType("INTEGER");

                    b.Property<float>("LaserFalloffDistance")
                        .HasColumnType("REAL");

                    b.Property<float>("LaserRechargeTime")
                        .HasColumnType("REAL");

                    b.Property<bool>("ManagedTeams")
                        .HasColumnType("INTEGER");

                    b.Property<int>("MaxBufferCount")
                        .HasColumnType("INTEGER");

                    b.Property<int>("MaxPlanetsPerPlayer")
                        .HasColumnType("INTEGER");

                    b.Property<int>("MaxPlanetsPerSystem")
                        .HasColumnType("INTEGER");

                    b.Property<int>("MaxRadioChannelNumber")
                        .HasColumnType("INTEGER");

                    b.Property<int>("MaxTeamSize")
                        .HasColumnType("INTEGER");

                    b.Property<int>("MaxTotalAccounts")
                        .HasColumnType("INTEGER");

                    b.Property<float>("MaxTraEffectiveFactor")
                        .HasColumnType("REAL");

                    b.Property<int>("MaxTraShipsForFactor")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Name")
                        .HasColumnType("TEXT");

                    b.Property<int>("NamedWarNumber")
                        .HasColumnType("INTEGER");

                    b.Property<int>("NumberOfRadioChannels")
                        .HasColumnType("INTEGER");

                    b.Property<int>("NumberOfStars")
                        .HasColumnType("INTEGER");

                    b.Property<float>("PlanetaryAttackTime")
                        .HasColumnType("REAL");

                    b.Property<float>("PlanetaryOccupyTime")
                        .HasColumnType("REAL");

                    b.Property<int>("PlanetsToScore")
                        .HasColumnType("INTEGER");

                    b.Property<int>("ProvinceBase")
                        .HasColumnType("INTEGER");

                    b.Property<float>("RatioMultiplier")
                        .HasColumnType("REAL");

                    // Each of the eleven SOLFactor suffixes has its own REAL column, so adding
                    // another factor means a new column and a new migration.
                    b.Property<float>("SOLFactorAg")
                        .HasColumnType("REAL");

                    b.Property<float>("SOLFactorAr")
                        .HasColumnType("REAL");

                    b.Property<float>("SOLFactorBu")
                        .HasColumnType("REAL");

                    b.Property<float>("SOLFactorEng")
                        .HasColumnType("REAL");

                    b.Property<float>("SOLFactorHo")
                        .HasColumnType("REAL");

                    b.Property<float>("SOLFactorHy")
                        .HasColumnType("REAL");

                    b.Property<float>("SOLFactorMi")
                        .HasColumnType("REAL");

                    b.Property<float>("SOLFactorRd")
                        .HasColumnType("REAL");

                    b.Property<float>("SOLFactorSv")
                        .HasColumnType("REAL");

                    b.Property<float>("SOLFactorSy")
                        .HasColumnType("REAL");

                    b.Property<float>("SOLFactorUe")
                        .HasColumnType("REAL");

                    b.Property<float>("SOLTroopToCivilianRate")
                        .HasColumnType("REAL");

                    b.Property<float>("ScoringGunKill")
                        .HasColumnType("REAL");

                    b.Property<float>("ScoringTroopAttackKill")
                        .HasColumnType("REAL");

                    b.Property<float>("ScoringTroopOccupyKill")
                        .HasColumnType("REAL");

                    b.Property<DateTimeOffset>("SoftEnd")
                        .HasColumnType("TEXT");

                    b.Property<DateTimeOffset>("SoftStart")
                        .HasColumnType("TEXT");

                    b.Property<float>("StarEntranceDistance")
                        .HasColumnType("REAL");

                    b.Property<float>("StarExitSafeDistance")
                        .HasColumnType("REAL");

                    b.Property<float>("StarExitUnsafeDistance")
                        .HasColumnType("REAL");

                    b.Property<float>("StarspaceCenter")
                        .HasColumnType("REAL");

                    b.Property<float>("StarspaceSlingDistance")
                        .HasColumnType("REAL");

                    b.Property<float>("TorpedoFalloffDistance")
                        .HasColumnType("REAL");

                    b.Property<float>("TroopStrafeDefaultReturn")
                        .HasColumnType("REAL");

                    b.Property<float>("TroopStrafeMaxTraReturnChange")
                        .HasColumnType("REAL");

                    b.Property<float>("TroopStrafeRandomness")
                        .HasColumnType("REAL");

                    b.Property<float>("TroopStrafeTroopsKilledPerFighter")
                        .HasColumnType("REAL");

                    b.Property<int>("TroopsPerFighterATT")
                        .HasColumnType("INTEGER");

                    b.Property<int>("TroopsPerFighterOCC")
                        .HasColumnType("INTEGER");

                    b.Property<int>("TroopsPerGun")
                        .HasColumnType("INTEGER");

                    b.Property<int>("WormholePairs")
                        .HasColumnType("INTEGER");

                    // Id is the only key; nothing in the model stops several GalaxyInfo rows from
                    // existing at once.
                    b.HasKey("Id");

                    b.ToTable("GalaxyInfo", "main");
                });

            // PlanetStat holds physical and atmospheric values for one planet, keyed by a string
            // id.
            modelBuilder.Entity("PriroLin.Common.PlanetaryData.PlanetStat", b =>
                {
                    // The string key has no ValueGeneratedOnAdd, so the caller must supply a
                    // unique PlanetId before saving.
                    b.Property<string>("PlanetId")
                        .HasColumnType("TEXT");

                    b.Property<float>("Ammonia")
                        .HasColumnType("REAL");

                    b.Property<float>("CarbonDioxide")
                        .HasColumnType("REAL");

                    b.Property<float>("Chlorine")
                        .HasColumnType("REAL");

                    b.Property<float>("DayLength")
                        .HasColumnType("REAL");

                    // GalaxyId has no relationship to GalaxyInfo, so its value is not checked
                    // against that table.
                    b.Property<int>("GalaxyId")
                        .HasColumnType("INTEGER");

                    b.Property<float>("Gravity")
                        .HasColumnType("REAL");

                    b.Property<float>("HabitabilityRating")
                        .HasColumnType("REAL");

                    b.Property<float>("Helium")
                        .HasColumnType("REAL");

                    b.Property<float>("Hydrogen")
                        .HasColumnType("REAL");

                    b.Property<float>("Mass")
                        .HasColumnType("REAL");

                    b.Property<float>("MaxTemp")
                        .HasColumnType("REAL");

                    b.Property<float>("MetalRating")
                        .HasColumnType("REAL");

                    b.Property<float>("Methane")
                        .HasColumnType("REAL");

                    b.Property<float>("MinTemp")
                        .HasColumnType("REAL");

                    b.Property<float>("Nitrogen")
                        .HasColumnType("REAL");

                    b.Property<float>("NobleGases")
                        .HasColumnType("REAL");

                    b.Property<float>("Orbit")
                        .HasColumnType("REAL");

                    b.Property<float>("Oxygen")
                        .HasColumnType("REAL");

                    // PlanetLetter is NOT NULL and limited to one character; saving a null letter
                    // fails, and a longer one breaks the declared length.
                    b.Property<string>("PlanetLetter")
                        .IsRequired()
                        .HasColumnType("TEXT")
                        .HasMaxLength(1);

                    b.Property<float>("Pressure")
                        .HasColumnType("REAL");

                    b.Property<float>("Radius")
                        .HasColumnType("REAL");

                    // StarId is a plain column, separate from SystemLibraryStarId below; only the
                    // latter is a foreign key, so the two can disagree.
                    b.Property<int>("StarId")
                        .HasColumnType("INTEGER");

                    b.Property<float>("StartLocation")
                        .HasColumnType("REAL");

                    b.Property<float>("SulfuricAcid")
                        .HasColumnType("REAL");

                    // Nullable because the link to SystemLibrary is optional; a PlanetStat can be
                    // stored without belonging to any library.
                    b.Property<int?>("SystemLibraryStarId")
                        .HasColumnType("INTEGER");

                    b.Property<byte>("Type")
                        .HasColumnType("INTEGER");

                    b.HasKey("PlanetId");

                    // Indexing the foreign key speeds up loading a library's Planets collection.
                    b.HasIndex("SystemLibraryStarId");

                    b.ToTable("PlanetStat", "main");
                });

            // SurveyLibrary records a survey of one planet by an owner, with a population count
            // and the time of the last update.
            modelBuilder.Entity("PriroLin.Common.PlanetaryData.SurveyLibrary", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // LastUpdate uses the same TEXT storage for DateTimeOffset as the GalaxyInfo
                    // timing columns.
                    b.Property<DateTimeOffset>("LastUpdate")
                        .HasColumnType("TEXT");

                    // OwnerId is a plain integer with no relationship declared.
                    b.Property<int>("OwnerId")
                        .HasColumnType("INTEGER");

                    // PlanetId is required but not declared as a foreign key to PlanetStat, so a
                    // survey can name a planet that has no PlanetStat row.
                    b.Property<string>("PlanetId")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    // Population is a long, which still fits the INTEGER storage type.
                    b.Property<long>("Population")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    // The index is not unique, so several survey rows may refer to the same
                    // planet, for example one per owner.
                    b.HasIndex("PlanetId");

                    b.ToTable("SurveyLibrary", "main");
                });

            // Star stores a position and an intensity for each star.
            modelBuilder.Entity("PriroLin.Common.StarData.Star", b =>
                {
                    // Unlike the other integer keys, Star.Id has no ValueGeneratedOnAdd, so
                    // callers must assign star ids themselves.
                    b.Property<int>("Id")
                        .HasColumnType("INTEGER");

                    b.Property<float>("Intensity")
                        .HasColumnType("REAL");

                    // X and Y are REAL coordinates; the model places no bounds on them.
                    b.Property<float>("X")
                        .HasColumnType("REAL");

                    b.Property<float>("Y")
                        .HasColumnType("REAL");

                    b.HasKey("Id");

                    b.ToTable("Star", "main");
                });

            modelBuilder.Entity("PriroLin.Common.StarData.SystemLibrary", b =>
                {
                    // StarId serves as both the primary key and, via the relationship below, the
                    // foreign key to Star, so a library row shares its star's id.
                    b.Property<int>("StarId")
                        .HasColumnType("INTEGER");

                    b.HasKey("StarId");

                    b.ToTable("SystemLibrary", "main");
                });

            // Reopens PlanetStat only to add its link to SystemLibrary once both entities are
            // defined.
            modelBuilder.Entity("PriroLin.Common.PlanetaryData.PlanetStat", b =>
                {
                    // The null navigation name means PlanetStat has no property pointing back; the
                    // link is reachable only through SystemLibrary.Planets, using the nullable
                    // SystemLibraryStarId.
                    b.HasOne("PriroLin.Common.StarData.SystemLibrary", null)
                        .WithMany("Planets")
                        .HasForeignKey("SystemLibraryStarId");
                });

            // Reopens SystemLibrary to make it depend on Star.
            modelBuilder.Entity("PriroLin.Common.StarData.SystemLibrary", b =>
                {
                    // Because StarId is also the primary key, each Star can have at most one
                    // SystemLibrary despite WithMany. IsRequired means every library must refer to
                    // an existing star, and Cascade deletes the library row when its Star is
                    // deleted.
                    b.HasOne("PriroLin.Common.StarData.Star", "Star")
                        .WithMany()
                        .HasForeignKey("StarId")
                        .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();
                });
#pragma warning restore 612, 618
        }
    }
}
#pragma warning restore 1591
