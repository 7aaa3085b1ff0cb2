/*
 * Sends one InventoryOther value from server to client, tagged with its flight-service packet
 * type.
 */
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using PriroLin.Common.PlanetaryData;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// InventoryOther at Order 0 is the only serialized field; both PacketType members are excluded.
/// </summary>
[DataContract]
public record SendInventoryOtherToClientPacket(
    [property: DataMember(Order = 0)] InventoryOther InventoryOther
    ) : IFlightServiceClientPayload
{
    /// <summary>
    /// Reading the packet type through IGenericPayload throws.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType
        => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendInventoryOtherToClient;
}
