/*
 * Carries a status text and an optional SEColor, written in that order, with the color left null
 * when the caller omits it.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// Updates information about the status of the server.
/// </summary>
[DataContract]
public record UpdateStatusInfoPacket(
    [property: DataMember(Order = 0)] string Info,
    [property: DataMember(Order = 1)] SEColor? Color = null) : IFlightServiceClientPayload
{
    /// <summary>
    /// Asking for the generic packet type throws NotSupportedException; only the flight-service
    /// type identifies this packet.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.UpdateStatusInfo;
}
