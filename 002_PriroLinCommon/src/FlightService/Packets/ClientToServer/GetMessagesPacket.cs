/*
 * A request tagged GetMessages that carries a collection of integer message ids as its only
 * serialized member.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record GetMessagesPacket : IFlightServiceClientPayload
{
    /// <summary>
    /// The collection reference itself is stored, not copied, so later changes the caller makes to
    /// it show up in the packet.
    /// </summary>
    public GetMessagesPacket(Collection<int> messageIds)
    {
        MessageIds = messageIds;
    }

    /// <summary>
    /// Reading the generic packet type throws NotSupportedException.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetMessages;
    /// <summary>
    /// Record equality compares this by reference, because Collection&lt;int&gt; does not override
    /// Equals, so two packets with equal ids may compare unequal.
    /// </summary>
    [DataMember(Order = 0)]
    public Collection<int> MessageIds { get; init; }
}
