using System;
using System.Runtime.Serialization;
using System.Text;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// This packet is sent from the flight service to the client to indicate whether a galaxy handle change
/// succeeded or not.
/// </summary>
[DataContract]
public record ChangeGalaxyHandleResultPacket : IFlightServiceClientPayload
{
    /// <summary>
    /// Creates a new galaxy handle change result packet.
    /// </summary>
    /// <param name="result">Whether the requested galaxy handle change succeeded or not</param>
    public ChangeGalaxyHandleResultPacket(HandleChangeResult result)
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
        => FlightServiceClientPacketType.ChangeGalaxyHandleResult;

    /// <summary>
    /// Whether the requested galaxy handle change succeeded or not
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
                       str.Append(value: "ChangeGalaxyHandleResultPacket");
                       str.Append(value: " { ");
                       // PrintMembers also writes the public PacketType, so the output looks like
                       // "ChangeGalaxyHandleResultPacket { PacketType = ChangeGalaxyHandleResult,
                       // Result = ... }". The trailing space is added only when at least one
                       // member was written.
                       if (this.PrintMembers(builder: str))
                           str.Append(value: ' ');
                       str.Append(value: '}');

                       return str.ToString();
    }
}
