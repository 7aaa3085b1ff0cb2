/*
 * A request tagged GetEconomicReport that carries one planet id string, its single serialized
 * member.
 */
using System;
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record GetEconomicReportPacket : IFlightServiceClientPayload
{
    /// <summary>
    /// The string is stored as given without any check; a null or empty id passes through
    /// unchanged.
    /// </summary>
    public GetEconomicReportPacket(string planetId)
    {
        PlanetId = planetId;
    }

    /// <summary>
    /// Reading the generic packet type throws NotSupportedException; only PacketType below
    /// identifies this packet.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetEconomicReport;
    /// <summary>
    /// Order 0 puts this first in the contract's member order.
    /// </summary>
    [DataMember(Order = 0)]
    public string PlanetId { get; init; }
}
