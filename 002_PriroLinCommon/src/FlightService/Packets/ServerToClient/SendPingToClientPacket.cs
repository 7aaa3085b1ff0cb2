/*
 * Flight-service ping sent to a client. It carries a challenge string as its only serialized
 * member.
 */
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using System;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendPingToClientPacket(
    [property: DataMember(Order = 0)] string Challenge)
    : IFlightServiceClientPayload
{
    /// <summary>
    /// As in the other payloads, the generic PacketType throws, so only the flight-service
    /// PacketType is usable.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendPingToClient;
}
