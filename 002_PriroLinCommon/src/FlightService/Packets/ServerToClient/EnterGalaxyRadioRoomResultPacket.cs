/*
 * Wraps one boolean Result for the EnterGalaxyRadioRoomResult flight-service client packet type; a
 * positional record, so two instances are equal when their Result values match.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// Only Result goes into the data contract, at Order 0; reading PacketType through IGenericPayload
/// throws NotSupportedException.
/// </summary>
[DataContract]
public record EnterGalaxyRadioRoomResultPacket(
	[property: DataMember(Order = 0)]
	bool Result
	) : IFlightServiceClientPayload
{
	/// <inheritdoc />
	[IgnoreDataMember]
	GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

	/// <inheritdoc />
	[IgnoreDataMember]
	public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.EnterGalaxyRadioRoomResult;
}
