/*
 * Empty client packet: the SendGalaxyDeselectToServer type tag alone carries the meaning, so no
 * data members are serialized.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record SendGalaxyDeselectToServerPacket : IFlightServiceClientPayload {
    /// <summary>
    /// This tag throws if it is read through IGenericPayload.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendGalaxyDeselectToServer;
}
