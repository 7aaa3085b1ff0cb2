/*
 * Server-to-client message that carries one GalaxyInfo object, imported from the galaxy data
 * namespace, as its only serialized member.
 */
using PriroLin.Common.GalaxyData;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendGalaxyInfoToClientPacket(GalaxyInfo GalaxyInfo) : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    Networking.GenericPacketType Networking.Packets.IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendGalaxyInfoToClient;

    [DataMember(Order = 0)]
    public GalaxyInfo GalaxyInfo { get; init; } = GalaxyInfo;
}
