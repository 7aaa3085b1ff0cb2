/*
 * Server reply to a kick-member request, carrying a TeamManagementResult as its only serialized
 * member and tagged for flight-service routing.
 */
using System;
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record KickMemberResultPacket(TeamManagementResult Result) : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember] public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.KickMemberResult;

    /// <summary>
    /// Result arrives through the primary constructor and can be set only during initialization.
    /// </summary>
    [DataMember(Order = 0)]
    public TeamManagementResult Result { get; init; } = Result;
}
