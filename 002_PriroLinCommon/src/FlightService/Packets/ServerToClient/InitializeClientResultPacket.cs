/*
 * Server reply to client initialization, reporting the outcome as a single boolean that is the
 * only serialized member.
 */
using System;
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record InitializeClientResultPacket(bool Result) : IFlightServiceClientPayload
{
    /// <summary>
    /// Throws whenever the packet is viewed as a generic payload; only the flight-service packet
    /// type is supported.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember] public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.InitializeClientResult;

    [DataMember(Order = 0)]
    public bool Result { get; init; } = Result;
}
