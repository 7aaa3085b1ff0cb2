using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;


namespace PriroLin.Common.FlightService.Packets.ClientToServer;


/// <summary>
/// A packet that can be sent from a client to negotiate the communication preferences with the server.
/// </summary>
[DataContract]
public record NegotiateCommunicationPacket : PriroLin.Common.Networking.Packets.ClientToServer.NegotiateCommunicationPacket,
    IFlightServiceClientPayload
{
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.NegotiateCommunication;
    
    /// <summary>
    /// Both arguments go unchanged to the shared networking base record. This type only adds the
    /// flight-service packet type, so it can be sent as a flight-service payload.
    /// </summary>
    public NegotiateCommunicationPacket(PacketSerializationType packetSerializationType, bool disableCompression) 
        : base(packetSerializationType, disableCompression)
    {
    }
}
