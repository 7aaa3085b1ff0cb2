/*
 * Server reply carrying score lines for the teams scoreboard query. It has the same shape as the
 * single-team reply but a different packet type, so the client can tell them apart.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record GetScoreboardTeamsResultPacket(Collection<ScoreLine> Result) : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember] public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetScoreboardTeamsResult;

    /// <summary>
    /// Order 0 makes Result the first and only serialized member. The constructor passes a null
    /// list through unchecked.
    /// </summary>
    [DataMember(Order = 0)]
    public Collection<ScoreLine> Result { get; init; } = Result;
}
