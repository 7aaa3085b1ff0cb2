using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient
{
    /// <summary>
    /// Sent by the Flight Service in response to a <see cref="SelectStartLocationPacket"/> packet.
    /// </summary>
    [DataContract]
    public record SelectStartLocationResultPacket : IFlightServiceClientPayload
    {
        /// <summary>
        /// Creates a new instance of a <see cref="SelectStartLocationResultPacket"/>.
        /// </summary>
        /// <param name="result">The result of the select-start-location request.</param>
        public SelectStartLocationResultPacket(SelectStartLocationResult result)
        {
            // Stored without any check. Result is the single serialized member at Order 0, and any
            // new member needs a higher Order so Result keeps its place.
            // IGenericPayload.PacketType always throws NotSupportedException.
            this.Result = result;
        }

        /// <inheritdoc/>
        [global::System.Runtime.Serialization.IgnoreDataMember]
        GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

        /// <inheritdoc/>
        [global::System.Runtime.Serialization.IgnoreDataMember]
        public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SelectStartLocationResult;

        /// <summary>
        /// Gets the result of the select-start-location request.
        /// </summary>
        [DataMember(Order = 0)]
        public SelectStartLocationResult Result { get; init; }
    }
}
