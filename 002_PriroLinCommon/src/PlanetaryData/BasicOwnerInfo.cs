/*
 * Planet ownership states as bytes. Values 8 to 13 cover the same six states as 1 to 6 for an
 * imperial base, in a different order, and 7 is the base alone.
 */
namespace PriroLin.Common.PlanetaryData;

public enum BasicOwnerInfo : byte
{
	Unknown = 0,
	Unestablished = 1,
	Abandoned = 2,
	OwnedSelf = 3,
	OwnedOpen = 4,
	OwnedTeamClosed = 5,
	OwnedOther = 6,
	ImperialBase = 7,
	ImperialBaseUnestablished = 8,
	ImperialBaseSelf = 9,
	ImperialBaseOpen = 10,
	ImperialBaseTeamClosed = 11,
	ImperialBaseOther = 12,
	ImperialBaseAbandoned = 13,
}
