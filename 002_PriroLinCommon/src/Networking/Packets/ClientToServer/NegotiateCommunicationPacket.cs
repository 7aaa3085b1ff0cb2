/*
 * Client-to-server packet carrying the requested serialization format and a flag asking to turn
 * compression off.
 */
using System.Runtime.Serialization;

namespace PriroLin.Common.Networking.Packets.ClientToServer;

[DataContract]
public record NegotiateCommunicationPacket : IGenericPayload
{
    public NegotiateCommunicationPacket(PacketSerializationType serialization, bool disableCompression)
    {
        Serialization = serialization;
        DisableCompression = disableCompression;
    }

    /// <summary>
    /// Computed and excluded from serialized data, so the type tag always reads
    /// NegotiateCommunication whatever the payload.
    /// </summary>
    [IgnoreDataMember] public GenericPacketType PacketType => GenericPacketType.NegotiateCommunication;

    [DataMember(Order = 0)] public PacketSerializationType Serialization { get; set; }

    [DataMember(Order = 1)] public bool DisableCompression { get; set; }
}
