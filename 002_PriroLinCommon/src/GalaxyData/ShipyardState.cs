/*
 * Shipyard states as bytes, from Untouched at zero to Destroyed.
 */
namespace PriroLin.Common.GalaxyData;

public enum ShipyardState : byte
{
	Untouched = 0,
	Damaged = 1,
	Destroyed = 2,
}
