/*
 * Wraps one boolean Result for the EnterGlobalRadioRoomResult packet type; apart from that type
 * value it has the same shape as the galaxy radio room result.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// Result is the sole contract member at Order 0; both PacketType properties are ignored, and the
/// IGenericPayload one throws NotSupportedException.
/// </summary>
[DataContract]
public record EnterGlobalRadioRoomResultPacket(
	[property: DataMember(Order = 0)]
	bool Result
	) : IFlightServiceClientPayload
{
	/// <inheritdoc />
	[IgnoreDataMember]
	GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

	/// <inheritdoc />
	[IgnoreDataMember]
	public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.EnterGlobalRadioRoomResult;
}
