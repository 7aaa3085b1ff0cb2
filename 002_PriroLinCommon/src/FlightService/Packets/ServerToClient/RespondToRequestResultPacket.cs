using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient
{
    /// <summary>
    /// Sent by the Flight Service in response to a <see cref="RespondToRequestPacket"/> packet.
    /// </summary>
    [DataContract]
    public record RespondToRequestResultPacket : IFlightServiceClientPayload
    {
        /// <summary>
        /// Creates a new instance of a <see cref="RespondToRequestResultPacket"/>.
        /// </summary>
        /// <param name="result">The result of the respond-to-request request.</param>
        public RespondToRequestResultPacket(TeamManagementResult result)
        {
            // Stored without any check. The respond-to-invite reply uses the same
            // TeamManagementResult type, so only PacketType (RespondToRequestResult) tells the two
            // apart. The explicit IGenericPayload.PacketType always throws NotSupportedException.
            this.Result = result;
        }

        /// <inheritdoc/>
        [global::System.Runtime.Serialization.IgnoreDataMember]
        GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

        /// <inheritdoc/>
        [global::System.Runtime.Serialization.IgnoreDataMember]
        public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.RespondToRequestResult;

        /// <summary>
        /// Gets the result of the respond-to-request request.
        /// </summary>
        [DataMember(Order = 0)]
        public TeamManagementResult Result { get; init; }
    }
}
