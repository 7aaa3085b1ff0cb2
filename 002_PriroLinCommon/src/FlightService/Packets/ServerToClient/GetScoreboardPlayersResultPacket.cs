/*
 * Returns score lines for a list of players to the flight-service client; it has the same shape as
 * the final-scoreboard reply and differs only in the PacketType it reports.
 */
namespace PriroLin.Common.FlightService.Packets.ServerToClient;

using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

/// <summary>
/// Packet that returns score info for a list of players
/// </summary>
[DataContract]
public record GetScoreboardPlayersResultPacket : IFlightServiceClientPayload
{
    public GetScoreboardPlayersResultPacket(Collection<ScoreLine> result)
    {
        Result = result;
    }

    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetScoreboardPlayersResult;

    /// <summary>
    /// Holds the ScoreLine entries exactly as passed to the constructor; a null argument is stored
    /// as null, since nothing checks it.
    /// </summary>
    [DataMember(Order = 0)]
    public Collection<ScoreLine> Result { get; init; }
}
