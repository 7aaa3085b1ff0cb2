/*
 * Flight-service message that carries a client's navigation target, serialized as its single
 * ordered data member.
 */
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using PriroLin.Common.PlayerData;
using System;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendNavigationTargetToClientPacket([property: DataMember(Order = 0)] NavigationTarget NavigationTarget)
    : IFlightServiceClientPayload
{
    /// <summary>
    /// The parameterless constructor passes a fresh NavigationTarget, so instances built this way
    /// hold an empty target rather than null.
    /// </summary>
    public SendNavigationTargetToClientPacket()
        : this(new NavigationTarget())
    {
    }

    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendNavigationTargetToClient;
}
