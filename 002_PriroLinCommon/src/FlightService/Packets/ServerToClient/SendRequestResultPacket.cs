/*
 * Flight-service reply that carries a TeamManagementResult back to the client as its single
 * serialized member.
 */
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using System;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendRequestResultPacket([property: DataMember(Order = 0)] TeamManagementResult Result)
    : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    /// <summary>
    /// Tagged SendRequestResult. The generic IGenericPayload type throws NotSupportedException.
    /// </summary>
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendRequestResult;
}
