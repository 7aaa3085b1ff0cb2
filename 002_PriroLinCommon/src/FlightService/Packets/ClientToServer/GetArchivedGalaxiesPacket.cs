/*
 * A request with no data members; its GetArchivedGalaxies packet type alone tells the receiver
 * what to do.
 */
using System;
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record GetArchivedGalaxiesPacket : IFlightServiceClientPayload
{
    /// <summary>
    /// Reading the packet type through IGenericPayload throws NotSupportedException; only the
    /// flight-service packet type below is valid.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetArchivedGalaxies;
}
