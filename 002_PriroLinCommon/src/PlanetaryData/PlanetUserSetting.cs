/*
 * Holds one planet's player-chosen settings as an entity mapped to a database table and a
 * serializable data contract. Each setter except PlanetId's routes through OnPropertyChanged, and
 * most clamp their input first. OnPropertyChanged raises PropertyChanged for the property and, for
 * labor, engineering and shipyard shares, for the matching group total as well. It then recomputes
 * derived state whether or not anyone listens. A tax rate change refreshes the bureaucrat share,
 * any other labor share change refreshes housing as the remainder up to 1.0, and trade surplus or
 * troop, missile, probe and torpedo limit changes refresh the adjusted limits.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace PriroLin.Common.PlanetaryData
{
    /// <summary>
    /// DataMember Order fixes the member order in the contract. The computed and adjusted values
    /// are marked IgnoreDataMember and are rebuilt by the Update methods instead. Table maps the
    /// class to the PlanetUserSetting table in galaxySchema.
    /// </summary>
    [DataContract]
    [Table(nameof(PlanetUserSetting), Schema = "galaxySchema")]
    public class PlanetUserSetting : IPlanetUserSetting, System.ComponentModel.INotifyPropertyChanged
    {
        #region IPlanetUserSetting Implementation

        /// <summary>
        /// Raised by OnPropertyChanged for each direct change. For grouped shares it is raised a
        /// second time with the group total's name.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The key is supplied by the application rather than generated by the database, and it
        /// starts as an empty string. Unlike the other settable properties, it raises no change
        /// notification.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [DataMember(Order = 0)]
        [Required]
        public string PlanetId { get; set; } = string.Empty;

        private int _starId;
        /// <summary>
        /// Stored as given, with no clamping; LastUpdate behaves the same way.
        /// </summary>
        [DataMember(Order = 1)]
        public int StarId
        {
            get { return _starId; }
            set
            {
                _starId = value;
                OnPropertyChanged(nameof(StarId));
            }
        }

        /// <summary>
        /// The setter does not enforce the one-character limit, and null is stored as given.
        /// MaxLength(1) only informs data annotation validation and the column mapping.
        /// </summary>
        [DataMember(Order = 2)]
        [Required, MaxLength(1)]
        public string PlanetLetter
        {
            get { return _planetLetter; }
            set
            {
                _planetLetter = value; OnPropertyChanged(nameof(PlanetLetter));
            }
        }

        private DateTimeOffset _lastUpdate;
        [DataMember(Order = 3)]
        public DateTimeOffset LastUpdate
        {
            get { return _lastUpdate; }
            set
            {
                _lastUpdate = value;
                OnPropertyChanged(nameof(LastUpdate));
            }
        }

        private float _conscriptionRate;
        /// <summary>
        /// Clamped to the fraction range 0 to 1, so 1.4 is stored as 1.0 and -0.2 as 0.
        /// </summary>
        [DataMember(Order = 4)]
        public float ConscriptionRate
        {
            get { return _conscriptionRate; }
            set
            {
                _conscriptionRate = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(ConscriptionRate));
            }
        }

        private float _taxRate;
        /// <summary>
        /// Besides the 0 to 1 clamp, setting this refreshes the bureaucrat share through
        /// OnPropertyChanged, which in turn refreshes housing. A rate of 0.4 gives a bureaucrat
        /// share of 0.1 + 0.2 = 0.3.
        /// </summary>
        [DataMember(Order = 5)]
        public float TaxRate
        {
            get { return _taxRate; }
            set
            {
                _taxRate = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(TaxRate));
            }
        }

        private int _limitImmigration;
        /// <summary>
        /// Negative values become 0. The cap here and on LimitTroops is 1,999,999,999, while food,
        /// ore and consumer goods cap at 999,999,999, and missiles, probes and torpedoes cap at
        /// 1,000,000.
        /// </summary>
        [DataMember(Order = 6)]
        public int LimitImmigration
        {
            get { return _limitImmigration; }
            set
            {
                _limitImmigration = SEMath.Clamp(value, 0, 1999999999);
                OnPropertyChanged(nameof(LimitImmigration));
            }
        }

        private int _limitFood;
        [DataMember(Order = 7)]
        public int LimitFood
        {
            get { return _limitFood; }
            set
            {
                _limitFood = SEMath.Clamp(value, 0, 999999999);
                OnPropertyChanged(nameof(LimitFood));
            }
        }

        private int _limitTroops;
        /// <summary>
        /// Changing this limit recomputes LimitTroopsAdjusted, as do LimitMissile, LimitProbe,
        /// LimitTorpedo and TradeSurplus. Immigration, food, ore and consumer goods have no
        /// adjusted form.
        /// </summary>
        [DataMember(Order = 8)]
        public int LimitTroops
        {
            get { return _limitTroops; }
            set
            {
                _limitTroops = SEMath.Clamp(value, 0, 1999999999);
                OnPropertyChanged(nameof(LimitTroops));
            }
        }

        /// <summary>
        /// Derived from LimitTroops and TradeSurplus by UpdateAdjustedLimits and not serialized. It
        /// is held as uint so the scaled value can pass int range, and no notification is raised
        /// when it changes.
        /// </summary>
        private uint _limitTroopsAdjusted;
        [IgnoreDataMember]
        public uint LimitTroopsAdjusted => _limitTroopsAdjusted;

        private int _limitOre;
        [DataMember(Order = 9)]
        public int LimitOre
        {
            get { return _limitOre; }
            set
            {
                _limitOre = SEMath.Clamp(value, 0, 999999999);
                OnPropertyChanged(nameof(LimitOre));
            }
        }

        private int _limitConsumerGood;
        [DataMember(Order = 10)]
        public int LimitConsumerGood
        {
            get { return _limitConsumerGood; }
            set
            {
                _limitConsumerGood = SEMath.Clamp(value, 0, 999999999);
                OnPropertyChanged(nameof(LimitConsumerGood));
            }
        }

        private int _limitMissile;
        [DataMember(Order = 11)]
        public int LimitMissile
        {
            get { return _limitMissile; }
            set
            {
                _limitMissile = SEMath.Clamp(value, 0, 1000000);
                OnPropertyChanged(nameof(LimitMissile));
            }
        }

        private int _limitProbe;
        [DataMember(Order = 12)]
        public int LimitProbe
        {
            get { return _limitProbe; }
            set
            {
                _limitProbe = SEMath.Clamp(value, 0, 1000000);
                OnPropertyChanged(nameof(LimitProbe));
            }
        }

        private int _limitTorpedo;
        [DataMember(Order = 13)]
        public int LimitTorpedo
        {
            get { return _limitTorpedo; }
            set
            {
                _limitTorpedo = SEMath.Clamp(value, 0, 1000000);
                OnPropertyChanged(nameof(LimitTorpedo));
            }
        }

        /// <summary>
        /// Missile, probe and torpedo counterparts of LimitTroopsAdjusted, filled by the same
        /// UpdateAdjustedLimits call.
        /// </summary>
        private uint _limitMissileAdjusted;
        [IgnoreDataMember]
        public uint LimitMissileAdjusted => _limitMissileAdjusted;

        private uint _limitProbeAdjusted;
        [IgnoreDataMember]
        public uint LimitProbeAdjusted => _limitProbeAdjusted;

        private uint _limitTorpedoAdjusted;
        [IgnoreDataMember]
        public uint LimitTorpedoAdjusted => _limitTorpedoAdjusted;

        private int _distressChannel;
        /// <summary>
        /// Only negative values are changed by this clamp, since the upper bound is int.MaxValue.
        /// </summary>
        [DataMember(Order = 14)]
        public int DistressChannel
        {
            get { return _distressChannel; }
            set
            {
                _distressChannel = SEMath.Clamp(value, 0, int.MaxValue);
                OnPropertyChanged(nameof(DistressChannel));
            }
        }

        /// <summary>
        /// Null or whitespace becomes empty, the rest is trimmed, and then it is cut to 32
        /// characters to match MaxLength(32). For example, "  New Haven  " is stored as "New
        /// Haven", and a 40-character name keeps its first 32.
        /// </summary>
        [DataMember(Order = 15)]
        [Required, MaxLength(32)]
        public string ColonyName
        {
            get { return _colonyName; }
            set
            {
                if (string.IsNullOrWhiteSpace(value)) value = string.Empty;

                // Trimming before the length cut means surrounding spaces never use up any of the
                // 32 characters.
                value = value.Trim();
                if (value.Length > 32) value = value[..32];

                _colonyName = value;
                OnPropertyChanged(nameof(ColonyName));
            }
        }

        /// <summary>
        /// Backing fields of PlanetLetter and ColonyName, declared after their properties. Both
        /// start empty, so the getters return an empty string before any assignment.
        /// </summary>
        [MaxLength(1)]
        private string _planetLetter = string.Empty;

        private string _colonyName = string.Empty;

        private int _allianceCode;
        /// <summary>
        /// Clamped to 0 through 999999.
        /// </summary>
        [DataMember(Order = 16)]
        public int AllianceCode
        {
            get { return _allianceCode; }
            set
            {
                _allianceCode = SEMath.Clamp(value, 0, 999999);
                OnPropertyChanged(nameof(AllianceCode));
            }
        }

        private float _tradeSurplus;
        /// <summary>
        /// Clamped to 0 to 10 and used as a multiplier in UpdateAdjustedLimits, so an adjusted
        /// limit can reach at most eleven times its base. Changing it recomputes all four adjusted
        /// limits.
        /// </summary>
        [DataMember(Order = 17)]
        public float TradeSurplus
        {
            get { return _tradeSurplus; }
            set
            {
                _tradeSurplus = SEMath.Clamp(value, 0.0f, 10.0f);
                OnPropertyChanged(nameof(TradeSurplus));
            }
        }

        private float _laborAssignedAg;
        /// <summary>
        /// Each labor share setter passes its value through ValidateLaborSettings, which caps it
        /// against the stored bureaucrat share, and any change then recomputes housing. TaxRate has
        /// an earlier DataMember order, so when members are set in that order, the cap already
        /// reflects the tax rate.
        /// </summary>
        [DataMember(Order = 18)]
        public float LaborAssignedAg
        {
            get { return _laborAssignedAg; }
            set
            {
                _laborAssignedAg = ValidateLaborSettings(value);
                OnPropertyChanged(nameof(LaborAssignedAg));
            }
        }

        private float _laborAssignedSv;
        [DataMember(Order = 19)]
        public float LaborAssignedSv
        {
            get { return _laborAssignedSv; }
            set
            {
                _laborAssignedSv = ValidateLaborSettings(value);
                OnPropertyChanged(nameof(LaborAssignedSv));
            }
        }

        private float _laborAssignedMi;
        [DataMember(Order = 20)]
        public float LaborAssignedMi
        {
            get { return _laborAssignedMi; }
            set
            {
                _laborAssignedMi = ValidateLaborSettings(value);
                OnPropertyChanged(nameof(LaborAssignedMi));
            }
        }

        private float _laborAssignedEng;
        [DataMember(Order = 21)]
        public float LaborAssignedEng
        {
            get { return _laborAssignedEng; }
            set
            {
                _laborAssignedEng = ValidateLaborSettings(value);
                OnPropertyChanged(nameof(LaborAssignedEng));
            }
        }

        private float _laborAssignedRd;
        [DataMember(Order = 22)]
        public float LaborAssignedRd
        {
            get { return _laborAssignedRd; }
            set
            {
                _laborAssignedRd = ValidateLaborSettings(value);
                OnPropertyChanged(nameof(LaborAssignedRd));
            }
        }

        private float _laborAssignedAr;
        [DataMember(Order = 23)]
        public float LaborAssignedAr
        {
            get { return _laborAssignedAr; }
            set
            {
                _laborAssignedAr = ValidateLaborSettings(value);
                OnPropertyChanged(nameof(LaborAssignedAr));
            }
        }

        private float _laborAssignedSy;
        [DataMember(Order = 24)]
        public float LaborAssignedSy
        {
            get { return _laborAssignedSy; }
            set
            {
                _laborAssignedSy = ValidateLaborSettings(value);
                OnPropertyChanged(nameof(LaborAssignedSy));
            }
        }

        /// <summary>
        /// Housing share, computed by UpdateHousingLabor as whatever the other shares leave of 1.0.
        /// It is read-only and not serialized.
        /// </summary>
        private float _laborAssignedHo;
        [IgnoreDataMember]
        public float LaborAssignedHo => _laborAssignedHo;

        /// <summary>
        /// Bureaucrat share, computed from the tax rate by UpdateBureaucratLabor. It is read-only,
        /// not serialized, and 0 until that method first runs.
        /// </summary>
        private float _laborAssignedBu;
        [IgnoreDataMember]
        public float LaborAssignedBu => _laborAssignedBu;

        private float _engAssignedSv;
        /// <summary>
        /// Engineering shares are each clamped to 0..1 on their own. Nothing here keeps their sum
        /// at 1.0; ValidateEngTotals only reports whether it is.
        /// </summary>
        [DataMember(Order = 25)]
        public float EngAssignedSv
        {
            get { return _engAssignedSv; }
            set
            {
                _engAssignedSv = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(EngAssignedSv));
            }
        }

        private float _engAssignedMi;
        [DataMember(Order = 26)]
        public float EngAssignedMi
        {
            get { return _engAssignedMi; }
            set
            {
                _engAssignedMi = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(EngAssignedMi));
            }
        }

        private float _engAssignedEng;
        [DataMember(Order = 27)]
        public float EngAssignedEng
        {
            get { return _engAssignedEng; }
            set
            {
                _engAssignedEng = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(EngAssignedEng));
            }
        }

        private float _engAssignedRd;
        [DataMember(Order = 28)]
        public float EngAssignedRd
        {
            get { return _engAssignedRd; }
            set
            {
                _engAssignedRd = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(EngAssignedRd));
            }
        }

        private float _engAssignedAr;
        [DataMember(Order = 29)]
        public float EngAssignedAr
        {
            get { return _engAssignedAr; }
            set
            {
                _engAssignedAr = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(EngAssignedAr));
            }
        }

        private float _engAssignedSy;
        [DataMember(Order = 30)]
        public float EngAssignedSy
        {
            get { return _engAssignedSy; }
            set
            {
                _engAssignedSy = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(EngAssignedSy));
            }
        }

        private float _syAssignedFighter;
        /// <summary>
        /// Shipyard shares follow the engineering pattern: each is clamped to 0..1, and the sum is
        /// checked by ValidateSyTotals. Any name starting with SyAssigned also raises a SyTotals
        /// notification.
        /// </summary>
        [DataMember(Order = 31)]
        public float SyAssignedFighter
        {
            get { return _syAssignedFighter; }
            set
            {
                _syAssignedFighter = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(SyAssignedFighter));
            }
        }

        private float _syAssignedGun;
        [DataMember(Order = 32)]
        public float SyAssignedGun
        {
            get { return _syAssignedGun; }
            set
            {
                _syAssignedGun = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(SyAssignedGun));
            }
        }

        private float _syAssignedShip1;
        [DataMember(Order = 33)]
        public float SyAssignedShip1
        {
            get { return _syAssignedShip1; }
            set
            {
                _syAssignedShip1 = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(SyAssignedShip1));
            }
        }

        private float _syAssignedShip2;
        [DataMember(Order = 34)]
        public float SyAssignedShip2
        {
            get { return _syAssignedShip2; }
            set
            {
                _syAssignedShip2 = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(SyAssignedShip2));
            }
        }

        private float _syAssignedShip3;
        [DataMember(Order = 35)]
        public float SyAssignedShip3
        {
            get { return _syAssignedShip3; }
            set
            {
                _syAssignedShip3 = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(SyAssignedShip3));
            }
        }

        private float _syAssignedShip4;
        [DataMember(Order = 36)]
        public float SyAssignedShip4
        {
            get { return _syAssignedShip4; }
            set
            {
                _syAssignedShip4 = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(SyAssignedShip4));
            }
        }

        private float _syAssignedShip5;
        [DataMember(Order = 37)]
        public float SyAssignedShip5
        {
            get { return _syAssignedShip5; }
            set
            {
                _syAssignedShip5 = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(SyAssignedShip5));
            }
        }

        private float _syAssignedShip6;
        [DataMember(Order = 38)]
        public float SyAssignedShip6
        {
            get { return _syAssignedShip6; }
            set
            {
                _syAssignedShip6 = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(SyAssignedShip6));
            }
        }

        private float _syAssignedShip7;
        [DataMember(Order = 39)]
        public float SyAssignedShip7
        {
            get { return _syAssignedShip7; }
            set
            {
                _syAssignedShip7 = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(SyAssignedShip7));
            }
        }

        private float _syAssignedShip8;
        [DataMember(Order = 40)]
        public float SyAssignedShip8
        {
            get { return _syAssignedShip8; }
            set
            {
                _syAssignedShip8 = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(SyAssignedShip8));
            }
        }

        private float _syAssignedShip9;
        [DataMember(Order = 41)]
        public float SyAssignedShip9
        {
            get { return _syAssignedShip9; }
            set
            {
                _syAssignedShip9 = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(SyAssignedShip9));
            }
        }

        private float _syAssignedShip10;
        [DataMember(Order = 42)]
        public float SyAssignedShip10
        {
            get { return _syAssignedShip10; }
            set
            {
                _syAssignedShip10 = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(SyAssignedShip10));
            }
        }

        private float _syAssignedShip11;
        [DataMember(Order = 43)]
        public float SyAssignedShip11
        {
            get { return _syAssignedShip11; }
            set
            {
                _syAssignedShip11 = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(SyAssignedShip11));
            }
        }

        private float _syAssignedShip12;
        [DataMember(Order = 44)]
        public float SyAssignedShip12
        {
            get { return _syAssignedShip12; }
            set
            {
                _syAssignedShip12 = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(SyAssignedShip12));
            }
        }

        private float _syAssignedShip13;
        [DataMember(Order = 45)]
        public float SyAssignedShip13
        {
            get { return _syAssignedShip13; }
            set
            {
                _syAssignedShip13 = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(SyAssignedShip13));
            }
        }

        private float _syAssignedShip14;
        [DataMember(Order = 46)]
        public float SyAssignedShip14
        {
            get { return _syAssignedShip14; }
            set
            {
                _syAssignedShip14 = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(SyAssignedShip14));
            }
        }

        private float _syAssignedShip15;
        [DataMember(Order = 47)]
        public float SyAssignedShip15
        {
            get { return _syAssignedShip15; }
            set
            {
                _syAssignedShip15 = SEMath.Clamp(value, 0.0f, 1.0f);
                OnPropertyChanged(nameof(SyAssignedShip15));
            }
        }

        /// <summary>
        /// Reading this refreshes the bureaucrat share and then housing before summing, so the
        /// getter can raise PropertyChanged. Bureaucrat comes first because housing is computed
        /// from it. For example, Ag 0.5 and Sv 0.4 at tax rate 0.4 give bureaucrat 0.3 and other
        /// shares of 1.2, so housing clamps to 0 and the total is 1.2.
        /// </summary>
        [IgnoreDataMember]
        public float LaborTotals
        {
            get
            {
                UpdateBureaucratLabor();
                UpdateHousingLabor();

                return _laborAssignedAg + _laborAssignedSv + _laborAssignedMi + _laborAssignedEng
                    + _laborAssignedAr + _laborAssignedRd + _laborAssignedSy + LaborAssignedHo
                    + LaborAssignedBu;
            }
        }

        /// <summary>
        /// Plain sum of the six engineering shares with no side effects. Setting any EngAssigned
        /// property raises a notification under this name.
        /// </summary>
        [IgnoreDataMember]
        public float EngTotals
        {
            get
            {
                return _engAssignedSv + _engAssignedMi + _engAssignedEng + _engAssignedAr + _engAssignedRd
                    + _engAssignedSy;
            }
        }

        /// <summary>
        /// Sum of the fighter and gun shares plus the fifteen ship shares.
        /// </summary>
        [IgnoreDataMember]
        public float SyTotals
        {
            get
            {
                return _syAssignedFighter + _syAssignedGun + _syAssignedShip1 + _syAssignedShip2
                    + _syAssignedShip3 + _syAssignedShip4 + _syAssignedShip5 + _syAssignedShip6
                    + _syAssignedShip7 + _syAssignedShip8 + _syAssignedShip9 + _syAssignedShip10
                    + _syAssignedShip11 + _syAssignedShip12 + _syAssignedShip13 + _syAssignedShip14
                    + _syAssignedShip15;
            }
        }

        /// <summary>
        /// Goes through LaborTotals, so checking it also refreshes the bureaucrat and housing
        /// shares. Because housing absorbs any shortfall, this fails when the other shares together
        /// exceed 1.0.
        /// </summary>
        [IgnoreDataMember]
        public bool ValidateLaborTotals
        {
            get
            {
                // Floating point sums and rounding errors prevent this from being 1.0f all the time.
                return SEMath.Equals(LaborTotals, 1.0f);
            }
        }

        [IgnoreDataMember]
        public bool ValidateEngTotals
        {
            get
            {
                return SEMath.Equals(EngTotals, 1.0f);
            }
        }

        [IgnoreDataMember]
        public bool ValidateSyTotals
        {
            get
            {
                return SEMath.Equals(SyTotals, 1.0f);
            }
        }

        [IgnoreDataMember]
        public bool ValidateRdTotals
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The &amp;&amp; chain short-circuits, so once the labor check fails the remaining groups
        /// are not evaluated.
        /// </summary>
        [IgnoreDataMember]
        public bool ValidateAllTotals
        {
            get
            {
                return ValidateLaborTotals && ValidateEngTotals && ValidateSyTotals && ValidateRdTotals;
            }
        }

        /// <summary>
        /// Sets housing to 1.0 minus every other labor share, including bureaucrat, clamped at 0
        /// below. For example, Ag 0.2, Sv 0.1, Mi 0.1, Eng 0.1 and bureaucrat 0.35 (tax 0.5) sum to
        /// 0.85 and leave 0.15. It uses the bureaucrat share as last stored.
        /// </summary>
        public void UpdateHousingLabor()
        {
            float newLaborAssignedHo = SEMath.Clamp(1.0f - (_laborAssignedAg + _laborAssignedSv + _laborAssignedMi
                + _laborAssignedEng + _laborAssignedAr + _laborAssignedRd + _laborAssignedSy
                + LaborAssignedBu), 0.0f, 100.0f);

            // An unchanged value returns early and raises nothing. The LaborAssignedHo
            // notification is excluded from the housing trigger in OnPropertyChanged, so it does
            // not call back into this method.
            if (SEMath.Equals(newLaborAssignedHo, _laborAssignedHo))
                return;

            _laborAssignedHo = newLaborAssignedHo;
            OnPropertyChanged(nameof(LaborAssignedHo));
        }

        /// <summary>
        /// Maps the clamped tax rate range 0..1 onto a bureaucrat share of 0.1..0.6.
        /// </summary>
        public void UpdateBureaucratLabor()
        { // Tax rate 0.898374 yields (0.1 + (0.898374 / 2.0)) = 0.5491870 or 54.9% Bureaucrat labor.
            float newLaborAssignedBu = 0.1f + (_taxRate / 2.0f);

            // Only a real change is stored and announced. The LaborAssignedBu name matches the
            // LaborAssigned prefix in OnPropertyChanged, so housing is recomputed next in a nested
            // call.
            if (SEMath.Equals(newLaborAssignedBu, _laborAssignedBu))
                return;

            _laborAssignedBu = newLaborAssignedBu;
            OnPropertyChanged(nameof(LaborAssignedBu));
        }

        /// <summary>
        /// Each adjusted limit is the limit plus its surplus share rounded up, where the product is
        /// computed in float, the sum in double, and the result capped at uint.MaxValue before the
        /// cast. For LimitTroops 1000 and surplus 0.25, that is 1000 + 250 = 1250; for a limit of 3
        /// and surplus 0.1, 0.3 rounds up to 1, giving 4. At the troop cap with surplus 10 the sum
        /// is near 22 billion, so the cap yields 4,294,967,295.
        /// </summary>
        public void UpdateAdjustedLimits()
        {
            _limitTroopsAdjusted = (uint)Math.Min(_limitTroops + Math.Ceiling(_limitTroops * _tradeSurplus),
                uint.MaxValue);

            _limitMissileAdjusted = (uint)Math.Min(_limitMissile + Math.Ceiling(_limitMissile * _tradeSurplus),
                uint.MaxValue);

            _limitProbeAdjusted = (uint)Math.Min(_limitProbe + Math.Ceiling(_limitProbe * _tradeSurplus),
                uint.MaxValue);

            _limitTorpedoAdjusted = (uint)Math.Min(_limitTorpedo + Math.Ceiling(_limitTorpedo * _tradeSurplus),
                uint.MaxValue);
        }

        /// <summary>
        /// MemberwiseClone copies every field shallowly, including the event's delegate, so the
        /// snapshot keeps the same PropertyChanged subscribers. Setting a property on the clone
        /// notifies them with the clone as sender.
        /// </summary>
        public IPlanetUserSetting HistoryClone()
        {
            return (IPlanetUserSetting)MemberwiseClone();
        }

        /// <summary>
        /// Works in two phases. First, only when subscribers exist, it raises the event for the
        /// name and possibly for one group total. Then, regardless of subscribers, it runs the
        /// derived updates, so derived state stays current even with no listeners.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            // Null or whitespace names become empty so the prefix checks below never see null. By
            // the INotifyPropertyChanged convention, an empty name tells handlers that all
            // properties changed.
            if (string.IsNullOrWhiteSpace(propertyName))
                propertyName = string.Empty;

            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));

                // nameof(LaborAssignedAg)[..^2] drops the last two characters, giving the prefix
                // LaborAssigned; EngAssignedSv likewise yields EngAssigned. Matching is by prefix,
                // so the housing and bureaucrat updates also announce LaborTotals.
                if (propertyName.StartsWithCaseInsensitive(nameof(LaborAssignedAg)[..^2]))
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(LaborTotals)));

                else if (propertyName.StartsWithCaseInsensitive(nameof(EngAssignedSv)[..^2]))
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(EngTotals)));

                else if (propertyName.StartsWithCaseInsensitive("SyAssigned"))
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(SyTotals)));
            }

            // A tax change refreshes the bureaucrat share. Its LaborAssignedBu notification then
            // reaches the housing check below in a nested call.
            if (propertyName == nameof(TaxRate))
                UpdateBureaucratLabor();


            // Any labor share except housing itself triggers a housing refresh. Excluding
            // LaborAssignedHo stops UpdateHousingLabor from re-entering through its own
            // notification.
            if (propertyName.StartsWithCaseInsensitive(nameof(LaborAssignedAg)[..^2]) &&
                !propertyName.EqualsCaseInsensitive(nameof(LaborAssignedHo)))
                UpdateHousingLabor();

            // Names are compared case-insensitively. Only these five inputs feed the adjusted
            // limits, so changes to other limits leave the adjusted values as they are.
            if (propertyName.EqualsCaseInsensitive(nameof(TradeSurplus)) ||
                propertyName.EqualsCaseInsensitive(nameof(LimitTroops)) ||
                propertyName.EqualsCaseInsensitive(nameof(LimitProbe)) ||
                propertyName.EqualsCaseInsensitive(nameof(LimitMissile)) ||
                propertyName.EqualsCaseInsensitive(nameof(LimitTorpedo)))
                UpdateAdjustedLimits();
        }

        #endregion // IPlanetUserSetting Implementation

        #region Private Methods Region

        /// <summary>
        /// Caps one labor share so that it plus the bureaucrat share stays within 1.0, and raises
        /// negatives to 0; the other labor shares are not considered. With tax 0.8 the bureaucrat
        /// share is 0.5, so setting Ag to 0.7 stores 0.5, and setting it to -0.1 stores 0. Before
        /// UpdateBureaucratLabor first runs, the stored bureaucrat share is 0 and the cap is 1.0.
        /// </summary>
        private float ValidateLaborSettings(float value)
        {
            if (value + LaborAssignedBu > 1.0f)
            {
                return 1.0f - LaborAssignedBu;
            }
            else if (value < 0.0f)
            {
                return 0.0f;
            }
            else
            {
                return value;
            }
        }

        #endregion // Private Methods Region
    }
}
