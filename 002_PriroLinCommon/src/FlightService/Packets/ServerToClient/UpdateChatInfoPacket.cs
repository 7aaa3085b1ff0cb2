/*
 * Flight-service packet sending chat info text to the client, with an optional color as a second
 * serialized member.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// The color defaults to null when omitted, so text can be sent with no color; order 1 places it
/// after the text.
/// </summary>
[DataContract]
public record UpdateChatInfoPacket(
    [property: DataMember(Order = 0)] string Info,
    [property: DataMember(Order = 1)] SEColor? Color = null) : IFlightServiceClientPayload
{
    [IgnoreDataMember] GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType =>
        FlightServiceClientPacketType.UpdateChatInfo;
}
