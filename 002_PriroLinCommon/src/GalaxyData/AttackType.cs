/*
 * Four action kinds as bytes. Attack is zero, the default.
 */
namespace PriroLin.Common.GalaxyData;

public enum AttackType : byte
{
	Attack = 0,
	Occupy = 1,
	Establish = 2,
	Abandon = 3,
}
