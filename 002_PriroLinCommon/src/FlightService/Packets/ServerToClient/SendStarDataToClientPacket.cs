/*
 * Sends star records to a flight-service client; the record holds the caller's collection, and the
 * serializer writes only StarData because both packet-type members are marked to be skipped.
 */
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using PriroLin.Common.StarData;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendStarDataToClientPacket :
    IFlightServiceClientPayload
{
	public SendStarDataToClientPacket(Collection<Star> starData)
	{
		this.StarData = starData;
	}

	/// <summary>
	/// Throws if read as a generic payload; use the flight-service PacketType instead.
	/// </summary>
	[IgnoreDataMember]
	GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

	[IgnoreDataMember]
	public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendStarDataToClient;

	[DataMember(Order = 0)]
	public Collection<Star> StarData { get; init; }
}
