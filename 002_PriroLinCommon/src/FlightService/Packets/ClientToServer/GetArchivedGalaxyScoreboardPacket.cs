/*
 * A request tagged GetArchivedGalaxyScoreboard whose one serialized member is an integer galaxy
 * id, set by the constructor.
 */
using System;
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record GetArchivedGalaxyScoreboardPacket : IFlightServiceClientPayload
{
    /// <summary>
    /// The id is stored unchanged with no range check; init also allows it to be set in an object
    /// initializer or with-expression.
    /// </summary>
    public GetArchivedGalaxyScoreboardPacket(int galaxyId)
    {
        GalaxyId = galaxyId;
    }

    /// <summary>
    /// Reading the generic type throws NotSupportedException; the flight-service type is the usable
    /// one.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetArchivedGalaxyScoreboard;
    /// <summary>
    /// Order 0 makes this the first, and only, serialized member.
    /// </summary>
    [DataMember(Order = 0)]
    public int GalaxyId { get; init; }
}
