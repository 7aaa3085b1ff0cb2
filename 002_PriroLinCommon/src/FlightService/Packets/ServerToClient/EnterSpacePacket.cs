/*
 * Signals the EnterSpace packet type and carries no data; the contract holds no members.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// Since nothing is serialized, only the packet type tells the receiver what happened; the
/// IGenericPayload PacketType throws NotSupportedException.
/// </summary>
[DataContract]
public record EnterSpacePacket : IFlightServiceClientPayload
{
	/// <inheritdoc />
	[IgnoreDataMember]
	GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

	/// <inheritdoc />
	[IgnoreDataMember]
	public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.EnterSpace;
}
