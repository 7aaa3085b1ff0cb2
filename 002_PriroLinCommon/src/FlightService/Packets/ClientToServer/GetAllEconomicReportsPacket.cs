/*
 * A request with no parameters, identified only by the GetAllEconomicReports value of its packet
 * type, so its serialized body is empty.
 */
using System;
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record GetAllEconomicReportsPacket : IFlightServiceClientPayload
{
    /// <summary>
    /// The generic packet type is not supported and throws NotSupportedException when read.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetAllEconomicReports;
}
