/*
 * Server-to-client message that reports damage the player took together with the player's
 * resulting self status, so the client gets both in one packet.
 */
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendDamageTakenToClientPacket(DamageTaken DamageTaken, PlayerData.PlayerStatusSelf NewSelfPlayerStatus) : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    Networking.GenericPacketType Networking.Packets.IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendDamageTakenToClient;

    [DataMember(Order = 0)]
    public DamageTaken DamageTaken { get; init; } = DamageTaken;
    /// <summary>
    /// Order 1 places the new status after DamageTaken in the serialized form.
    /// </summary>
    [DataMember(Order = 1)]
    public PlayerData.PlayerStatusSelf NewSelfPlayerStatus { get; init; } = NewSelfPlayerStatus;
}
