/*
 * A request tagged GetMessage that carries one integer message id as its only serialized member.
 */
using System;
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record GetMessagePacket : IFlightServiceClientPayload
{
    /// <summary>
    /// The constructor stores the id as passed with no range check, so zero or negative values are
    /// accepted.
    /// </summary>
    public GetMessagePacket(int messageId)
    {
        MessageId = messageId;
    }

    /// <summary>
    /// Reading the generic type throws NotSupportedException.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetMessage;
    /// <summary>
    /// Order 0 makes this the first serialized member.
    /// </summary>
    [DataMember(Order = 0)]
    public int MessageId { get; init; }
}
