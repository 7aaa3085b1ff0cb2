/*
 * Carries the server's reply holding message headers to the flight-service client; only Result is
 * serialized, and the packet kind comes from the typed PacketType property.
 */
namespace PriroLin.Common.FlightService.Packets.ServerToClient;

using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using PriroLin.Common.MessageData;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

/// <summary>
/// Packet that returns message headers
/// </summary>
[DataContract]
public record GetMessageHeadersResultPacket : IFlightServiceClientPayload
{
    public GetMessageHeadersResultPacket(Collection<MessageHeader> result)
    {
        Result = result;
    }

    /// <summary>
    /// Asking for the kind through the generic payload interface throws NotSupportedException, so
    /// callers must use the flight-service PacketType below.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetMessageHeadersResult;

    [DataMember(Order = 0)]
    public Collection<MessageHeader> Result { get; init; }
}
