/*
 * Carries one ExitToMenuReason value, Reason, for the ExitToMenu flight-service client packet
 * type.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// Reason is the only serialized member at Order 0; the PacketType properties stay out of the
/// contract, and the IGenericPayload one throws NotSupportedException.
/// </summary>
[DataContract]
public record ExitToMenuPacket(
	[property: DataMember(Order = 0)]
	ExitToMenuReason Reason
	) : IFlightServiceClientPayload
{
	/// <inheritdoc />
	[IgnoreDataMember]
	GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

	/// <inheritdoc />
	[IgnoreDataMember]
	public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.ExitToMenu;
}
