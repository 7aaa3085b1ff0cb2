using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

/// <summary>
/// Requests the scoreboard lines of all players.
/// </summary>
[DataContract]
public record GetScoreboardPlayersPacket : IFlightServiceClientPayload
{
    /// <summary>
    /// Flight-service payloads have no generic packet type, so reading it through IGenericPayload
    /// always throws.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetScoreboardPlayers;
}
