/*
 * Sends one player's score as a single ScoreLine to the flight-service client; the constructor
 * stores it unchecked, and serialization writes it as the sole member.
 */
namespace PriroLin.Common.FlightService.Packets.ServerToClient;

using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

/// <summary>
/// Packet that returns player score info
/// </summary>
[DataContract]
public record GetScoreboardPlayerResultPacket : IFlightServiceClientPayload
{
    public GetScoreboardPlayerResultPacket(ScoreLine result)
    {
        Result = result;
    }

    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    /// <summary>
    /// Marked IgnoreDataMember, so the kind never appears in the serialized data; it is a constant
    /// for this record type.
    /// </summary>
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetScoreboardPlayerResult;

    [DataMember(Order = 0)]
    public ScoreLine Result { get; init; }
}
