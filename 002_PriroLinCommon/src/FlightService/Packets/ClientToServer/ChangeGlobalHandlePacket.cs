using System.Runtime.Serialization;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

/// <summary>
/// Changes the global handle on the current team. Sent by client.
/// </summary>
[DataContract]
public record ChangeGlobalHandlePacket([property: DataMember(Order = 0)] ThreePartId ThreePartId) : IFlightServiceClientPayload
{
    /// <summary>
    /// Only the flight service type applies, and reading the generic one throws
    /// NotSupportedException.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    /// <summary>
    /// Not serialized, which leaves ThreePartId as the only field written.
    /// </summary>
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.ChangeGlobalHandle;
}
