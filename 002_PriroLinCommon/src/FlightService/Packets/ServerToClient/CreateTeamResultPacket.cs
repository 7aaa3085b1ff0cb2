using System;
using System.Runtime.Serialization;
using System.Text;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// This packet is sent from the flight service to the client to indicate whether a team creation succeeded
/// or not.
/// </summary>
[DataContract]
public record CreateTeamResultPacket : IFlightServiceClientPayload
{
    /// <summary>
    /// Creates a new team creation result packet.
    /// </summary>
    /// <param name="result">Whether the requested team creation succeeded or not</param>
    public CreateTeamResultPacket(TeamManagementResult result)
    {
        // Result is the only data member, so the client learns the outcome from it alone.
        // PacketType is kept out of the contract and is fixed for this type.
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
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.CreateTeamResult;

    /// <summary>
    /// Whether the requested team creation succeeded or not
    /// </summary>
    [DataMember(
        Order = 0
    )]
    public TeamManagementResult Result { get; init; }

    /// <summary>
    /// <inheritdoc />
    /// </summary>
    public override string ToString()
    {
        var str = new StringBuilder();
                       str.Append(value: "CreateTeamResultPacket");
                       str.Append(value: " { ");
                       // PrintMembers returns true only if it wrote a member, which adds the space
                       // before the closing brace, e.g. "CreateTeamResultPacket { PacketType =
                       // CreateTeamResult, Result = ... }".
                       if (this.PrintMembers(builder: str))
                           str.Append(value: ' ');
                       str.Append(value: '}');

                       return str.ToString();
    }
}
