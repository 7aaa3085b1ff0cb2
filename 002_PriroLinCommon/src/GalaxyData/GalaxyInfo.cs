/*
 * Holds the full configuration of one galaxy: its identity, the four schedule dates, rule
 * switches, map size, combat and timing values, and living-standard factors. Each stored setting
 * is an explicitly ordered data member, so serializers that honour DataContract write them in a
 * fixed sequence. Derived properties marked IgnoreDataMember (ImpList, UrlName, FullWarName,
 * FullWarFileName) are computed from stored fields on every read and are never serialized. The
 * copy constructor turns any IGalaxyInfo into this concrete type, and ToString renders a
 * fixed-width, human-readable report of a subset of the settings.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using PriroLin.Common.Resources.Text;
#nullable enable

namespace PriroLin.Common.GalaxyData
{
    /// <summary>
    /// With DataContract, only properties carrying DataMember take part in serialization, and Order
    /// fixes their sequence. Order values need not be contiguous: they run 0 to 79, then
    /// MaxBufferCount uses 177. A new member should take an Order no other member uses.
    /// </summary>
    [DataContract]
    public class GalaxyInfo : IGalaxyInfo
    {
        /// <summary>
        /// The empty-string default means UrlName, FullWarName and FullWarFileName have text to
        /// work on for an instance built through a constructor, even before Name is assigned.
        /// </summary>
        [DataMember(Order = 2)]
        [DisplayName("Galaxy Name")]
        public string Name { get; set; } = string.Empty;
        [DataMember(Order = 3)]
        [DisplayName("Description")]
        public string Description { get; set; } = string.Empty;
        [DataMember(Order = 4)]
        [DisplayName("Greeting Message")]
        public string GreetingMessage { get; set; } = string.Empty;

        /// <summary>
        /// Comma-separated list of imperial base names. ImpList splits it on commas, and ToString
        /// prints it with a space after each comma, so "A,B" is shown as "A, B".
        /// </summary>
        [DataMember(Order = 12)]
        [DisplayName("Imperial Bases")]
        public string ImpListString { get; set; } = string.Empty;

        /// <summary>
        /// Leaves numbers at zero, flags false, dates at their default and strings empty, so every
        /// setting must be assigned before the instance describes a usable galaxy.
        /// </summary>
        public GalaxyInfo()
        {
        }

        /// <summary>
        /// Copies the source property by property. A property added to this class must also get a
        /// line here, or copies made through this constructor keep its default value.
        /// RatioMultiplier is virtual, so a subclass override of its setter runs during this copy,
        /// before the subclass constructor body.
        /// </summary>
        public GalaxyInfo(IGalaxyInfo galaxyInfo)
        {
            // A null source throws before anything is copied, so no half-filled instance is
            // produced.
            if (galaxyInfo == null)
            {
                // The exception carries the parameter name "galaxyInfo" so callers can see which
                // argument was null.
                throw new ArgumentNullException("galaxyInfo");
            }

            Id = galaxyInfo.Id;
            NamedWarNumber = galaxyInfo.NamedWarNumber;
            Name = galaxyInfo.Name;
            Description = galaxyInfo.Description;
            GreetingMessage = galaxyInfo.GreetingMessage;
            // ToUniversalTime keeps the same instant but sets the offset to zero, e.g. 18:00 at
            // +02:00 becomes 16:00 at +00:00. All four schedule dates in a copy therefore share a
            // UTC offset, while values given straight to the setters keep whatever offset they
            // carry.
            SoftStart = galaxyInfo.SoftStart.ToUniversalTime();
            FlightStart = galaxyInfo.FlightStart.ToUniversalTime();
            FlightEnd = galaxyInfo.FlightEnd.ToUniversalTime();
            SoftEnd = galaxyInfo.SoftEnd.ToUniversalTime();
            ByInviteOnly = galaxyInfo.ByInviteOnly;
            ManagedTeams = galaxyInfo.ManagedTeams;
            IsTrainingGalaxy = galaxyInfo.IsTrainingGalaxy;
            ImpListString = galaxyInfo.ImpListString;
            NumberOfStars = galaxyInfo.NumberOfStars;
            MaxPlanetsPerSystem = galaxyInfo.MaxPlanetsPerSystem;
            GalaxyWidthHeight = galaxyInfo.GalaxyWidthHeight;
            ProvinceBase = galaxyInfo.ProvinceBase;
            WormholePairs = galaxyInfo.WormholePairs;
            MaxTeamSize = galaxyInfo.MaxTeamSize;
            MaxPlanetsPerPlayer = galaxyInfo.MaxPlanetsPerPlayer;
            PlanetsToScore = galaxyInfo.PlanetsToScore;
            MaxTraShipsForFactor = galaxyInfo.MaxTraShipsForFactor;
            MaxTraEffectiveFactor = galaxyInfo.MaxTraEffectiveFactor;
            NumberOfRadioChannels = galaxyInfo.NumberOfRadioChannels;
            MaxRadioChannelNumber = galaxyInfo.MaxRadioChannelNumber;
            AllowPlanetAttacks = galaxyInfo.AllowPlanetAttacks;
            AllowCombat = galaxyInfo.AllowCombat;
            AllowImpAttacks = galaxyInfo.AllowImpAttacks;
            AllowImpCombat = galaxyInfo.AllowImpCombat;
            AllowImpBases = galaxyInfo.AllowImpBases;
            AllowTeamCombat = galaxyInfo.AllowTeamCombat;
            AllowTeamCombatScoring = galaxyInfo.AllowTeamCombatScoring;
            AllowTeamBaseAttacks = galaxyInfo.AllowTeamBaseAttacks;
            AllowFreeResources = galaxyInfo.AllowFreeResources;
            AllowTradeTroops = galaxyInfo.AllowTradeTroops;
            AllowAllianceDrops = galaxyInfo.AllowAllianceDrops;
            AllPlanetsGrow = galaxyInfo.AllPlanetsGrow;
            TroopsPerFighterATT = galaxyInfo.TroopsPerFighterATT;
            TroopsPerFighterOCC = galaxyInfo.TroopsPerFighterOCC;
            TroopsPerGun = galaxyInfo.TroopsPerGun;
            GunsKilledPerFighter = galaxyInfo.GunsKilledPerFighter;
            GunToFighterRatioForReturns = galaxyInfo.GunToFighterRatioForReturns;
            TroopStrafeDefaultReturn = galaxyInfo.TroopStrafeDefaultReturn;
            TroopStrafeMaxTraReturnChange = galaxyInfo.TroopStrafeMaxTraReturnChange;
            TroopStrafeTroopsKilledPerFighter = galaxyInfo.TroopStrafeTroopsKilledPerFighter;
            TroopStrafeRandomness = galaxyInfo.TroopStrafeRandomness;
            ScoringGunKill = galaxyInfo.ScoringGunKill;
            ScoringTroopAttackKill = galaxyInfo.ScoringTroopAttackKill;
            ScoringTroopOccupyKill = galaxyInfo.ScoringTroopOccupyKill;
            RatioMultiplier = galaxyInfo.RatioMultiplier;
            FlightUpdateRate = galaxyInfo.FlightUpdateRate;
            CommandProcessRate = galaxyInfo.CommandProcessRate;
            LaserFalloffDistance = galaxyInfo.LaserFalloffDistance;
            TorpedoFalloffDistance = galaxyInfo.TorpedoFalloffDistance;
            LaserRechargeTime = galaxyInfo.LaserRechargeTime;
            DrydockRepairTime = galaxyInfo.DrydockRepairTime;
            CombatTimer = galaxyInfo.CombatTimer;
            PlanetaryAttackTime = galaxyInfo.PlanetaryAttackTime;
            PlanetaryOccupyTime = galaxyInfo.PlanetaryOccupyTime;
            StarEntranceDistance = galaxyInfo.StarEntranceDistance;
            StarExitUnsafeDistance = galaxyInfo.StarExitUnsafeDistance;
            StarExitSafeDistance = galaxyInfo.StarExitSafeDistance;
            StarspaceCenter = galaxyInfo.StarspaceCenter;
            StarspaceSlingDistance = galaxyInfo.StarspaceSlingDistance;
            HoUsedPerCivilian = galaxyInfo.HoUsedPerCivilian;
            HoUsedPerTroop = galaxyInfo.HoUsedPerTroop;
            SOLTroopToCivilianRate = galaxyInfo.SOLTroopToCivilianRate;
            SOLFactorHy = galaxyInfo.SOLFactorHy;
            SOLFactorAg = galaxyInfo.SOLFactorAg;
            SOLFactorSv = galaxyInfo.SOLFactorSv;
            SOLFactorMi = galaxyInfo.SOLFactorMi;
            SOLFactorEng = galaxyInfo.SOLFactorEng;
            SOLFactorRd = galaxyInfo.SOLFactorRd;
            SOLFactorAr = galaxyInfo.SOLFactorAr;
            SOLFactorSy = galaxyInfo.SOLFactorSy;
            SOLFactorHo = galaxyInfo.SOLFactorHo;
            SOLFactorBu = galaxyInfo.SOLFactorBu;
            SOLFactorUe = galaxyInfo.SOLFactorUe;
            AllowMultipleAccounts = galaxyInfo.AllowMultipleAccounts;
            MaxTotalAccounts = galaxyInfo.MaxTotalAccounts;
            MaxBufferCount = galaxyInfo.MaxBufferCount;
        }


        /// <summary>
        /// Order 0 makes the id the first element written, with NamedWarNumber and then the text
        /// fields after it.
        /// </summary>
        [DataMember(Order = 0)]
        [DisplayName("Galaxy Unique Id")]
        public int Id { get; set; }
        [DataMember(Order = 1)]
        [DisplayName("War Number")]
        public int NamedWarNumber { get; set; }
        /// <summary>
        /// These four dates are not checked against one another. Nothing here requires SoftStart,
        /// FlightStart, FlightEnd and SoftEnd to be in order.
        /// </summary>
        [DataMember(Order = 5)]
        [DisplayName("Soft Start")]
        public DateTimeOffset SoftStart { get; set; }
        [DataMember(Order = 6)]
        [DisplayName("Flight Start")]
        public DateTimeOffset FlightStart { get; set; }
        [DataMember(Order = 7)]
        [DisplayName("Flight End")]
        public DateTimeOffset FlightEnd { get; set; }
        [DataMember(Order = 8)]
        [DisplayName("Soft End")]
        public DateTimeOffset SoftEnd { get; set; }
        [DataMember(Order = 9)]
        [DisplayName("By Invite Only")]
        public bool ByInviteOnly { get; set; }
        [DataMember(Order = 10)]
        [DisplayName("Managed Teams")]
        public bool ManagedTeams { get; set; }
        [DataMember(Order = 11)]
        [DisplayName("Training Galaxy")]
        public bool IsTrainingGalaxy { get; set; }
        /// <summary>
        /// Rebuilt from ImpListString on every read. RemoveEmptyEntries drops empty pieces, so
        /// "A,,B," gives two entries and an empty string gives none. Pieces are not trimmed, so "A,
        /// B" yields "A" and " B".
        /// </summary>
        [IgnoreDataMember]
        [DisplayName("Imperial Bases")]
        public Collection<string> ImpList => ImpListString.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToCollection();
        [DataMember(Order = 13)]
        [DisplayName("Number of Stars")]
        public int NumberOfStars { get; set; }
        [DataMember(Order = 14)]
        [DisplayName("Maximum Planets Per System")]
        public int MaxPlanetsPerSystem { get; set; }
        /// <summary>
        /// One value serves as both width and height; ToString prints 500 as "500 x 500 LY".
        /// </summary>
        [DataMember(Order = 15)]
        [DisplayName("Galaxy Dimensions")]
        public int GalaxyWidthHeight { get; set; }
        /// <summary>
        /// ToString reports the province count as the square of this value through Math.Pow, so 4
        /// is shown as 16.
        /// </summary>
        [DataMember(Order = 16)]
        [DisplayName("Province Base")]
        public int ProvinceBase { get; set; }
        [DataMember(Order = 17)]
        [DisplayName("Wormhole Pairs")]
        public int WormholePairs { get; set; }
        [DataMember(Order = 18)]
        [DisplayName("Maximum Team Size")]
        public int MaxTeamSize { get; set; }
        [DataMember(Order = 19)]
        [DisplayName("Maximum Planets Per Player")]
        public int MaxPlanetsPerPlayer { get; set; }
        [DataMember(Order = 20)]
        [DisplayName("Scoring Planets Per Player")]
        public int PlanetsToScore { get; set; }
        [DataMember(Order = 21)]
        [DisplayName("Maximum Ships Toward TRA Factor")]
        public int MaxTraShipsForFactor { get; set; }
        [DataMember(Order = 22)]
        [DisplayName("Maximum Effective TRA Factor")]
        public float MaxTraEffectiveFactor { get; set; }
        [DataMember(Order = 23)]
        [DisplayName("Number of Radio Channels")]
        public int NumberOfRadioChannels { get; set; }
        /// <summary>
        /// ToString presents channels as the range 1 to this value, e.g. "1 - 99" for 99.
        /// </summary>
        [DataMember(Order = 24)]
        [DisplayName("Maximum Radio Channel Number")]
        public int MaxRadioChannelNumber { get; set; }
        [DataMember(Order = 25)]
        [DisplayName("Allow Planet Attacks")]
        public bool AllowPlanetAttacks { get; set; }
        [DataMember(Order = 26)]
        [DisplayName("Allow Combat")]
        public bool AllowCombat { get; set; }
        [DataMember(Order = 27)]
        [DisplayName("Allow Imperial Attacks")]
        public bool AllowImpAttacks { get; set; }
        [DataMember(Order = 28)]
        [DisplayName("Allow Imperial Combat")]
        public bool AllowImpCombat { get; set; }
        [DataMember(Order = 29)]
        [DisplayName("Allow Imperial Bases")]
        public bool AllowImpBases { get; set; }
        [DataMember(Order = 30)]
        [DisplayName("Allow Team Combat")]
        public bool AllowTeamCombat { get; set; }
        [DataMember(Order = 31)]
        [DisplayName("Allow Team Combat Scoring")]
        public bool AllowTeamCombatScoring { get; set; }
        [DataMember(Order = 32)]
        [DisplayName("Allow Team Base Attacks")]
        public bool AllowTeamBaseAttacks { get; set; }
        [DataMember(Order = 33)]
        [DisplayName("Allow Free Resources")]
        public bool AllowFreeResources { get; set; }
        [DataMember(Order = 34)]
        [DisplayName("Allow Troops For Trading")]
        public bool AllowTradeTroops { get; set; }
        [DataMember(Order = 35)]
        [DisplayName("Allow Alliance Resource Drops")]
        public bool AllowAllianceDrops { get; set; }
        [DataMember(Order = 36)]
        [DisplayName("All Planets Grow")]
        public bool AllPlanetsGrow { get; set; }
        [DataMember(Order = 37)]
        public int TroopsPerFighterATT { get; set; }
        [DataMember(Order = 38)]
        public int TroopsPerFighterOCC { get; set; }
        [DataMember(Order = 39)]
        public int TroopsPerGun { get; set; }
        [DataMember(Order = 40)]
        [DisplayName("Guns Killed Per Fighter")]
        public float GunsKilledPerFighter { get; set; }
        [DataMember(Order = 41)]
        [DisplayName("Gun to Fighter Ratio For Returns")]
        public float GunToFighterRatioForReturns { get; set; }
        [DataMember(Order = 42)]
        public float TroopStrafeDefaultReturn { get; set; }
        [DataMember(Order = 43)]
        public float TroopStrafeMaxTraReturnChange { get; set; }
        [DataMember(Order = 44)]
        public float TroopStrafeTroopsKilledPerFighter { get; set; }
        [DataMember(Order = 45)]
        public float TroopStrafeRandomness { get; set; }
        [DataMember(Order = 46)]
        public float ScoringGunKill { get; set; }
        [DataMember(Order = 47)]
        public float ScoringTroopAttackKill { get; set; }
        [DataMember(Order = 48)]
        public float ScoringTroopOccupyKill { get; set; }
        /// <summary>
        /// ToString shows this value followed by "x Real Time", e.g. 2 as "2x Real Time".
        /// </summary>
        [DataMember(Order = 49)]
        [DisplayName("Speed Ratio Multiplier")]
        public virtual float RatioMultiplier { get; set; }
        [DataMember(Order = 50)]
        [DisplayName("Flight Update Rate")]
        public float FlightUpdateRate { get; set; }
        [DataMember(Order = 51)]
        [DisplayName("Command Process Rate")]
        public float CommandProcessRate { get; set; }
        [DataMember(Order = 52)]
        [DisplayName("Laser Fall-off Distance")]
        public float LaserFalloffDistance { get; set; }
        [DataMember(Order = 53)]
        [DisplayName("Torpedo Fall-off Distance")]
        public float TorpedoFalloffDistance { get; set; }
        [DataMember(Order = 54)]
        [DisplayName("Laser Recharge Time")]
        public float LaserRechargeTime { get; set; }
        [DataMember(Order = 55)]
        [DisplayName("Drydock Repair Time")]
        public float DrydockRepairTime { get; set; }
        [DataMember(Order = 56)]
        [DisplayName("Combat Timer Expiration")]
        public int CombatTimer { get; set; }
        [DataMember(Order = 57)]
        public float PlanetaryAttackTime { get; set; }
        [DataMember(Order = 58)]
        public float PlanetaryOccupyTime { get; set; }
        [DataMember(Order = 59)]
        public float StarEntranceDistance { get; set; }
        [DataMember(Order = 60)]
        public float StarExitUnsafeDistance { get; set; }
        [DataMember(Order = 61)]
        public float StarExitSafeDistance { get; set; }
        [DataMember(Order = 62)]
        public float StarspaceCenter { get; set; }
        [DataMember(Order = 63)]
        public float StarspaceSlingDistance { get; set; }
        /// <summary>
        /// Replaces only spaces with hyphens. "Andromeda Prime" becomes "Andromeda-Prime", and
        /// every other character is left as it is.
        /// </summary>
        [IgnoreDataMember]
        [DisplayName("URL Name")]
        public string UrlName => Name.Replace(' ', '-');
        /// <summary>
        /// Joins Name, whatever text Strings.War returns, and NamedWarNumber, separated by single
        /// spaces.
        /// </summary>
        [IgnoreDataMember]
        public string FullWarName => $"{Name} {Strings.War} {NamedWarNumber}";
        /// <summary>
        /// Replaces every space with an underscore, including spaces inside Name and inside the
        /// Strings.War text. Name "Andromeda Prime" with war 3 gives "Andromeda_Prime_", then the
        /// war text, then "_3".
        /// </summary>
        [IgnoreDataMember]
        public string FullWarFileName => FullWarName.Replace(' ', '_');
        [DataMember(Order = 64)]
        public float HoUsedPerCivilian { get; set; }
        [DataMember(Order = 65)]
        public float HoUsedPerTroop { get; set; }
        [DataMember(Order = 66)]
        public float SOLTroopToCivilianRate { get; set; }
        [DataMember(Order = 67)]
        public float SOLFactorHy { get; set; }
        [DataMember(Order = 68)]
        public float SOLFactorAg { get; set; }
        [DataMember(Order = 69)]
        public float SOLFactorSv { get; set; }
        [DataMember(Order = 70)]
        public float SOLFactorMi { get; set; }
        [DataMember(Order = 71)]
        public float SOLFactorEng { get; set; }
        [DataMember(Order = 72)]
        public float SOLFactorRd { get; set; }
        [DataMember(Order = 73)]
        public float SOLFactorAr { get; set; }
        [DataMember(Order = 74)]
        public float SOLFactorSy { get; set; }
        [DataMember(Order = 75)]
        public float SOLFactorHo { get; set; }
        [DataMember(Order = 76)]
        public float SOLFactorBu { get; set; }
        [DataMember(Order = 77)]
        public float SOLFactorUe { get; set; }

        /// <summary>
        /// When true, ToString adds an accounts-per-player line based on MaxTotalAccounts.
        /// </summary>
        [DataMember(Order = 78)] public bool AllowMultipleAccounts { get; set; }
        /// <summary>
        /// int.MaxValue is treated as "no limit" and printed as "Unlimited" in ToString. Any other
        /// value is printed as a number.
        /// </summary>
        [DataMember(Order = 79)] public int MaxTotalAccounts { get; set; }

        /// <summary>
        /// This Order sits well above the rest. The only requirement is that it stays unique and
        /// that its position relative to the others does not change.
        /// </summary>
        [DataMember(Order = 177)] public int MaxBufferCount { get; set; }

        /// <summary>
        /// Builds the report in a single StringBuilder chain. Each label is left-aligned and padded
        /// to 28 characters by "{0,-28}", followed by one space and then the value, so values line
        /// up in one column. Labels of 28 characters or more are not cut. Only some settings
        /// appear: GreetingMessage, the strafe, scoring, fall-off, recharge, repair, timer and
        /// living-standard values are not printed.
        /// </summary>
        public override string ToString()
        {
            var b = new System.Text.StringBuilder();
            // Number formats follow the current culture. "{0:0.0}" always prints one decimal place
            // (3 becomes "3.0"). "{0:#,##0.00}" groups thousands and keeps two decimal places
            // (1234.5 becomes "1,234.50" under a culture that uses commas). "{0:0.0#}" prints one
            // or two decimal places (2 becomes "2.0", 1.25 stays "1.25"). The MaxBufferCount value
            // is not followed by a line break, so the next AppendLine ends that line, the second
            // one adds a blank line, and then "Rules:" starts the flag section. Booleans are
            // printed through ToYesNoString, and dates through ToLocalFullString.
            b.AppendFormat("{0,-28}", "Galaxy Unique ID:").Append(' ').Append(Id).AppendLine()
                .AppendFormat("{0,-28}", "Galaxy Name:").Append(' ').AppendLine(Name)
                .AppendFormat("{0,-28}", "Galaxy War Number:").Append(' ').Append(NamedWarNumber).AppendLine()
                .AppendFormat("{0,-28}", "Galaxy Description:").Append(' ').AppendLine(Description)
                .AppendLine()
                .AppendFormat("{0,-28}", "Soft Open Date:").Append(' ').AppendLine(SoftStart.ToLocalFullString())
                .AppendFormat("{0,-28}", "Flight Open Date:").Append(' ').AppendLine(FlightStart.ToLocalFullString())
                .AppendFormat("{0,-28}", "Flight End Date:").Append(' ').AppendLine(FlightEnd.ToLocalFullString())
                .AppendFormat("{0,-28}", "Soft End Date:").Append(' ').AppendLine(SoftEnd.ToLocalFullString())
                .AppendLine()
                .AppendFormat("{0,-28}", "Imperial Bases:").Append(' ').AppendLine(ImpListString.Replace(",", ", "))
                .AppendFormat("{0,-28}", "Acceleration Speed:").Append(' ').Append(RatioMultiplier).AppendLine("x Real Time")
                .AppendFormat("{0,-28}", "Number of Stars:").Append(' ').Append(NumberOfStars).AppendLine()
                .AppendFormat("{0,-28}", "Maximum Planets Per System:").Append(' ').Append(MaxPlanetsPerSystem).AppendLine()
                .AppendFormat("{0,-28}", "Galaxy Dimensions").Append(' ').Append(GalaxyWidthHeight).Append(" x ").Append(GalaxyWidthHeight).AppendLine(" LY")
                .AppendFormat("{0,-28}", "Number of Provinces:").Append(' ').Append(Math.Pow(ProvinceBase, 2)).AppendLine()
                .AppendFormat("{0,-28}", "Wormhole Pairs:").Append(' ').Append(WormholePairs).AppendLine()
                .AppendFormat("{0,-28}", "Maximum Team Size:").Append(' ').Append(MaxTeamSize).AppendLine()
                .AppendFormat("{0,-28}", "Maximum Planets Per Player:").Append(' ').Append(MaxPlanetsPerPlayer).AppendLine()
                .AppendFormat("{0,-28}", "Scoring Planets Per Player:").Append(' ').Append(PlanetsToScore).AppendLine()
                .AppendFormat("{0,-28}", "Number of Radio Channels:").Append(' ').Append(NumberOfRadioChannels).AppendLine()
                .AppendFormat("{0,-28}", "Radio Channel Range:").Append(" 1 - ").Append(MaxRadioChannelNumber).AppendLine()
                .AppendFormat("{0,-28}", "Troops Per Fighter (ATT):").Append(' ').Append(TroopsPerFighterATT).AppendLine()
                .AppendFormat("{0,-28}", "Troops Per Fighter (OCC):").Append(' ').Append(TroopsPerFighterOCC).AppendLine()
                .AppendFormat("{0,-28}", "Troops Per Gun:").Append(' ').Append(TroopsPerGun).AppendLine()
                .AppendFormat("{0,-28}", "Guns Killed Per Fighter:").Append(' ').Append(GunsKilledPerFighter).AppendLine()
                .AppendFormat("{0,-28}", "Blackhole Ratio:").Append(' ').Append(GunToFighterRatioForReturns).AppendLine(":1")
                .AppendFormat("{0,-28}", "Star Entrance Distance:").Append(' ').AppendFormat("{0:0.0}", StarEntranceDistance).AppendLine(" AU")
                .AppendFormat("{0,-28}", "Star Exit Chance Range:").Append(' ').AppendFormat("{0:0.0}", StarExitUnsafeDistance).Append('-').AppendFormat("{0:0.0}", StarExitSafeDistance).AppendLine(" AU")
                .AppendFormat("{0,-28}", "Flight Update Rate:").Append(' ').AppendFormat("{0:0.00}", FlightUpdateRate).AppendLine("ms")
                .AppendFormat("{0,-28}", "Command Process Rate:").Append(' ').AppendFormat("{0:#,##0.00}", CommandProcessRate).AppendLine("ms")
                .AppendFormat("{0,-28}", "Maximum Buffer Count:").Append(' ').Append(MaxBufferCount)
                .AppendLine().AppendLine().AppendLine("Rules:")
                .AppendFormat("{0,-28}", "Training Galaxy:").Append(' ').AppendLine(IsTrainingGalaxy.ToYesNoString())
                .AppendFormat("{0,-28}", "Invite Only:").Append(' ').AppendLine(ByInviteOnly.ToYesNoString())
                .AppendFormat("{0,-28}", "Managed Teams:").Append(' ').AppendLine(ManagedTeams.ToYesNoString())
                .AppendFormat("{0,-28}", "Planet Attacks Allowed:").Append(' ').AppendLine(AllowPlanetAttacks.ToYesNoString())
                .AppendFormat("{0,-28}", "Combat Allowed:").Append(' ').AppendLine(AllowCombat.ToYesNoString())
                .AppendFormat("{0,-28}", "Max TRA Ships Toward Factor:").Append(' ').Append(MaxTraShipsForFactor).AppendLine()
                .AppendFormat("{0,-28}", "Max Effective TRA Factor:").Append(' ').AppendFormat("{0:0.0#}", MaxTraEffectiveFactor).AppendLine()
                .AppendFormat("{0,-28}", "Imperial Attacks Allowed:").Append(' ').AppendLine(AllowImpAttacks.ToYesNoString())
                .AppendFormat("{0,-28}", "Imperial Combat Allowed:").Append(' ').AppendLine(AllowImpCombat.ToYesNoString())
                .AppendFormat("{0,-28}", "Imperial Bases Allowed:").Append(' ').AppendLine(AllowImpBases.ToYesNoString())
                .AppendFormat("{0,-28}", "Team Combat Allowed:").Append(' ').AppendLine(AllowTeamCombat.ToYesNoString())
                .AppendFormat("{0,-28}", "Team Combat Scoring Allowed:").Append(' ').AppendLine(AllowTeamCombatScoring.ToYesNoString())
                .AppendFormat("{0,-28}", "Team Base Attacks Allowed:").Append(' ').AppendLine(AllowTeamBaseAttacks.ToYesNoString())
                .AppendFormat("{0,-28}", "Troops Trade Allowed:").Append(' ').AppendLine(AllowTradeTroops.ToYesNoString())
                .AppendFormat("{0,-28}", "Alliance Drops Allowed:").Append(' ').AppendLine(AllowAllianceDrops.ToYesNoString())
                .AppendFormat("{0,-28}", "Unestablished Planets Grow:").Append(' ').AppendLine(AllPlanetsGrow.ToYesNoString())
                .AppendFormat("{0,-28}", "Mules Allowed:").Append(' ').AppendLine(AllowMultipleAccounts.ToYesNoString());
            // Added after the chain because it depends on a condition. When multiple accounts are
            // not allowed, the report ends at the "Mules Allowed:" line.
            if (AllowMultipleAccounts)
                b.AppendFormat("{0,-28}", "Max Accounts Per Player:").Append(' ').AppendLine(MaxTotalAccounts == int.MaxValue ? "Unlimited" : MaxTotalAccounts.ToString());
            // The result ends with a line break because every branch of the report finishes with
            // AppendLine.
            return b.ToString();
        }
    }
}
