/*
 * A request with no data whose meaning comes entirely from the Disconnect value of its packet
 * type.
 */
using System;
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record DisconnectPacket : IFlightServiceClientPayload
{
    /// <summary>
    /// This generic-type view is unsupported and throws when read; only the flight-service
    /// PacketType below identifies this packet.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.Disconnect;
}
