using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

/// <summary>
/// Requests the three-part ids of all players in the galaxy; the packet type alone identifies the request.
/// </summary>
[DataContract]
public record GetPlayersListPacket : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetPlayersList;
}
