/*
 * Ownership changes as bytes. Unchanged is zero, the default.
 */
namespace PriroLin.Common.GalaxyData;

public enum ColonyOwnershipState : byte
{
	Unchanged = 0,
	Surrendered = 1,
	SurrenderedAndAbandoned = 2,
	Abandoned = 3,
}
