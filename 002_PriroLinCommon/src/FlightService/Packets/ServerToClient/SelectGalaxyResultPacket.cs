using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient
{
    /// <summary>
    /// Sent by the Flight Service in response to a <see cref="SelectGalaxyPacket"/> packet.
    /// </summary>
    [DataContract]
    public record SelectGalaxyResultPacket : IFlightServiceClientPayload
    {
        /// <summary>
        /// Creates a new instance of a <see cref="SelectGalaxyResultPacket"/>.
        /// </summary>
        /// <param name="result">The result of the select-galaxy request.</param>
        public SelectGalaxyResultPacket(SelectGalaxyResultWrapper result)
        {
            // A null wrapper is stored unchecked. Result is the only serialized member (Order 0).
            // Reading the packet type through IGenericPayload always throws NotSupportedException,
            // so callers must use the public PacketType.
            this.Result = result;
        }

        /// <inheritdoc/>
        [global::System.Runtime.Serialization.IgnoreDataMember]
        GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

        /// <inheritdoc/>
        [global::System.Runtime.Serialization.IgnoreDataMember]
        public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SelectGalaxyResult;

        /// <summary>
        /// Gets the result of the select-galaxy request.
        /// </summary>
        [DataMember(Order = 0)]
        public SelectGalaxyResultWrapper Result { get; init; }
    }
}
