using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient
{
    /// <summary>
    /// Sent by the Flight Service in response to a <see cref="SelectStartingShipPacket"/> packet.
    /// </summary>
    [DataContract]
    public record SelectStartingShipResultPacket : IFlightServiceClientPayload
    {
        /// <summary>
        /// Creates a new instance of a <see cref="SelectStartingShipResultPacket"/>.
        /// </summary>
        /// <param name="result">The result of the select-starting-ship request.</param>
        public SelectStartingShipResultPacket(bool result)
        {
            // The whole answer is a plain bool: true or false, with no reason code. Reading the
            // packet type through IGenericPayload always throws NotSupportedException, so use the
            // public PacketType instead.
            this.Result = result;
        }

        /// <inheritdoc/>
        [global::System.Runtime.Serialization.IgnoreDataMember]
        GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

        /// <inheritdoc/>
        [global::System.Runtime.Serialization.IgnoreDataMember]
        public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SelectStartingShipResult;

        /// <summary>
        /// Gets the result of the select-starting-ship request.
        /// </summary>
        [DataMember(Order = 0)]
        public bool Result { get; init; }
    }
}
