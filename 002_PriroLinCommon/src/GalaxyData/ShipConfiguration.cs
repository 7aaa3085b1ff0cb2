/*
 * ShipConfiguration describes one ship class's limits and rules. It serves both as a data contract
 * and as an Entity Framework row in galaxySchema.ShipConfiguration. Most values map directly to
 * columns. Torpedo bays are the exception: they serialize as a list of integers, but the database
 * stores them in one comma-joined text column through TorpedoBaysString, which converts in both
 * directions. IsFree is computed from FreeAfter on each read and is neither stored nor serialized.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using PriroLin.Common.FlightService;

namespace PriroLin.Common.GalaxyData
{
    [DataContract()]
    [Table("ShipConfiguration", Schema = "galaxySchema")]
    public class ShipConfiguration
    {
        [DataMember(Order = 0)]
        public int Id { get; set; }

        [DataMember(Order = 1)]
        public int ShipyardShipId { get; set; }

        [DataMember(Order = 2)]
        public bool Active { get; set; }

        [DataMember(Order = 3)]
        public ShipBaselineClass Class { get; set; }

        [DataMember(Order = 4)]
        public DateTimeOffset? FreeAfter { get; set; }

        /// <summary>
        /// A null FreeAfter means never free. Otherwise the ship counts as free once the current
        /// time reaches FreeAfter. DateTimeOffset comparison is by instant, so the offset stored
        /// with FreeAfter does not change the result.
        /// </summary>
        [IgnoreDataMember()]
        [NotMapped()]
        public bool IsFree
        {
            get
            {
                // The property is read once into a local, so the null check and the comparison use
                // the same value.
                var freeAfter = FreeAfter;
                if (freeAfter == null)
                {
                    return false;
                }

                return DateTimeOffset.UtcNow >= freeAfter;
            }
        }

        /// <summary>
        /// MaxLength limits the column and validation to 4 characters, and LongName below to 24.
        /// Neither setter checks the length.
        /// </summary>
        [DataMember(Order = 5)]
        [MaxLength(length: 4)]
        public string ShortName { get; set; } = string.Empty;

        [DataMember(Order = 6)]
        [MaxLength(length: 24)]
        public string LongName { get; set; } = string.Empty;

        [DataMember(Order = 7)]
        public float WarpAccelerationRate { get; set; }

        [DataMember(Order = 8)]
        public float ImpulseAccelerationRate { get; set; }


        /// <summary>
        /// Bays are persisted only through this string. For example, [1, 3, 5] becomes "1,3,5", and
        /// a null list becomes "".
        /// </summary>
        [IgnoreDataMember()]
        [Column("TorpedoBays")]
        public string TorpedoBaysString
        {
            get
            {
                return string.Join(",", TorpedoBays ?? new Collection<int>());
            }
            set
            {
                // Blank entries are dropped, so "1,,3" reads as [1, 3] and "" reads as an empty
                // list. int.Parse accepts surrounding spaces but throws on any non-numeric entry.
                // A null value throws before any parsing.
                TorpedoBays = value.Split(',')
                    .Where(t => !string.IsNullOrWhiteSpace(t))
                    .Select(int.Parse).ToCollection();
            }
        }

        /// <summary>
        /// NotMapped keeps this list out of the table; it is filled whenever EF sets
        /// TorpedoBaysString.
        /// </summary>
        [DataMember(Order = 9)]
        [NotMapped()]
        public Collection<int> TorpedoBays { get; set; } = new Collection<int>();

        [DataMember(Order = 10)]
        public int MaxHullSize { get; set; }

        [DataMember(Order = 11)]
        public int MaxEnergy { get; set; }

        [DataMember(Order = 12)]
        public float MaxWarp { get; set; }

        [DataMember(Order = 13)]
        public float MaxImpulse { get; set; }

        [DataMember(Order = 14)]
        public int MaxTorpedo { get; set; }

        [DataMember(Order = 15)]
        public int MaxMissile { get; set; }

        [DataMember(Order = 16)]
        public int MaxProbe { get; set; }

        [DataMember(Order = 17)]
        public int MaxShieldFore { get; set; }

        [DataMember(Order = 18)]
        public int MaxShieldAft { get; set; }

        [DataMember(Order = 19)]
        public int MaxLaserFore { get; set; }

        [DataMember(Order = 20)]
        public int MaxLaserAft { get; set; }

        [DataMember(Order = 21)]
        public int MaxSalvo { get; set; }

        [DataMember(Order = 22)]
        public int MissileLoadCapacity { get; set; }

        [DataMember(Order = 23)]
        public int MaxTroop { get; set; }

        [DataMember(Order = 24)]
        public int MaxFighter { get; set; }

        [DataMember(Order = 25)]
        public int MaxGun { get; set; }

        [DataMember(Order = 26)]
        public int MaxRedline { get; set; }

        [DataMember(Order = 27)]
        public int NormalizedTemperature { get; set; }

        [DataMember(Order = 28)]
        public int MaxTemperature { get; set; }

        [DataMember(Order = 29)]
        public int MaxTorpedoRange { get; set; }

        [DataMember(Order = 30)]
        public int MaxTorpedoDamage { get; set; }

        [DataMember(Order = 31)]
        public int MinTorpedoDamage { get; set; }

        [DataMember(Order = 32)]
        public int MaxLaserRange { get; set; }

        [DataMember(Order = 33)]
        public int MaxSystemShipDetectionRange { get; set; }

        [DataMember(Order = 34)]
        public bool CanAttackPlanets { get; set; }

        [DataMember(Order = 35)]
        public int CloakingDistance { get; set; }

        [DataMember(Order = 36)]
        public int VisDist1 { get; set; }

        [DataMember(Order = 37)]
        public int VisDist2 { get; set; }

        [DataMember(Order = 38)]
        public int VisDist3 { get; set; }

        [DataMember(Order = 39)]
        public int CombatValue { get; set; }
    }
}
