using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;


namespace PriroLin.Common.FlightService.Packets.ClientToServer;


/// <summary>
/// The packet being sent when a player wants to kick another player from the team. This can only be triggered by the team leader.
/// </summary>
[DataContract]
public record KickMemberPacket([property: DataMember(Order = 0)] int PlayerToKick) :
    IFlightServiceClientPayload
{
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.KickMember;


    /// <summary>
    /// Reading the type through IGenericPayload always throws. Flight-service code must use the
    /// PacketType property above instead.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
}
