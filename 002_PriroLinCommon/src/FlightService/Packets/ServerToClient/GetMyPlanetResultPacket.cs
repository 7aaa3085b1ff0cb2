/*
 * Sends the player's planet back to the flight-service client as a single serialized Result; the
 * packet kind is reported by the typed PacketType.
 */
namespace PriroLin.Common.FlightService.Packets.ServerToClient;

using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using PriroLin.Common.PlanetaryData;

/// <summary>
/// Packet that returns the player's planet
/// </summary>
[DataContract]
public record GetMyPlanetResultPacket : IFlightServiceClientPayload
{
    public GetMyPlanetResultPacket(Planet result)
    {
        Result = result;
    }

    /// <summary>
    /// The generic packet type is not defined for this payload, so reading it via IGenericPayload
    /// throws instead of returning a value.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetMyPlanetResult;

    [DataMember(Order = 0)]
    public Planet Result { get; init; }
}
