/*
 * Server-to-client message that carries one combat visual: the combat type, a start point and an
 * end point, and which end was hit, serialized as a data contract.
 */
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendCombatVisualsToClientPacket(CombatType CombatType, SEPoint StartPoint, SEPoint EndPoint, DamageLineLocation HitEnd) : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    Networking.GenericPacketType Networking.Packets.IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendCombatVisualsToClient;

    /// <summary>
    /// The Order values fix the member sequence in serialized output, so changing them changes the
    /// layout.
    /// </summary>
    [DataMember(Order = 0)]
    public CombatType CombatType { get; init; } = CombatType;
    [DataMember(Order = 1)]
    public SEPoint StartPoint { get; init; } = StartPoint;
    [DataMember(Order = 2)]
    public SEPoint EndPoint { get; init; } = EndPoint;
    [DataMember(Order = 3)]
    public DamageLineLocation HitEnd { get; init; } = HitEnd;
}
