/*
 * Memberless client packet whose TakeFlight tag alone is the request; reading its IGenericPayload
 * tag throws NotSupportedException.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record TakeFlightPacket : IFlightServiceClientPayload {
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.TakeFlight;

}
