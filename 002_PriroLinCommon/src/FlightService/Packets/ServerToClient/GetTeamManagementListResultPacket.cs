/*
 * Server reply listing team-management entries as PlayerTeamInfo values, with the collection as
 * its sole serialized member.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using PriroLin.Common.PlayerData;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record GetTeamManagementListResultPacket(Collection<PlayerTeamInfo> Result) : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    /// <summary>
    /// This value, not the one on the generic interface, identifies the packet to the
    /// flight-service client.
    /// </summary>
    [IgnoreDataMember] public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetTeamManagementListResult;

    [DataMember(Order = 0)]
    public Collection<PlayerTeamInfo> Result { get; init; } = Result;
}
