/*
 * Flight-service packet that carries a single torpedo tube id to the client as its only
 * data-contract member.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendTorpedoLoadToClientPacket([property: DataMember(Order = 0)] int TubeId) : IFlightServiceClientPayload
{
    [IgnoreDataMember] GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    /// <summary>
    /// Marked ignored so this constant type is not written out alongside the tube id.
    /// </summary>
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType =>
        FlightServiceClientPacketType.SendTorpedoLoadToClient;
}
