/*
 * Asks for one message, named by its integer id, to be removed; that id is the only serialized
 * member, and the fixed packet type is kept out of the data.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

/// <summary>
/// Remove a message from the Broker. Sent by client.
/// </summary>
[DataContract]
public record DeleteMessagePacket(
    [property: DataMember(Order = 0)] int MessageId) : IFlightServiceClientPayload
{
        [IgnoreDataMember]
        GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
        [IgnoreDataMember]
        public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.DeleteMessage;
}
