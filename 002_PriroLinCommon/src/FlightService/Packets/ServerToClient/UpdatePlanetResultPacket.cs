/*
 * Flight-service packet returning a collection of UpdateUserSettingResult entries to the client;
 * only that collection is serialized, at order 0, and both packet-type properties are ignored.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using PriroLin.Common.PlanetaryData;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record UpdatePlanetResultPacket([property: DataMember(Order = 0)] Collection<UpdateUserSettingResult> Result) : IFlightServiceClientPayload
{
    [IgnoreDataMember] GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    /// <summary>
    /// Always UpdatePlanetResult, whatever the collection holds.
    /// </summary>
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType =>
        FlightServiceClientPacketType.UpdatePlanetResult;
}
