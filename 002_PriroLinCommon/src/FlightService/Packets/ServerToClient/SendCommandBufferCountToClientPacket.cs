/*
 * Server-to-client message that reports a single integer, the command buffer count, under its own
 * flight-service packet type.
 */
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendCommandBufferCountToClientPacket(int CommandBufferCount) : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    Networking.GenericPacketType Networking.Packets.IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendCommandBufferCountToClient;

    /// <summary>
    /// This is the only serialized member, at Order 0.
    /// </summary>
    [DataMember(Order = 0)]
    public int CommandBufferCount { get; init; } = CommandBufferCount;
}
