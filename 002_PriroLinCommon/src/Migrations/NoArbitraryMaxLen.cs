/*
 * Records a model change for LocalDataContext while running no schema operations, since Up and
 * Down are both empty. BuildTargetModel describes the same six entities in the main schema and the
 * same two cascading relationships as the initial model. It differs only in declaring no maximum
 * length on PlanetStat.PlanetId or SurveyLibrary.PlanetId. Applying or reverting it changes the
 * migration history and the recorded model, not the tables.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using PriroLin.Common;

namespace PriroLin.Common.Migrations
{
    /// <summary>
    /// DbContext ties this migration to LocalDataContext. The Migration attribute supplies the id
    /// by which EF Core orders it among that context's migrations and records it in the history
    /// table once applied.
    /// </summary>
    [DbContext(typeof(LocalDataContext))]
    [Migration("20190603003725_NoArbitraryMaxLen")]
    public class NoArbitraryMaxLen : Migration
    {
        /// <summary>
        /// Contains no operations, so applying it leaves every table and column exactly as it was.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {

        }

        /// <summary>
        /// Likewise empty: reverting removes only this migration's history entry.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {

        }

        /// <summary>
        /// Describes the model after this migration; like the initial model, it is read as metadata
        /// and never executed against the database.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.4-servicing-10062");

            // ColorItem is unchanged: a generated Id and three byte colour channels of 0 to 255
            // each.
            modelBuilder.Entity("PriroLin.Common.GalaxyData.ColorItem", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd();

                b.Property<byte>("Blue");

                b.Property<int>("ColorItemObjectId");

                b.Property<int>("ColorItemObjectId2");

                b.Property<byte>("Green");

                b.Property<byte>("Red");

                b.Property<byte>("Type");

                b.HasKey("Id");

                b.ToTable("ColorItem","main");
            });

            // GalaxyInfo keeps every column and type; it had no length limits to remove, and its
            // strings Description, GreetingMessage, ImpListString and Name stay optional.
            modelBuilder.Entity("PriroLin.Common.GalaxyData.GalaxyInfo", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd();

                b.Property<bool>("AllPlanetsGrow");

                b.Property<bool>("AllowAllianceDrops");

                b.Property<bool>("AllowCombat");

                b.Property<bool>("AllowFreeResources");

                b.Property<bool>("AllowImpAttacks");

                b.Property<bool>("AllowImpBases");

                b.Property<bool>("AllowImpCombat");

                b.Property<bool>("AllowMultipleAccounts");

                b.Property<bool>("AllowPlanetAttacks");

                b.Property<bool>("AllowTeamBaseAttacks");

                b.Property<bool>("AllowTeamCombat");

                b.Property<bool>("AllowTeamCombatScoring");

                b.Property<bool>("AllowTradeTroops");

                b.Property<bool>("ByInviteOnly");

                b.Property<int>("CombatTimer");

                b.Property<float>("CommandProcessRate");

                b.Property<string>("Description");

                b.Property<float>("DrydockRepairTime");

                b.Property<DateTimeOffset>("FlightEnd");

                b.Property<DateTimeOffset>("FlightStart");

                b.Property<float>("FlightUpdateRate");

                b.Property<int>("GalaxyWidthHeight");

                b.Property<string>("GreetingMessage");

                b.Property<float>("GunToFighterRatioForReturns");

                b.Property<float>("GunsKilledPerFighter");

                b.Property<float>("HoUsedPerCivilian");

                b.Property<float>("HoUsedPerTroop");

                b.Property<string>("ImpListString");

                b.Property<bool>("IsTrainingGalaxy");

                b.Property<float>("LaserFalloffDistance");

                b.Property<float>("LaserRechargeTime");

                b.Property<bool>("ManagedTeams");

                b.Property<int>("MaxPlanetsPerPlayer");

                b.Property<int>("MaxPlanetsPerSystem");

                b.Property<int>("MaxRadioChannelNumber");

                b.Property<int>("MaxTeamSize");

                b.Property<int>("MaxTotalAccounts");

                b.Property<float>("MaxTraEffectiveFactor");

                b.Property<int>("MaxTraShipsForFactor");

                b.Property<string>("Name");

                b.Property<int>("NamedWarNumber");

                b.Property<int>("NumberOfRadioChannels");

                b.Property<int>("NumberOfStars");

                b.Property<float>("PlanetaryAttackTime");

                b.Property<float>("PlanetaryOccupyTime");

                b.Property<int>("PlanetsToScore");

                b.Property<int>("ProvinceBase");

                b.Property<float>("RatioMultiplier");

                b.Property<float>("SOLFactorAg");

                b.Property<float>("SOLFactorAr");

                b.Property<float>("SOLFactorBu");

                b.Property<float>("SOLFactorEng");

                b.Property<float>("SOLFactorHo");

                b.Property<float>("SOLFactorHy");

                b.Property<float>("SOLFactorMi");

                b.Property<float>("SOLFactorRd");

                b.Property<float>("SOLFactorSv");

                b.Property<float>("SOLFactorSy");

                b.Property<float>("SOLFactorUe");

                b.Property<float>("SOLTroopToCivilianRate");

                b.Property<float>("ScoringGunKill");

                b.Property<float>("ScoringTroopAttackKill");

                b.Property<float>("ScoringTroopOccupyKill");

                b.Property<DateTimeOffset>("SoftEnd");

                b.Property<DateTimeOffset>("SoftStart");

                b.Property<float>("StarEntranceDistance");

                b.Property<float>("StarExitSafeDistance");

                b.Property<float>("StarExitUnsafeDistance");

                b.Property<float>("StarspaceCenter");

                b.Property<float>("StarspaceSlingDistance");

                b.Property<float>("TorpedoFalloffDistance");

                b.Property<float>("TroopStrafeDefaultReturn");

                b.Property<float>("TroopStrafeMaxTraReturnChange");

                b.Property<float>("TroopStrafeRandomness");

                b.Property<float>("TroopStrafeTroopsKilledPerFighter");

                b.Property<int>("TroopsPerFighterATT");

                b.Property<int>("TroopsPerFighterOCC");

                b.Property<int>("TroopsPerGun");

                b.Property<int>("WormholePairs");

                b.HasKey("Id");

                b.ToTable("GalaxyInfo","main");
            });

            modelBuilder.Entity("PriroLin.Common.PlanetaryData.PlanetStat", b =>
            {
                // PlanetId no longer carries HasMaxLength, so a key longer than 16 characters fits
                // the model; as the primary key it must still be unique and non-null.
                b.Property<string>("PlanetId");

                b.Property<float>("Ammonia");

                b.Property<float>("CarbonDioxide");

                b.Property<float>("Chlorine");

                b.Property<float>("DayLength");

                // GalaxyId still has no relationship to GalaxyInfo declared.
                b.Property<int>("GalaxyId");

                b.Property<float>("Gravity");

                b.Property<float>("HabitabilityRating");

                b.Property<float>("Helium");

                b.Property<float>("Hydrogen");

                b.Property<float>("Mass");

                b.Property<float>("MaxTemp");

                b.Property<float>("MetalRating");

                b.Property<float>("Methane");

                b.Property<float>("MinTemp");

                b.Property<float>("Nitrogen");

                b.Property<float>("NobleGases");

                b.Property<float>("Orbit");

                b.Property<float>("Oxygen");

                // PlanetLetter keeps its one-character limit and is now the only property in this
                // model with a HasMaxLength.
                b.Property<string>("PlanetLetter")
                    .IsRequired()
                    .HasMaxLength(1);

                b.Property<float>("Pressure");

                b.Property<float>("Radius");

                // StarId stays indexed and remains the foreign key to SystemLibrary, so removing
                // the PlanetId limit leaves the planet-to-system link as it was.
                b.Property<int>("StarId");

                b.Property<float>("StartLocation");

                b.Property<float>("SulfuricAcid");

                b.Property<byte>("Type");

                b.HasKey("PlanetId");

                b.HasIndex("StarId");

                b.ToTable("PlanetStat","main");
            });

            // SurveyLibrary still has a generated Id and a non-unique index on PlanetId, and
            // Population is a long.
            modelBuilder.Entity("PriroLin.Common.PlanetaryData.SurveyLibrary", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd();

                b.Property<DateTimeOffset>("LastUpdate");

                b.Property<int>("OwnerId");

                // Still required but now unlimited in length, matching PlanetStat.PlanetId, so any
                // key PlanetStat accepts can be stored here in full.
                b.Property<string>("PlanetId")
                    .IsRequired();

                b.Property<long>("Population");

                b.HasKey("Id");

                b.HasIndex("PlanetId");

                b.ToTable("SurveyLibrary","main");
            });

            modelBuilder.Entity("PriroLin.Common.StarData.Star", b =>
            {
                // Star.Id is still supplied by the application rather than generated; X, Y and
                // Intensity have no range set.
                b.Property<int>("Id");

                b.Property<float>("Intensity");

                b.Property<float>("X");

                b.Property<float>("Y");

                b.HasKey("Id");

                b.ToTable("Star","main");
            });

            modelBuilder.Entity("PriroLin.Common.StarData.SystemLibrary", b =>
            {
                // SystemLibrary's only column, StarId, is both its key and its link to Star.
                b.Property<int>("StarId");

                b.HasKey("StarId");

                b.ToTable("SystemLibrary","main");
            });

            modelBuilder.Entity("PriroLin.Common.PlanetaryData.PlanetStat", b =>
            {
                // Same cascade as before: removing a SystemLibrary row removes every PlanetStat
                // row with that StarId.
                b.HasOne("PriroLin.Common.StarData.SystemLibrary")
                    .WithMany("Planets")
                    .HasForeignKey("StarId")
                    .OnDelete(DeleteBehavior.Cascade);
            });

            modelBuilder.Entity("PriroLin.Common.StarData.SystemLibrary", b =>
            {
                // Deleting a Star cascades to its single SystemLibrary row and from there to that
                // system's planets.
                b.HasOne("PriroLin.Common.StarData.Star", "Star")
                    .WithMany()
                    .HasForeignKey("StarId")
                    .OnDelete(DeleteBehavior.Cascade);
            });
        }
    }
}
