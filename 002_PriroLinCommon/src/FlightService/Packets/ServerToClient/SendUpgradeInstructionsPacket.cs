/*
 * Flight-service packet sending the client one VersionInfo value as its sole serialized member,
 * while both packet-type properties stay out of the data contract.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendUpgradeInstructionsPacket([property: DataMember(Order = 0)] VersionInfo VersionInfo) : IFlightServiceClientPayload

{
    /// <summary>
    /// Throws when read through IGenericPayload.
    /// </summary>
    [IgnoreDataMember] GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType =>
        FlightServiceClientPacketType.SendUpgradeInstructions;
}
