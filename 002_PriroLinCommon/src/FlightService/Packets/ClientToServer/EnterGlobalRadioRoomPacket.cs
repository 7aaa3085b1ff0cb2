/*
 * A packet with no data, sent only for its EnterGlobalRadioRoom type; the receiver needs no
 * arguments to act on it.
 */
using System;
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record EnterGlobalRadioRoomPacket : IFlightServiceClientPayload
{
    /// <summary>
    /// Reading the generic packet type through the interface always throws NotSupportedException,
    /// so code must use PacketType below.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.EnterGlobalRadioRoom;
}
