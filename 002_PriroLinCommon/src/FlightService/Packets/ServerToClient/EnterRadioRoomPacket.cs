/*
 * Signals the EnterRadioRoom packet type and carries no data, so its type alone conveys the
 * message.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// With no fields the data contract is empty, and any two instances compare equal as records.
/// </summary>
[DataContract]
public record EnterRadioRoomPacket : IFlightServiceClientPayload
{
	/// <inheritdoc />
	[IgnoreDataMember]
	GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

	/// <inheritdoc />
	[IgnoreDataMember]
	public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.EnterRadioRoom;
}
