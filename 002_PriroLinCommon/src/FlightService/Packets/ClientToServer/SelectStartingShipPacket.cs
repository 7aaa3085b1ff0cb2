/*
 * Client request carrying one integer list ID for the starting ship, tagged SelectStartingShip.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record SelectStartingShipPacket(int ListId) : IFlightServiceClientPayload {
    /// <summary>
    /// The explicit generic tag throws NotSupportedException, so dispatch must read the
    /// flight-service PacketType below.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SelectStartingShip;

    [DataMember(Order = 0)] public int ListId { get; init; } = ListId;
}
