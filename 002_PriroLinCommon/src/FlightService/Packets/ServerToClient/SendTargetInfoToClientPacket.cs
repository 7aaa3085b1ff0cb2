/*
 * Server-to-client flight-service message carrying ship number, configuration id and handle as
 * data-contract members in orders 0 to 2.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendTargetInfoToClientPacket(
    [property: DataMember(Order = 0)] int ShipNumber,
    [property: DataMember(Order = 1)] int ShipConfigurationId,
    [property: DataMember(Order = 2)] string Handle)
    : IFlightServiceClientPayload
{
    /// <summary>
    /// Read through IGenericPayload this throws, so code must use the flight-service packet type
    /// below.
    /// </summary>
    [IgnoreDataMember] GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType =>
        FlightServiceClientPacketType.SendTargetInfoToClient;
}
