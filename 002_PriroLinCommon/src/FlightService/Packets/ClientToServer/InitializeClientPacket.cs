/*
 * Carries the client's version and machine details to the flight service, serializing the six
 * properties in their DataMember order, 0 through 5.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;


namespace PriroLin.Common.FlightService.Packets.ClientToServer;


/// <summary>
/// The packet being sent when initializing the client.
/// </summary>
[DataContract]
public record InitializeClientPacket([property: DataMember(Order = 0)] VersionWrapper VersionWrapper, [property: DataMember(Order = 1)] string MacAddress, [property: DataMember(Order = 2)] string OperatingSystemName, [property: DataMember(Order = 3)] string MachineName, [property: DataMember(Order = 4)] string MachineUserName, [property: DataMember(Order = 5)] string Resolution) :
    IFlightServiceClientPayload
{
    /// <summary>
    /// Kept out of serialization; tags the payload as InitializeClient.
    /// </summary>
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.InitializeClient;

    /// <summary>
    /// Reading the type through the generic payload interface throws NotSupportedException, so
    /// callers must use the flight-service PacketType.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
}
