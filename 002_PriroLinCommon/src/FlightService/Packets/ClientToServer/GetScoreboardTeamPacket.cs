using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

/// <summary>
/// Requests the scoreboard lines of one team's members.
/// </summary>
[DataContract]
public record GetScoreboardTeamPacket([property: DataMember(Order = 0)] int TeamId) : IFlightServiceClientPayload
{
    /// <summary>
    /// Reading the type through IGenericPayload always throws; only the flight-service type below
    /// identifies this request.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetScoreboardTeam;
}
