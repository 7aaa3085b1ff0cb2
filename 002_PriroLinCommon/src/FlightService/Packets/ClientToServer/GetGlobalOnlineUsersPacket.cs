/*
 * A request with no data, identified only by its GetGlobalOnlineUsers packet type; its serialized
 * body has no members.
 */
using System;
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record GetGlobalOnlineUsersPacket : IFlightServiceClientPayload
{
    /// <summary>
    /// Reading the packet type through IGenericPayload throws NotSupportedException, so callers use
    /// the flight-service PacketType.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetGlobalOnlineUsers;
}
