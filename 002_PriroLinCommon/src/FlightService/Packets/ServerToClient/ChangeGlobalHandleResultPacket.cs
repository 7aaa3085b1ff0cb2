using System;
using System.Runtime.Serialization;
using System.Text;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// This packet is sent from the flight service to the client to indicate whether a global handle change
/// succeeded or not.
/// </summary>
[DataContract]
public record ChangeGlobalHandleResultPacket : IFlightServiceClientPayload
{
    /// <summary>
    /// Creates a new global handle change result packet.
    /// </summary>
    /// <param name="result">Whether the requested global handle change succeeded or not</param>
    public ChangeGlobalHandleResultPacket(HandleChangeResult result)
    {
        // Result is the only data member sent to the client. PacketType is excluded from the
        // contract and never changes for this type.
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
    public FlightServiceClientPacketType PacketType
        => FlightServiceClientPacketType.ChangeGlobalHandleResult;

    /// <summary>
    /// Whether the requested global handle change succeeded or not
    /// </summary>
    [DataMember(
        Order = 0
    )]
    public HandleChangeResult Result { get; init; }

    /// <summary>
    /// <inheritdoc />
    /// </summary>
    public override string ToString()
    {
        var str = new StringBuilder();
                       str.Append(value: "ChangeGlobalHandleResultPacket");
                       str.Append(value: " { ");
                       // PrintMembers also writes the public PacketType, so the output looks like
                       // "ChangeGlobalHandleResultPacket { PacketType = ChangeGlobalHandleResult,
                       // Result = ... }". The trailing space is added only when at least one
                       // member was written.
                       if (this.PrintMembers(builder: str))
                           str.Append(value: ' ');
                       str.Append(value: '}');

                       return str.ToString();
    }
}
