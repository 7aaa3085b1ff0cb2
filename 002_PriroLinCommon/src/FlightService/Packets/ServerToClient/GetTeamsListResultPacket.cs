/*
 * Server reply listing teams as ThreePartId values. A client reads PacketType to route it, then
 * reads the Result collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// DataContract limits serialization to members marked DataMember, so only Result crosses the wire.
/// </summary>
[DataContract]
public record GetTeamsListResultPacket(Collection<ThreePartId> Result) : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember] public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetTeamsListResult;

    [DataMember(Order = 0)]
    public Collection<ThreePartId> Result { get; init; } = Result;
}
