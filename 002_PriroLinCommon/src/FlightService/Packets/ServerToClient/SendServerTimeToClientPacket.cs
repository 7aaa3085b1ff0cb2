/*
 * Wraps a server clock reading in a data-contract record sent to a flight-service client; only
 * ServerTime is serialized, and the packet type comes from the type itself.
 */
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendServerTimeToClientPacket : IFlightServiceClientPayload
{
	public SendServerTimeToClientPacket(DateTimeOffset serverTime)
	{
		ServerTime = serverTime;
	}

	/// <summary>
	/// Reading the packet type through IGenericPayload throws, so callers must use the
	/// flight-service tag below.
	/// </summary>
	[IgnoreDataMember]
	GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

	[IgnoreDataMember]
	public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendServerTimeToClient;

	[DataMember(Order = 0)]
	public DateTimeOffset ServerTime { get; init; }
}
