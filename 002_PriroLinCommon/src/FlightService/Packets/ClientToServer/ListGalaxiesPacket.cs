using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;


namespace PriroLin.Common.FlightService.Packets.ClientToServer;


/// <summary>
/// A packet that can be sent from a client to request a list of all galaxies.
/// </summary>
[DataContract]
public record ListGalaxiesPacket :
    IFlightServiceClientPayload
{
    /// <summary>
    /// There are no data members here, so the serialized body is empty. The packet type alone
    /// identifies the request.
    /// </summary>
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.ListGalaxies;

    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
}
