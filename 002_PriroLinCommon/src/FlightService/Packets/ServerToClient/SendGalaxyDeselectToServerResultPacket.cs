/*
 * Server-to-client reply that carries a single boolean result for a galaxy deselect request.
 */
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendGalaxyDeselectToServerResultPacket(bool Result) : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    Networking.GenericPacketType Networking.Packets.IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendGalaxyDeselectToServerResult;

    /// <summary>
    /// This is the only serialized member, at Order 0, so the reply holds nothing beyond true or
    /// false.
    /// </summary>
    [DataMember(Order = 0)]
    public bool Result { get; init; } = Result;
}
