using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;


namespace PriroLin.Common.FlightService.Packets.ClientToServer;


/// <summary>
/// A packet that can be sent from a client to log in with the given email/username and password combination.
/// </summary>
[DataContract]
public record LogInPacket([property: DataMember(Order = 0)] string Username, [property: DataMember(Order = 1)] string Password) :
    IFlightServiceClientPayload
{
    /// <summary>
    /// Only Username and Password are serialized, at orders 0 and 1. This property is never written
    /// to the wire.
    /// </summary>
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.LogIn;


    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
}
