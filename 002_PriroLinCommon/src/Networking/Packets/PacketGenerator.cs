/*
 * Creates packets for one payload family: from a payload and header for sending, from received
 * bytes for reading, plus headers and error-report packets; subclasses pick the concrete types.
 */
using PriroLin.Common.Networking.Packets.ClientToServer;

namespace PriroLin.Common.Networking.Packets;

public abstract class PacketGenerator<TPayload>
	where TPayload : IGenericPayload
{
	public abstract Packet<TPayload> CreatePacket(
		PacketSerializationType serialization,
		bool disableCompression,
		PacketHeader<TPayload> header,
		TPayload payload);

	public abstract Packet<TPayload> CreatePacket(
		PacketSerializationType serialization,
		byte[] packetBytes);

	public abstract PacketHeader<TPayload> CreatePacketHeader(
		TPayload payload,
		ushort uniquePacketId = 0);

	public abstract Packet<TPayload> CreateErrorReportPacket(
		PacketSerializationType serialization,
		bool disableCompression,
		SendErrorReportPacket errorReport);
}
