/*
 * Returns a TeamManagementResult for an invite to the client as a flight-service payload.
 */
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// Result is the single serialized member at Order 0.
/// </summary>
[DataContract]
public record SendInviteResultPacket(
    [property: DataMember(Order = 0)] TeamManagementResult Result
    ) : IFlightServiceClientPayload
{
    /// <summary>
    /// The generic packet type is unsupported and throws.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType
        => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendInviteResult;
}
