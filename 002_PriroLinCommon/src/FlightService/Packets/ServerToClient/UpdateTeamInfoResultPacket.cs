/*
 * Reports whether a team update succeeded as a single serialized bool; the flight-service packet
 * type identifies it, while asking for its generic packet type throws NotSupportedException.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// Indicates the result of updating a Team.
/// </summary>
[DataContract]
public record UpdateTeamInfoResultPacket(
    [property: DataMember(Order = 0)] bool Result) : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.UpdateTeamInfoResult;
}
