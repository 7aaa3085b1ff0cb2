using System;
using System.Runtime.Serialization;
using System.Text;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// This packet is sent from the flight service to the client to indicate whether a galaxy communication
/// preferences change succeeded or not.
/// </summary>
[DataContract]
public record ChangeGalaxyCommunicationPreferencesResultPacket : IFlightServiceClientPayload
{
    /// <summary>
    /// Creates a new galaxy communication preferences change result packet.
    /// </summary>
    /// <param name="result">Whether the requested galaxy communication preferences change succeeded or not</param>
    public ChangeGalaxyCommunicationPreferencesResultPacket(bool result)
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
                                                       .ChangeGalaxyCommunicationPreferencesResult;

    /// <summary>
    /// Whether the requested galaxy communication preferences change succeeded or not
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
                       str.Append(value: "ChangeGalaxyCommunicationPreferencesResultPacket");
                       str.Append(value: " { ");
                       // PrintMembers returns true only if it wrote a member, so the space before
                       // the brace appears only then, e.g.
                       // "ChangeGalaxyCommunicationPreferencesResultPacket { PacketType =
                       // ChangeGalaxyCommunicationPreferencesResult, Result = True }".
                       if (this.PrintMembers(builder: str))
                           str.Append(value: ' ');
                       str.Append(value: '}');

                       return str.ToString();
    }
}
