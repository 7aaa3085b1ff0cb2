/*
 * Delivers the list of players, as ThreePartId values, to the flight-service client; the
 * collection passed in becomes Result and is the only field written by serialization.
 */
namespace PriroLin.Common.FlightService.Packets.ServerToClient;

using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

/// <summary>
/// Packet that returns the list of players
/// </summary>
[DataContract]
public record GetPlayersListResultPacket : IFlightServiceClientPayload
{
    public GetPlayersListResultPacket(Collection<ThreePartId> result)
    {
        Result = result;
    }

    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetPlayersListResult;

    /// <summary>
    /// Record equality compares this by reference, because Collection&lt;T&gt; does not override
    /// Equals, so two packets with equal contents are unequal unless they share one collection.
    /// </summary>
    [DataMember(Order = 0)]
    public Collection<ThreePartId> Result { get; init; } // Array of three-part IDs
}
