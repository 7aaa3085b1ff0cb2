/*
 * Carries one message from the server back to the flight-service client; the constructor stores
 * it, and serialization writes it as the only data member.
 */
namespace PriroLin.Common.FlightService.Packets.ServerToClient;

using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using PriroLin.Common.MessageData;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

/// <summary>
/// Packet that returns a single message
/// </summary>
[DataContract]
public record GetMessageResultPacket : IFlightServiceClientPayload
{
    public GetMessageResultPacket(Message result)
    {
        Result = result;
    }

    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

    /// <summary>
    /// Computed on each access and excluded from serialization, so it adds no field to the payload;
    /// its value is fixed for this record type.
    /// </summary>
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetMessageResult;

    [DataMember(Order = 0)]
    public Message Result { get; init; }
}
