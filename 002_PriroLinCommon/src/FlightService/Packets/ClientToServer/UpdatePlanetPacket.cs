/*
 * Carries a planet user setting from the client to the flight service. Reading the generic packet
 * type throws NotSupportedException, so only the UpdatePlanet packet type can be used.
 */
using System;
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using PriroLin.Common.PlanetaryData;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record UpdatePlanetPacket([property: DataMember(Order = 0)] PlanetUserSetting PlanetUserSetting)
    : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType =>
        throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.UpdatePlanet;
}
