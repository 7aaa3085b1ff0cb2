using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;


namespace PriroLin.Common.FlightService.Packets.ClientToServer;


/// <summary>
/// The packet being sent when a team leader accepts or declines a team request.
/// </summary>
[DataContract]
public record RespondToRequestPacket([property: DataMember(Order = 0)] int RequestId, [property: DataMember(Order = 1)] bool Response) :
    IFlightServiceClientPayload
{
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.RespondToRequest;

    
    /// <summary>
    /// Reading the packet type through IGenericPayload always throws NotSupportedException. Use the
    /// flight-service PacketType property instead.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();    
}
