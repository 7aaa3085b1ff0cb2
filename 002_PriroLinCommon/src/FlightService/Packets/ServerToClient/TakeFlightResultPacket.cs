/*
 * Flight-service packet returning a TakeFlightResult to the client as its only data-contract
 * member.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record TakeFlightResultPacket([property: DataMember(Order = 0)] TakeFlightResult Result) : IFlightServiceClientPayload
{
    [IgnoreDataMember] GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    /// <summary>
    /// Read-only and not serialized; every instance reports TakeFlightResult.
    /// </summary>
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType =>
        FlightServiceClientPacketType.TakeFlightResult;
}
