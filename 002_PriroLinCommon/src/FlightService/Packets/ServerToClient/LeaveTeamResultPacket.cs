/*
 * Server reply to a leave-team request, reporting the outcome as a TeamManagementResult. It has
 * the same layout as the kick-member reply and differs only in PacketType.
 */
using System;
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record LeaveTeamResultPacket(TeamManagementResult Result) : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    /// <summary>
    /// Excluded from serialization; it always returns the same constant rather than a value read
    /// from the data.
    /// </summary>
    [IgnoreDataMember] public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.LeaveTeamResult;

    [DataMember(Order = 0)]
    public TeamManagementResult Result { get; init; } = Result;
}
