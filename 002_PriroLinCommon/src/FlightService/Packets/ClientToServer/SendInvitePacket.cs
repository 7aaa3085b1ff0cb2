/*
 * Client packet inviting another player, identified by the integer PlayerToInvite, tagged
 * SendInvite.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record SendInvitePacket(int PlayerToInvite) : IFlightServiceClientPayload {
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendInvite;

    /// <summary>
    /// This is the only serialized member, at order 0; IgnoreDataMember keeps the type tags above
    /// out of the data.
    /// </summary>
    [DataMember(Order = 0)] public int PlayerToInvite { get; init; } = PlayerToInvite;

}
