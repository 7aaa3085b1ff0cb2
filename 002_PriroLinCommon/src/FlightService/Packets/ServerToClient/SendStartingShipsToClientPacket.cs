/*
 * Sends the ship configurations offered at the start to a flight-service client; it has the same
 * shape as the ship-configurations packet and differs only in its type tag, which is what lets a
 * receiver tell the two apart.
 */
using PriroLin.Common.GalaxyData;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendStartingShipsToClientPacket :
    IFlightServiceClientPayload
{
	public SendStartingShipsToClientPacket(Collection<ShipConfiguration> shipConfigurations)
	{
		ShipConfigurations = shipConfigurations;
	}

	[IgnoreDataMember]
	GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

	[IgnoreDataMember]
	public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendStartingShipsToClient;

	[DataMember(Order = 0)]
	public Collection<ShipConfiguration> ShipConfigurations { get; init; }
}
