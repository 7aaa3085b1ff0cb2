using System;
using System.Runtime.Serialization;
using System.Text;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// This packet is sent from the flight service to the client to indicate whether a global communication
/// preferences change succeeded or not.
/// </summary>
[DataContract]
public record ChangeGlobalCommunicationPreferencesResultPacket : IFlightServiceClientPayload
{
    /// <summary>
    /// Creates a new global communication preferences change result packet.
    /// </summary>
    /// <param name="result">Whether the requested global communication preferences change succeeded or not</param>
    public ChangeGlobalCommunicationPreferencesResultPacket(bool result)
    {
        // Result is the only data member, so it is everything the client receives; true means the
        // change succeeded. PacketType is left out of the contract and is fixed for this type.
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
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType
                                                       .ChangeGlobalCommunicationPreferencesResult;

    /// <summary>
    /// Whether the requested global communication preferences change succeeded or not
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
                       str.Append(value: "ChangeGlobalCommunicationPreferencesResultPacket");
                       str.Append(value: " { ");
                       // PrintMembers returns true only if it wrote a member, so the space before
                       // the brace appears only then, e.g.
                       // "ChangeGlobalCommunicationPreferencesResultPacket { PacketType =
                       // ChangeGlobalCommunicationPreferencesResult, Result = False }".
                       if (this.PrintMembers(builder: str))
                           str.Append(value: ' ');
                       str.Append(value: '}');

                       return str.ToString();
    }
}
