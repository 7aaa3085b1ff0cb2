/*
 * Returns a nullable string Result for the GetArchivedGalaxyScoreboardResult packet type, so
 * receivers must allow a null Result.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// Result is the sole contract member at Order 0; the PacketType properties are ignored, and
/// reading it through IGenericPayload throws NotSupportedException.
/// </summary>
[DataContract]
public record GetArchivedGalaxyScoreboardResultPacket(
	[property: DataMember(Order = 0)]
	string? Result
	) : IFlightServiceClientPayload
{
	/// <inheritdoc />
	[IgnoreDataMember]
	GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

	/// <inheritdoc />
	[IgnoreDataMember]
	public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetArchivedGalaxyScoreboardResult;
}
