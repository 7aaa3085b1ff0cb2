/*
 * Client packet carrying one free-form command string to the server, tagged SendCommandToServer.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record SendCommandToServerPacket(string Command) : IFlightServiceClientPayload {
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendCommandToServer;

    /// <summary>
    /// Order 0 fixes the command's position in the serialized data contract, where it is the only
    /// member.
    /// </summary>
    [DataMember(Order = 0)]
    public string Command { get; init; } = Command;
}
