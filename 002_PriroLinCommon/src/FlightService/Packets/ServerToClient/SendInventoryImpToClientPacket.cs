/*
 * Sends one InventoryImp value from server to client, tagged with its flight-service packet type.
 */
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using PriroLin.Common.PlanetaryData;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// Only DataMember-marked members serialize, so InventoryImp at Order 0 is the sole field.
/// </summary>
[DataContract]
public record SendInventoryImpToClientPacket(
    [property: DataMember(Order = 0)] InventoryImp InventoryImp
    ) : IFlightServiceClientPayload
{
    /// <summary>
    /// Asking for the generic packet type throws NotSupportedException.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType
        => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendInventoryImpToClient;
}
