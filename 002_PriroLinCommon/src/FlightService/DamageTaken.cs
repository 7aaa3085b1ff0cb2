/*
 * DamageTaken is the receiving side's record of a hit, built from a DamageGiven and a partial
 * description of who fired. It keeps the combat type and turns the keyed damage amounts into a
 * plain list of hits. AdditionalDamages is left for callers to fill.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using PriroLin.Common.PlayerData;

namespace PriroLin.Common.FlightService
{
    [DataContract()]
    public sealed class DamageTaken
    {
        /// <summary>
        /// Both lists and the source start non-null, so a hand-built instance can be read without
        /// null checks.
        /// </summary>
        public DamageTaken()
        {
            HitsTaken = new Collection<int>();
            Source = new PlayerWhoPartial();
        }

        public DamageTaken(DamageGiven damageGiven, PlayerWhoPartial source)
        {
            if (damageGiven == null)
            {
                throw new ArgumentNullException(nameof(damageGiven));
            }

            CombatType = damageGiven.CombatType;
            // Only damageGiven is checked for null, so source may be null here.
            Source = source;
            // Only the dictionary values are kept: the keys are dropped, and the hit order follows
            // the dictionary's enumeration order, so callers should not rely on it.
            HitsTaken = damageGiven.Damage.Values.ToCollection();
        }

        [DataMember(Order = 0)]
        public CombatType CombatType { get; set; }

        /// <summary>
        /// Settable, so deserializers can fill it in.
        /// </summary>
        [DataMember(Order = 1)]
        public Collection<int> HitsTaken { get; set; }

        [DataMember(Order = 2)]
        public PlayerWhoPartial Source { get; set; }

        /// <summary>
        /// Neither constructor touches this list, so it is empty unless a caller or deserializer
        /// adds to it.
        /// </summary>
        [DataMember(Order = 3)]
        public Collection<string> AdditionalDamages { get; set; } = new Collection<string>();
    }
}
