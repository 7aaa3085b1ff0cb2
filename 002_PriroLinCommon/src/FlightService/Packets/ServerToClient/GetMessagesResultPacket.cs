/*
 * Returns a list of messages from the server to the flight-service client; the constructor assigns
 * the collection as given, with no copy or null check, and Result is its only serialized member.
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
/// Packet that returns a list of messages
/// </summary>
[DataContract]
public record GetMessagesResultPacket : IFlightServiceClientPayload
{
    public GetMessagesResultPacket(Collection<Message> result)
    {
        Result = result;
    }

    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetMessagesResult;

    /// <summary>
    /// Init-only, so the reference cannot be reassigned after construction, but the Collection
    /// itself can still be changed by anyone holding it.
    /// </summary>
    [DataMember(Order = 0)]
    public Collection<Message> Result { get; init; }
}
