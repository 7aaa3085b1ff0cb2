using System;
using System.Runtime.Serialization;
using System.Text;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// This packet is sent from the flight service to the client to indicate whether a message deletion
/// succeeded or not.
/// </summary>
[DataContract]
public record DeleteMessageResultPacket : IFlightServiceClientPayload
{
    /// <summary>
    /// Creates a new message deletion result packet.
    /// </summary>
    /// <param name="result">Whether the requested message deletion succeeded or not</param>
    public DeleteMessageResultPacket(bool result)
    {
        // Result is the only data member; true means the single message was deleted. PacketType is
        // kept out of the contract and is fixed for this type.
        this.Result = result;
    }

    /// <summary>
    /// <inheritdoc />
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    
    /// <summary>
    /// <inheritdoc />
    /// </summary>
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.DeleteMessageResult;

    /// <summary>
    /// Whether the requested message deletion succeeded or not
    /// </summary>
    [DataMember(
        Order = 0
    )]
    public bool Result { get; init; }

    /// <summary>
    /// <inheritdoc />
    /// </summary>
    public override string ToString()
    {
        var str = new StringBuilder();
                       str.Append(value: "DeleteMessageResultPacket");
                       str.Append(value: " { ");
                       // PrintMembers returns true only if it wrote a member, which adds the space
                       // before the closing brace, e.g. "DeleteMessageResultPacket { PacketType =
                       // DeleteMessageResult, Result = True }".
                       if (this.PrintMembers(builder: str))
                           str.Append(value: ' ');
                       str.Append(value: '}');

                       return str.ToString();
    }
}
