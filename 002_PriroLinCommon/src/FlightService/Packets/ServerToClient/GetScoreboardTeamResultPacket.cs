/*
 * Server reply carrying score lines for a team scoreboard query. Only Result is serialized, and
 * the packet type is exposed for routing.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record GetScoreboardTeamResultPacket(Collection<ScoreLine> Result) : IFlightServiceClientPayload
{
    /// <summary>
    /// Reading PacketType through the generic interface throws NotSupportedException, so routing
    /// must use the flight-service type.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember] public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetScoreboardTeamResult;

    [DataMember(Order = 0)]
    public Collection<ScoreLine> Result { get; init; } = Result;
}
