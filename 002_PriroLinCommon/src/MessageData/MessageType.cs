/*
 * Message kinds as bytes. Normal is zero, the default.
 */
namespace PriroLin.Common.MessageData;

public enum MessageType : byte
{
	Normal = 0,
	Team = 1,
	PlanetaryAttack = 2,
	Invite = 3,
	Request = 4,
	TeamManagement = 5,
	TeamLeaderManagement = 6,
	PlanetaryRiot = 7,
}
