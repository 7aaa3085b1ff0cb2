/*
 * Returns the final scoreboard as a collection of ScoreLine entries to the flight-service client;
 * only Result is serialized, and PacketType supplies the fixed kind GetScoreboardFinalResult.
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
/// Packet that returns the final scoreboard
/// </summary>
[DataContract]
public record GetScoreboardFinalResultPacket : IFlightServiceClientPayload
{
    public GetScoreboardFinalResultPacket(Collection<ScoreLine> result)
    {
        Result = result;
    }

    /// <summary>
    /// The explicit implementation hides the generic PacketType from normal use; calling it through
    /// IGenericPayload throws NotSupportedException.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetScoreboardFinalResult;

    [DataMember(Order = 0)]
    public Collection<ScoreLine> Result { get; init; }
}
