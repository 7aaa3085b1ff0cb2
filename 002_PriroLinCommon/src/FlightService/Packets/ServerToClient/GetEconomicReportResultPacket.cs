/*
 * Returns a nullable string Result for the GetEconomicReportResult packet type, a single report
 * where the GetAllEconomicReportsResult packet carries all of them.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// Result is serialized at Order 0; both PacketType properties are left out, and the
/// IGenericPayload one throws NotSupportedException.
/// </summary>
[DataContract]
public record GetEconomicReportResultPacket(
	[property: DataMember(Order = 0)]
	string? Result
	) : IFlightServiceClientPayload
{
	/// <inheritdoc />
	[IgnoreDataMember]
	GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

	/// <inheritdoc />
	[IgnoreDataMember]
	public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetEconomicReportResult;
}
