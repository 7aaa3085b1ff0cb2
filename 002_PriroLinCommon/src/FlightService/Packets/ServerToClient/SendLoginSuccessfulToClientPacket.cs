/*
 * Payload with no data members whose flight-service packet type alone reports a successful log-in
 * to the client.
 */
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendLoginSuccessfulToClientPacket : IFlightServiceClientPayload
{
    /// <summary>
    /// Reading the type through IGenericPayload throws NotSupportedException.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType =>
        FlightServiceClientPacketType.SendLogInSuccessfulToClient;
}
