using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;


namespace PriroLin.Common.FlightService.Packets.ClientToServer;


/// <summary>
/// A packet that can be sent from a client to select a specific galaxy to retrieve more information. Typically used to get the stars along
/// with information from the galaxy on the client side.
/// </summary>
[DataContract]
public record SelectGalaxyPacket([property: DataMember(Order = 0)] int GalaxyId, [property: DataMember(Order = 1)] bool NeedStars) :
    IFlightServiceClientPayload
{
    /// <summary>
    /// Only GalaxyId and NeedStars are serialized, in that order. Swapping their Order values would
    /// change the layout the receiving side reads.
    /// </summary>
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SelectGalaxy;


    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
}
