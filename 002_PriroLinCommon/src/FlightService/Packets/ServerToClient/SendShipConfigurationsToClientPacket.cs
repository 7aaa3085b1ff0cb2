/*
 * Carries a list of ship configurations from the server to a flight-service client in a
 * data-contract record; the constructor stores the caller's collection reference without copying
 * it or checking for null, and only that collection is serialized.
 */
using PriroLin.Common.GalaxyData;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendShipConfigurationsToClientPacket :
    IFlightServiceClientPayload
{
	public SendShipConfigurationsToClientPacket(Collection<ShipConfiguration> galaxyShipConfigurations)
	{
		GalaxyShipConfigurations = galaxyShipConfigurations;
	}

	[IgnoreDataMember]
	GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

	[IgnoreDataMember]
	public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendShipConfigurationsToClient;

	/// <summary>
	/// Record equality compares this collection by reference, not by its contents.
	/// </summary>
	[DataMember(Order = 0)]
	public Collection<ShipConfiguration> GalaxyShipConfigurations { get; init; }
}
