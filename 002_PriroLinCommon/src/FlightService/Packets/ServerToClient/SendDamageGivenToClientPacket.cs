/*
 * Server-to-client message that wraps one DamageGiven value as its only data-contract member.
 */
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendDamageGivenToClientPacket(DamageGiven DamageGiven) : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    Networking.GenericPacketType Networking.Packets.IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendDamageGivenToClient;

    [DataMember(Order = 0)]
    public DamageGiven DamageGiven { get; init; } = DamageGiven;
}
