/*
 * Sends a string-to-string map of starting locations to a flight-service client; the record keeps
 * the caller's dictionary, so any change to it before serialization shows up in the packet.
 */
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendStartingLocationsToClientPacket :
    IFlightServiceClientPayload
{
	public SendStartingLocationsToClientPacket(Dictionary<string,string> startLocations)
	{
		StartLocations = startLocations;
	}

	[IgnoreDataMember]
	GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

	[IgnoreDataMember]
	public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendStartingLocationsToClient;

	[DataMember(Order = 0)]
	public Dictionary<string,string> StartLocations { get; init; }
}
