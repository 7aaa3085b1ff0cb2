using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using PriroLin.Common.PlanetaryData;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient
{
    /// <summary>
    /// Sent by the Flight Service in response to a <see cref="FlightServiceServerPacketType.GetBasicPlanetOwnerInfo"/> packet.
    /// </summary>
    [DataContract]
    public record SendBasicPlanetOwnerInfoToClientPacket : IFlightServiceClientPayload
    {
        /// <summary>
        /// Creates a new instance of a <see cref="SendBasicPlanetOwnerInfoToClientPacket"/>.
        /// </summary>
        /// <param name="planetLetter">The planet letter.</param>
        /// <param name="ownerInfo">The basic owner info.</param>
        public SendBasicPlanetOwnerInfoToClientPacket(int planetLetter, BasicOwnerInfo ownerInfo)
        {
            // PlanetLetter is an int and its range is not checked. It is serialized first (Order
            // 0), before OwnerInfo (Order 1).
            this.PlanetLetter = planetLetter;
            // A null OwnerInfo is stored unchecked. Reading the packet type through
            // IGenericPayload always throws NotSupportedException, so use the public PacketType.
            this.OwnerInfo = ownerInfo;
        }

        /// <inheritdoc/>
        [global::System.Runtime.Serialization.IgnoreDataMember]
        GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

        /// <inheritdoc/>
        [global::System.Runtime.Serialization.IgnoreDataMember]
        public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendBasicPlanetOwnerInfoToClient;

        /// <summary>
        /// Gets the planet letter.
        /// </summary>
        [DataMember(Order = 0)]
        public int PlanetLetter { get; init; }

        /// <summary>
        /// Gets the basic owner info.
        /// </summary>
        [DataMember(Order = 1)]
        public BasicOwnerInfo OwnerInfo { get; init; }
    }
}
