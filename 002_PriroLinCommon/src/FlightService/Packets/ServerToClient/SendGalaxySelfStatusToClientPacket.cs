/*
 * Server-to-client message that carries the player's own status as a PlayerStatusSelf, the same
 * type SendDamageTakenToClientPacket sends after damage.
 */
using PriroLin.Common.PlayerData;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendGalaxySelfStatusToClientPacket(PlayerStatusSelf PlayerStatusSelf) : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    Networking.GenericPacketType Networking.Packets.IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendGalaxySelfStatusToClient;

    [DataMember(Order = 0)]
    public PlayerStatusSelf PlayerStatusSelf { get; init; } = PlayerStatusSelf;
}
