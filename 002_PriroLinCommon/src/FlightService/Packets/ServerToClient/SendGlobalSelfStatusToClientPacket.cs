/*
 * Server-to-client message that carries a GlobalSelf value from the player data namespace as its
 * only serialized member.
 */
using PriroLin.Common.PlayerData;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendGlobalSelfStatusToClientPacket(GlobalSelf GlobalSelf) : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    Networking.GenericPacketType Networking.Packets.IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendGlobalSelfStatusToClient;

    [DataMember(Order = 0)]
    public GlobalSelf GlobalSelf { get; init; } = GlobalSelf;
}
