/*
 * Client packet returning a challenge string to the server, tagged SendPongToServer.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record SendPongToServerPacket(string Challenge) : IFlightServiceClientPayload {
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendPongToServer;

    /// <summary>
    /// The challenge is the only serialized member, and this record neither checks nor alters it.
    /// </summary>
    [DataMember(Order = 0)]
    public string Challenge { get; init; } = Challenge;
}
