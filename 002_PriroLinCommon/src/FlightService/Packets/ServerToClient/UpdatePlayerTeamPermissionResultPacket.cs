/*
 * Flight-service packet carrying a single bool result of a player team permission update back to
 * the client.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record UpdatePlayerTeamPermissionResultPacket([property: DataMember(Order = 0)] bool Result) : IFlightServiceClientPayload
{
    /// <summary>
    /// Throws when read through IGenericPayload; use the flight-service packet type instead.
    /// </summary>
    [IgnoreDataMember] GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType =>
        FlightServiceClientPacketType.UpdatePlayerTeamPermissionResult;
}
