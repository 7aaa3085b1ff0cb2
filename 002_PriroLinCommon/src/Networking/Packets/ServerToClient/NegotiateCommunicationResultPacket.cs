/*
 * Server-to-client packet that carries a negotiation result in one wrapper, the only serialized
 * member, at order 0.
 */
using System.Runtime.Serialization;

namespace PriroLin.Common.Networking.Packets.ServerToClient;

[DataContract]
public record NegotiateCommunicationResultPacket : IGenericPayload
{
    public NegotiateCommunicationResultPacket(NegotiateCommunicationResultWrapper result)
    {
        this.Result = result;
    }

    /// <summary>
    /// Not serialized; always identifies the packet as NegotiateCommunicationResult.
    /// </summary>
    [IgnoreDataMember] public GenericPacketType PacketType => GenericPacketType.NegotiateCommunicationResult;

    [DataMember(Order = 0)] public NegotiateCommunicationResultWrapper Result { get; set; }
}
