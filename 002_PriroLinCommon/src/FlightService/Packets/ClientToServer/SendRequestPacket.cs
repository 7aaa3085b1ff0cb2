/*
 * Client packet naming a team by integer ID in TeamIdToRequest, tagged SendRequest.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record SendRequestPacket(int TeamIdToRequest) : IFlightServiceClientPayload {
    /// <summary>
    /// Reading the tag through IGenericPayload throws NotSupportedException; only the
    /// flight-service PacketType is usable.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendRequest;

    [DataMember(Order = 0)] public int TeamIdToRequest { get; init; } = TeamIdToRequest;
}
