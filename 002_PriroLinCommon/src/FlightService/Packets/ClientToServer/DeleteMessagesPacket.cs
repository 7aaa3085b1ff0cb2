using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

/// <summary>
/// Remove a collection of messages from the Broker. Sent by client.
/// </summary>
[DataContract]
public record DeleteMessagesPacket(
    [property: DataMember(Order = 0)] Collection<int> MessageIds) : IFlightServiceClientPayload
{
        /// <summary>
        /// Always throws when read through IGenericPayload.
        /// </summary>
        [IgnoreDataMember]
        GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
        /// <summary>
        /// Not serialized, so MessageIds is the only field written.
        /// </summary>
        [IgnoreDataMember]
        public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.DeleteMessages;
}
