/*
 * Short variant of the players-status packet. It has the same three collections of other players,
 * but its self entry is a PlayerStatusSelfPartial instead of a full PlayerStatusSelf.
 */
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using PriroLin.Common.PlayerData;
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendPlayersStatusShortToClientPacket([property: DataMember(Order = 0)] PlayerStatusSelfPartial PlayerStatusSelfPartial,
    [property: DataMember(Order = 1)] Collection<PlayerStatusOther> PlayerStatusOtherFull,
    [property: DataMember(Order = 2)] Collection<PlayerStatusOtherPartial> PlayerStatusOtherPartial,
    [property: DataMember(Order = 3)] Collection<PlayerStatusOtherUnchanged> PlayerStatusOtherUnchanged)
    : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    /// <summary>
    /// The distinct type SendPlayersStatusShortToClient lets a receiver tell this packet from the
    /// full one, even though the other-player collections have the same shape.
    /// </summary>
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendPlayersStatusShortToClient;
}
