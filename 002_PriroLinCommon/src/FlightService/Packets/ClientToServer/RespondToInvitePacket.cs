using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;


namespace PriroLin.Common.FlightService.Packets.ClientToServer;


/// <summary>
/// The packet being sent when a player accepts or declines a team invitation.
/// </summary>
[DataContract]
public record RespondToInvitePacket([property: DataMember(Order = 0)] int InviteId, [property: DataMember(Order = 1)] bool Response) :
    IFlightServiceClientPayload
{
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.RespondToInvite;

    
    /// <summary>
    /// Reading the packet type through IGenericPayload always throws NotSupportedException. Use the
    /// flight-service PacketType property instead.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
}
