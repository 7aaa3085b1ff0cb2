using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient
{
    /// <summary>
    /// Sent by the Flight Service in response to a <see cref="FlightServiceServerPacketType.LogIn"/> packet.
    /// </summary>
    [DataContract]
    public record LoginResultPacket : IFlightServiceClientPayload
    {
        /// <summary>
        /// Creates a new instance of a <see cref="LoginResultPacket"/>.
        /// </summary>
        /// <param name="result">The result of the log-in attempt.</param>
        public LoginResultPacket(LogInResult result)
        {
            // Stored without any check. Result is the only serialized member (Order 0). Read the
            // packet type through the public PacketType, because the explicit
            // IGenericPayload.PacketType always throws NotSupportedException.
            this.Result = result;
        }

        /// <inheritdoc/>
        [global::System.Runtime.Serialization.IgnoreDataMember]
        GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

        /// <inheritdoc/>
        [global::System.Runtime.Serialization.IgnoreDataMember]
        public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.LoginResult;

        /// <summary>
        /// Gets the result of the log-in attempt.
        /// </summary>
        [DataMember(Order = 0)]
        public LogInResult Result { get; init; }
    }
}
