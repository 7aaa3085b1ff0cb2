/*
 * Flight-service status update that gives a client its own full status plus three collections of
 * other players, split into full, partial and unchanged entries. The DataMember orders fix the
 * serialized sequence from 0 to 3.
 */
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using PriroLin.Common.PlayerData;
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendPlayersStatusFullToClientPacket([property: DataMember(Order = 0)] PlayerStatusSelf PlayerStatusSelf,
    [property: DataMember(Order = 1)] Collection<PlayerStatusOther> PlayerStatusOtherFull,
    [property: DataMember(Order = 2)] Collection<PlayerStatusOtherPartial> PlayerStatusOtherPartial,
    [property: DataMember(Order = 3)] Collection<PlayerStatusOtherUnchanged> PlayerStatusOtherUnchanged)
    : IFlightServiceClientPayload
{
    /// <summary>
    /// Only the flight-service PacketType below identifies this packet, because the generic one
    /// throws NotSupportedException.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendPlayersStatusFullToClient;
}
