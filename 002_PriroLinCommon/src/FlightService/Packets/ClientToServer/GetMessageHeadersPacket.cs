/*
 * A request with no parameters whose meaning rests only on its GetMessageHeaders type.
 */
using System;
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record GetMessageHeadersPacket : IFlightServiceClientPayload
{
    /// <summary>
    /// This generic-type view throws NotSupportedException when read; use the flight-service
    /// PacketType below instead.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetMessageHeaders;
}
