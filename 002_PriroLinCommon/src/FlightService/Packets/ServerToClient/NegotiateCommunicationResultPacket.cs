using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// Reuses the generic negotiate result's field and generic type, adding just the flight-service
/// packet type, so it can travel as a flight-service payload.
/// </summary>
[DataContract]
public record NegotiateCommunicationResultPacket :
    Networking.Packets.ServerToClient.NegotiateCommunicationResultPacket, IFlightServiceClientPayload
{
    public NegotiateCommunicationResultPacket(NegotiateCommunicationResultWrapper result)
        : base(result)
    {
    }

    [IgnoreDataMember]
    public new FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.NegotiateCommunicationResult;
}
