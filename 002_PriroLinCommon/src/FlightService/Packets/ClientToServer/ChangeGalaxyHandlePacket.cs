using System.Runtime.Serialization;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

/// <summary>
/// Changes the Galaxy Handle on the current team. Sent by client.
/// </summary>
[DataContract]
public record ChangeGalaxyHandlePacket([property: DataMember(Order = 0)] ThreePartId ThreePartId) : IFlightServiceClientPayload
{
    /// <summary>
    /// Reading the generic packet type through IGenericPayload always throws NotSupportedException.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    /// <summary>
    /// Not serialized, so ThreePartId is the only field written.
    /// </summary>
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.ChangeGalaxyHandle;
}
