/*
 * Flight-service message that sends a client the status of a probe, held as a Projectile in its
 * single ordered data member.
 */
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using PriroLin.Common.PlayerData;
using System;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendProbeStatusToClientPacket([property: DataMember(Order = 0)] Projectile ProbeStatus)
    : IFlightServiceClientPayload
{
    /// <summary>
    /// The generic packet type is unsupported and throws, so use PacketType instead.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendProbeStatusToClient;
}
