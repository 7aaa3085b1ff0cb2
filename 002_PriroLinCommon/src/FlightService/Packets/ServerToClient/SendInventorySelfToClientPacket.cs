/*
 * Sends one InventorySelf value from server to client, tagged with its flight-service packet type.
 */
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using PriroLin.Common.PlanetaryData;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// InventorySelf at Order 0 is the sole serialized field; PacketType is ignored.
/// </summary>
[DataContract]
public record SendInventorySelfToClientPacket(
    [property: DataMember(Order = 0)] InventorySelf InventorySelf
    ) : IFlightServiceClientPayload
{
    /// <summary>
    /// Access through IGenericPayload throws NotSupportedException.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType
        => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendInventorySelfToClient;
}
