/*
 * Returns a nullable string Result for the GetAllEconomicReportsResult packet type, so a receiver
 * must handle a null Result.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// Result is serialized at Order 0; record equality compares it as a string value, and the
/// IGenericPayload PacketType throws NotSupportedException.
/// </summary>
[DataContract]
public record GetAllEconomicReportsResultPacket(
	[property: DataMember(Order = 0)]
	string? Result
	) : IFlightServiceClientPayload
{
	/// <inheritdoc />
	[IgnoreDataMember]
	GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

	/// <inheritdoc />
	[IgnoreDataMember]
	public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetAllEconomicReportsResult;
}
