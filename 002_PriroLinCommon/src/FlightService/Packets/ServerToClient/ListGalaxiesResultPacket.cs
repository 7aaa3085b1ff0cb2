/*
 * Server reply listing galaxies as GalaxyInfo entries. It holds one serialized collection plus a
 * fixed packet type for routing.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record ListGalaxiesResultPacket(Collection<GalaxyInfo> Result) : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember] public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.ListGalaxiesResult;

    /// <summary>
    /// No null or empty check is made, so an empty or null collection is passed through as given.
    /// </summary>
    [DataMember(Order = 0)]
    public Collection<GalaxyInfo> Result { get; init; } = Result;
}
