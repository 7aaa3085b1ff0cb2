/*
 * Client packet sending a message to a recipient by integer ID, with a MessageType, subject and
 * body, tagged SendMessage.
 */
using System.Runtime.Serialization;
using PriroLin.Common.MessageData;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record SendMessagePacket(int RecipientId, MessageType Type, string Subject, string MessageText) : IFlightServiceClientPayload {
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendMessage;

    /// <summary>
    /// Orders 0 to 3 fix the serialized member sequence as recipient, type, subject, then text, so
    /// reordering them changes the wire layout.
    /// </summary>
    [DataMember(Order = 0)] public int RecipientId { get; init; } = RecipientId;
    [DataMember(Order = 1)] public MessageType Type { get; init; } = Type;
    [DataMember(Order = 2)] public string Subject { get; init; } = Subject;
    [DataMember(Order = 3)] public string MessageText { get; init; } = MessageText;
}
