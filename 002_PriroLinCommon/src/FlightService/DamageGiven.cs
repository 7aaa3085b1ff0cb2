/*
 * DamageGiven carries one damage event from a combat (how the damage was dealt, a keyed set of
 * amounts and the target's status) as a serializable data contract. DamageTaken builds its view of
 * the hit from this type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using PriroLin.Common.PlayerData;

namespace PriroLin.Common.FlightService
{
    [DataContract()]
    public sealed class DamageGiven
    {
        /// <summary>
        /// The target starts as an empty status object, so code that builds a DamageGiven by hand
        /// never finds Target null.
        /// </summary>
        public DamageGiven()
        {
            Target = new PlayerStatusOther();
        }

        /// <summary>
        /// Damage stays the empty dictionary set below, and the target is stored as given, so it
        /// may be null.
        /// </summary>
        public DamageGiven(CombatType combatType, PlayerStatusOther target)
        {
            CombatType = combatType;
            Target = target;
        }

        [DataMember(Order = 0)]
        public CombatType CombatType { get; set; }

        [DataMember(Order = 1)]
        public Dictionary<string, int> Damage { get; set; } = new Dictionary<string, int>();

        [DataMember(Order = 2)]
        public PlayerStatusOther Target { get; set; }
    }
}
