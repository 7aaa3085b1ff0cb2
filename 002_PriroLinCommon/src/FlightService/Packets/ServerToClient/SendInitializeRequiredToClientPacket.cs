/*
 * Payload with no data members, sent from server to client; its flight-service packet type alone
 * tells the client initialization is required.
 */
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendInitializeRequiredToClientPacket : IFlightServiceClientPayload
{
    /// <summary>
    /// Reading the packet type through IGenericPayload throws, so only the flight-service type
    /// below answers.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType =>
        FlightServiceClientPacketType.SendInitializeRequiredToClient;
}
