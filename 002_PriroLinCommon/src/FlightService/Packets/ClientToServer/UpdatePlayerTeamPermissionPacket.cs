/*
 * Asks the flight service to set the team control flags for the ship with the given number.
 * ShipNumber is serialized first and TeamFlags second. Reading the generic packet type throws
 * NotSupportedException, so UpdatePlayerTeamPermission is the only usable type.
 */
using System;
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using PriroLin.Common.PlayerData;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record UpdatePlayerTeamPermissionPacket(
    [property: DataMember(Order = 0)] int ShipNumber,
    [property: DataMember(Order = 1)] TeamControlFlags TeamFlags)
    : IFlightServiceClientPayload
{
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType =>
        throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.UpdatePlayerTeamPermission;
}
