/*
 * Reverts the initial schema and records the model that schema was built from. Down drops the six
 * tables in the main schema. It drops each table that holds a foreign key before the table that
 * key points at: PlanetStat before SystemLibrary, and SystemLibrary before Star. BuildTargetModel
 * describes the model as it stands once this migration is applied. It declares each entity's
 * properties, key and table first. It then declares the two relationships in separate Entity
 * calls, after every entity they join already exists in the model.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;

namespace PriroLin.Common.Migrations
{
    public partial class InitialMigration : Migration
    {
        /// <summary>
        /// Rolling back through here removes all six tables and every row they hold; nothing is
        /// copied elsewhere first.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // ColorItem and GalaxyInfo take part in no foreign key in the model below, so their
            // place in the drop order does not matter.
            migrationBuilder.DropTable(
                name: "ColorItem",
                schema: "main");

            migrationBuilder.DropTable(
                name: "GalaxyInfo",
                schema: "main");

            // PlanetStat holds the StarId foreign key to SystemLibrary, so it is dropped while the
            // target of that constraint still exists.
            migrationBuilder.DropTable(
                name: "PlanetStat",
                schema: "main");

            // SurveyLibrary has only a non-unique index on PlanetId and no declared foreign key,
            // so it carries no ordering rule.
            migrationBuilder.DropTable(
                name: "SurveyLibrary",
                schema: "main");

            // SystemLibrary's StarId is both its key and a foreign key to Star, which is why Star
            // is dropped last.
            migrationBuilder.DropTable(
                name: "SystemLibrary",
                schema: "main");

            migrationBuilder.DropTable(
                name: "Star",
                schema: "main");
        }

        /// <summary>
        /// Supplies the model the database matches after this migration; EF Core reads it through
        /// the migration's TargetModel as metadata and never runs it against the database.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.3-servicing-35854");

            // Red, Green and Blue are bytes, so each channel holds 0 to 255; ColorItemObjectId and
            // ColorItemObjectId2 are plain ints with no relationship declared, so the database
            // does not check them.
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

            // Flags, rates, counts and time windows keyed by a database-generated Id; no column is
            // marked required or length-limited, and no other entity references this table.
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

                // The Flight and Soft start/end pairs are DateTimeOffset, so each value keeps its
                // UTC offset; nothing in the model requires a start to precede its end.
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

            // Keyed by the string PlanetId, capped at 16 characters, rather than a generated
            // number, so callers must supply a unique id no longer than that.
            modelBuilder.Entity("PriroLin.Common.PlanetaryData.PlanetStat", b =>
            {
                b.Property<string>("PlanetId")
                    .HasMaxLength(16);

                b.Property<float>("Ammonia");

                b.Property<float>("CarbonDioxide");

                b.Property<float>("Chlorine");

                b.Property<float>("DayLength");

                // GalaxyId is a plain int with no foreign key to GalaxyInfo, so a planet can name
                // a galaxy row that does not exist.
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

                // Required and limited to one character, so a null letter does not fit the model,
                // and neither does a letter longer than one character.
                b.Property<string>("PlanetLetter")
                    .IsRequired()
                    .HasMaxLength(1);

                b.Property<float>("Pressure");

                b.Property<float>("Radius");

                b.Property<int>("StarId");

                b.Property<float>("StartLocation");

                b.Property<float>("SulfuricAcid");

                b.Property<byte>("Type");

                b.HasKey("PlanetId");

                // Non-unique index on StarId, the column the foreign key to SystemLibrary uses
                // below, so many planets may share one system.
                b.HasIndex("StarId");

                b.ToTable("PlanetStat","main");
            });

            // SurveyLibrary names a planet by the same 16-character PlanetId but without a foreign
            // key, so a row can point at a missing planet, and the non-unique index lets several
            // rows share one PlanetId.
            modelBuilder.Entity("PriroLin.Common.PlanetaryData.SurveyLibrary", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd();

                b.Property<DateTimeOffset>("LastUpdate");

                b.Property<int>("OwnerId");

                b.Property<string>("PlanetId")
                    .IsRequired()
                    .HasMaxLength(16);

                b.Property<long>("Population");

                b.HasKey("Id");

                b.HasIndex("PlanetId");

                b.ToTable("SurveyLibrary","main");
            });

            // Unlike the other int keys, Id is not marked ValueGeneratedOnAdd, so the application
            // supplies each star's id.
            modelBuilder.Entity("PriroLin.Common.StarData.Star", b =>
            {
                b.Property<int>("Id");

                b.Property<float>("Intensity");

                b.Property<float>("X");

                b.Property<float>("Y");

                b.HasKey("Id");

                b.ToTable("Star","main");
            });

            // SystemLibrary has no column but StarId, which serves as its key and as its link to
            // Star.
            modelBuilder.Entity("PriroLin.Common.StarData.SystemLibrary", b =>
            {
                b.Property<int>("StarId");

                b.HasKey("StarId");

                b.ToTable("SystemLibrary","main");
            });

            modelBuilder.Entity("PriroLin.Common.PlanetaryData.PlanetStat", b =>
            {
                // SystemLibrary gets a Planets collection; PlanetStat has no navigation back.
                // Deleting SystemLibrary row 5 cascades to every PlanetStat row whose StarId is 5.
                b.HasOne("PriroLin.Common.StarData.SystemLibrary")
                    .WithMany("Planets")
                    .HasForeignKey("StarId")
                    .OnDelete(DeleteBehavior.Cascade);
            });

            modelBuilder.Entity("PriroLin.Common.StarData.SystemLibrary", b =>
            {
                // WithMany() with no inverse means Star has no navigation to SystemLibrary; since
                // StarId is also SystemLibrary's key, at most one row can exist per star. Deleting
                // Star 5 removes SystemLibrary 5 and, through the cascade above, its planets.
                b.HasOne("PriroLin.Common.StarData.Star", "Star")
                    .WithMany()
                    .HasForeignKey("StarId")
                    .OnDelete(DeleteBehavior.Cascade);
            });
        }
    }
}
