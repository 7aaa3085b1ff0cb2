/*
 * Flight-service packet wrapping one PlayerWho value for the client, serialized as data-contract
 * member 0.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using PriroLin.Common.PlayerData;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendWhoToClientPacket([property: DataMember(Order = 0)] PlayerWho PlayerWho) : IFlightServiceClientPayload
{
    /// <summary>
    /// The generic packet type is unsupported here and throws when read through IGenericPayload.
    /// </summary>
    [IgnoreDataMember] GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType =>
        FlightServiceClientPacketType.SendWhoToClient;
}
