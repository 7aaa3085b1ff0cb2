/*
 * Server-to-client signal with no data members, so it serializes with no members and only its
 * packet type, SendForcedFlightStateToClient, carries meaning.
 */
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendForcedFlightStateToClientPacket : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    Networking.GenericPacketType Networking.Packets.IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendForcedFlightStateToClient;
}
