/*
 * Flight-service packet delivering a collection of ScoreLine entries to the client; that
 * collection is the only serialized member, at order 0.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendUserScoresToClientPacket([property: DataMember(Order = 0)] Collection<ScoreLine> Scores) : IFlightServiceClientPayload
{
    [IgnoreDataMember] GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    /// <summary>
    /// Fixed to SendUserScoresToClient for every instance and never serialized.
    /// </summary>
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType =>
        FlightServiceClientPacketType.SendUserScoresToClient;
}
