/*
 * Serialization formats as bytes, with Negotiate as the zero value next to MessagePack and Json.
 */
namespace PriroLin.Common.Networking;

public enum PacketSerializationType : byte
{
	Negotiate = 0,
	MessagePack = 1,
	Json = 2,
}
