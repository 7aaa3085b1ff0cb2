using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

/// <summary>
/// Requests the three-part id of one team.
/// </summary>
[DataContract]
public record GetTeamThreePartIdPacket([property: DataMember(Order = 0)] int TeamId) : IFlightServiceClientPayload
{
    /// <summary>
    /// Reading the type through IGenericPayload always throws; only the flight-service type below
    /// identifies this request.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetTeamThreePartId;
}
