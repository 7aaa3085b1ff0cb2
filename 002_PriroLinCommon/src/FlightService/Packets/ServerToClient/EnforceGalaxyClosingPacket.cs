using System;
using System.Runtime.Serialization;
using System.Text;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// This packet is sent from the flight service to the client to indicate that the latter should close the
/// connection to the current galaxy, if any exists.
/// </summary>
[DataContract]
public record EnforceGalaxyClosingPacket : IFlightServiceClientPayload
{
    /// <summary>
    /// <inheritdoc />
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    
    /// <summary>
    /// <inheritdoc />
    /// </summary>
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.EnforceGalaxyClosing;

    /// <summary>
    /// <inheritdoc />
    /// </summary>
    public override string ToString()
    {
        var str = new StringBuilder();
                       str.Append(value: "EnforceGalaxyClosingPacket");
                       str.Append(value: " { ");
                       // There are no data members, so the packet type alone tells the client to
                       // close its galaxy connection. PrintMembers still writes the public
                       // PacketType, giving "EnforceGalaxyClosingPacket { PacketType =
                       // EnforceGalaxyClosing }".
                       if (this.PrintMembers(builder: str))
                           str.Append(value: ' ');
                       str.Append(value: '}');

                       return str.ToString();
    }
}
