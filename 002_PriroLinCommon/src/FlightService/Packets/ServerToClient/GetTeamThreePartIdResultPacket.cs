/*
 * Server reply giving a team's ThreePartId. It has one serialized member, and IgnoreDataMember
 * keeps the packet type out of the wire data.
 */
using System;
using System.Runtime.Serialization;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record GetTeamThreePartIdResultPacket(ThreePartId Result) : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember] public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetTeamThreePartIdResult;

    /// <summary>
    /// Declaring the property explicitly lets DataMember attach to it while the primary constructor
    /// still initializes it.
    /// </summary>
    [DataMember(Order = 0)]
    public ThreePartId Result { get; init; } = Result;
}
