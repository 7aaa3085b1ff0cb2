/*
 * Returns the player's ThreePartId to the flight-service client; the record holds only that value,
 * written as data member order 0.
 */
namespace PriroLin.Common.FlightService.Packets.ServerToClient;

using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

/// <summary>
/// Packet that returns the player's three-part Id
/// </summary>
[DataContract]
public record GetPlayerThreePartIdResultPacket : IFlightServiceClientPayload
{
    public GetPlayerThreePartIdResultPacket(ThreePartId result)
    {
        Result = result;
    }

    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetPlayerThreePartIdResult;

    /// <summary>
    /// Order = 0 makes this the first serialized member; any member added here needs a higher Order
    /// to leave this position unchanged.
    /// </summary>
    [DataMember(Order = 0)]
    public ThreePartId Result { get; init; }
}
