using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;


namespace PriroLin.Common.FlightService.Packets.ClientToServer;


/// <summary>
/// The packet being sent when a teammate wants to leave the team.
/// </summary>
[DataContract]
public record LeaveTeamPacket :
    IFlightServiceClientPayload
{
    /// <summary>
    /// This record has no data members, so its serialized body is empty and the packet type alone
    /// carries the request.
    /// </summary>
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.LeaveTeam;

    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
}
