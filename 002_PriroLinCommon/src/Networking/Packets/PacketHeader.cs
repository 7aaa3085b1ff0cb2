/*
 * Carries the per-packet metadata written ahead of every payload: a packet type byte, an
 * identifier and the compression method, in that data-member order. It also maps the type byte to
 * a payload class.
 */
using System;
using System.Runtime.Serialization;
using PriroLin.Common.Networking.Packets.ClientToServer;
using PriroLin.Common.Networking.Packets.ServerToClient;

namespace PriroLin.Common.Networking.Packets;

[DataContract]
public class PacketHeader<T> : IPacketHeader<T>
	where T : IGenericPayload
{
	public PacketHeader()
	{
	}

	public PacketHeader(GenericPacketType packetType, ushort uniquePacketId)
	{
		PacketType = (byte)packetType;
		UniquePacketId = uniquePacketId;
	}

	[DataMember(Order = 0)]
	public byte PacketType { get; set; }

	[DataMember(Order = 1)]
	public ushort UniquePacketId { get; set; }

	[DataMember(Order = 2)]
	public PacketCompressionMethod PayloadCompressionMethod { get; set; }

	/// <summary>
	/// Computed from PacketType and not serialized; only the three listed types resolve, and any
	/// other byte value throws on access.
	/// </summary>
	[IgnoreDataMember]
	public virtual Type PayloadType => (GenericPacketType)PacketType switch
	{
		GenericPacketType.NegotiateCommunication => typeof(NegotiateCommunicationPacket),
		GenericPacketType.SendErrorReport => typeof(SendErrorReportPacket),
		GenericPacketType.NegotiateCommunicationResult => typeof(NegotiateCommunicationResultPacket),
		_ => throw new NotSupportedException($"Unsupported Packet Type: {PacketType}"),
	};
}
