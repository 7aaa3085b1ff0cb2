/*
 * Pairs a typed payload with its header and the serialized header and payload bytes. Only Payload
 * is a DataMember, and every other member is marked to be ignored by serialization.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PriroLin.Common.Networking.Packets;

public interface IPacket<TPayload> where TPayload : IGenericPayload
{
	[IgnoreDataMember]
	PacketSerializationType Serialization { get; }

	[IgnoreDataMember]
	ReadOnlyCollection<Byte> PayloadBytes { get; }

	[IgnoreDataMember]
	PacketHeader<TPayload> Header { get; }

	[IgnoreDataMember]
	ReadOnlyCollection<Byte> HeaderBytes { get; }

	[IgnoreDataMember]
	int PacketSize { get; }

	[DataMember(Order = 0)]
	TPayload Payload { get; set; }
}
