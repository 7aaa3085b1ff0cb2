/*
 * Flight-service message that tells a client its navigation target is lost. It has no data
 * members.
 */
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using System;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendNavigationTargetLossToClientPacket()
    : IFlightServiceClientPayload
{
    /// <summary>
    /// Reading the type through IGenericPayload throws, so callers must use the flight-service
    /// PacketType below.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendNavigationTargetLossToClient;
}
