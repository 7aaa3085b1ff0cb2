/*
 * Reports to the client, as a single boolean, the result of a message operation.
 */
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// Result at Order 0 is the only serialized field.
/// </summary>
[DataContract]
public record SendMessageResultPacket(
    [property: DataMember(Order = 0)] bool Result
    ) : IFlightServiceClientPayload
{
    /// <summary>
    /// Access through IGenericPayload throws NotSupportedException.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType
        => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendMessageResult;
}
