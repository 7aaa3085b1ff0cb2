/*
 * A packet with no data members, identified only by its EnterGalaxyRadioRoom type, so it
 * serializes to an empty contract.
 */
using System;
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record EnterGalaxyRadioRoomPacket : IFlightServiceClientPayload
{
    /// <summary>
    /// Reading this through IGenericPayload throws NotSupportedException; dispatch on the
    /// flight-service PacketType instead.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.EnterGalaxyRadioRoom;
}
