/*
 * Sends a team's handle and then its name to the flight service. Reading the generic packet type
 * throws NotSupportedException, which leaves UpdateTeamInfo as the only packet type that can be
 * used.
 */
using System;
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record UpdateTeamInfoPacket(
    [property: DataMember(Order = 0)] string TeamHandle,
    [property: DataMember(Order = 1)] string TeamName)
    : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType =>
        throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.UpdateTeamInfo;
}
