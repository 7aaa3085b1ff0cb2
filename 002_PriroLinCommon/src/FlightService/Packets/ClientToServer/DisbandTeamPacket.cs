/*
 * Carries no data: its only content is its DisbandTeam packet type, and it serializes with no
 * members.
 */
using System;
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record DisbandTeamPacket : IFlightServiceClientPayload
{
    /// <summary>
    /// Reading the packet type through IGenericPayload throws NotSupportedException, so callers
    /// must use the flight-service PacketType.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.DisbandTeam;
}
