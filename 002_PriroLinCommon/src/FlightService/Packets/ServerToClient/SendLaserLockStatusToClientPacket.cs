/*
 * Tells the client a laser-lock status together with the selected ship it concerns.
 */
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using PriroLin.Common.PlayerData;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;
/// <summary>
/// Status serializes first (Order 0) and ShipToLock second (Order 1); changing these values changes
/// the serialized layout.
/// </summary>
[DataContract]
public record SendLaserLockStatusToClientPacket(
    [property: DataMember(Order = 0)] bool Status,
    [property: DataMember(Order = 1)] SelectedShip ShipToLock) : IFlightServiceClientPayload
{
    /// <summary>
    /// Reading the type through IGenericPayload throws.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendLaserLockStatusToClient;
}
