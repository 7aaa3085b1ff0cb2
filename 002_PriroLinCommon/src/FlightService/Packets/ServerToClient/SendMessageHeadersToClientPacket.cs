/*
 * Sends a collection of message headers from server to client as one flight-service payload.
 */
using PriroLin.Common.MessageData;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// The whole collection is one member at Order 0; the record keeps the passed reference, so later
/// changes to that collection show through the packet.
/// </summary>
[DataContract]
public record SendMessageHeadersToClientPacket(
    [property: DataMember(Order = 0)] Collection<MessageHeader> MessageHeaders
    ) : IFlightServiceClientPayload
{
    /// <summary>
    /// The generic packet type throws.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType
        => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendMessageHeadersToClient;
}
