using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

/// <summary>
/// Select the planet you want to start at
/// </summary>
/// <param name="PlanetId">Specify planet name or integer ID</param>
[DataContract]
public record SelectStartLocationPacket(string PlanetId) : IFlightServiceClientPayload {
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    /// <summary>
    /// Kept off the wire by IgnoreDataMember.
    /// </summary>
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SelectStartLocation;

    /// <summary>
    /// A string, so this one field can carry either a planet name or an integer ID written as text.
    /// </summary>
    [DataMember(Order = 0)] public string PlanetId { get; init; } = PlanetId;
}
