using System;
using System.Runtime.Serialization;
using System.Text;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// This packet is sent from the flight service to the client to indicate whether messages deletion
/// succeeded or not.
/// </summary>
[DataContract]
public record DeleteMessagesResultPacket : IFlightServiceClientPayload
{
    /// <summary>
    /// Creates a new messages deletion result packet.
    /// </summary>
    /// <param name="result">Whether the requested messages deletion succeeded or not</param>
    public DeleteMessagesResultPacket(bool result)
    {
        // Result is one flag for the whole request, so it does not report which of several
        // messages were deleted. PacketType is kept out of the contract.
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
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.DeleteMessagesResult;

    /// <summary>
    /// Whether the requested messages deletion succeeded or not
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
                       str.Append(value: "DeleteMessagesResultPacket");
                       str.Append(value: " { ");
                       // PrintMembers returns true only if it wrote a member, which adds the space
                       // before the closing brace, e.g. "DeleteMessagesResultPacket { PacketType =
                       // DeleteMessagesResult, Result = False }".
                       if (this.PrintMembers(builder: str))
                           str.Append(value: ' ');
                       str.Append(value: '}');

                       return str.ToString();
    }
}
