using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

/// <summary>
/// Requests the three-part ids of all teams in the galaxy.
/// </summary>
[DataContract]
public record GetTeamsListPacket : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetTeamsList;
}
