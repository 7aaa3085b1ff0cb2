using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

/// <summary>
/// Create a new team with a handle and name. Sent by client.
/// </summary>
[DataContract]
public record CreateTeamPacket(
    [property: DataMember(Order = 0)] string TeamHandle,
    [property: DataMember(Order = 1)] string TeamName) : IFlightServiceClientPayload
{
    /// <summary>
    /// Throws when read through IGenericPayload.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    /// <summary>
    /// Not serialized, so TeamHandle is written before TeamName, as their Order values set.
    /// </summary>
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.CreateTeam;
}
