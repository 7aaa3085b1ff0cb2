using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.StarData;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient
{
    /// <summary>
    /// Sent by the Flight Service in response to a <see cref="FlightServiceServerPacketType.GetBouncePlanetList"/> or <see cref="FlightServiceServerPacketType.GetMyBasesList"/> packet.
    /// </summary>
    [DataContract]
    public record SendBaseListToClientPacket : IFlightServiceClientPayload
    {
        /// <summary>
        /// Creates a new instance of a <see cref="SendBaseListToClientPacket"/>.
        /// </summary>
        /// <param name="baseLibraries">The list of base libraries.</param>
        /// <param name="bases">The list of bases.</param>
        /// <param name="isCommand">Indicates whether the packet is a command or response.</param>
        public SendBaseListToClientPacket(Collection<SystemLibrary> baseLibraries, Collection<Base> bases, bool isCommand)
        {
            // Both collections are kept by reference, not copied, so later changes by the caller
            // show in this packet. Null is accepted unchecked. Serialized order is BaseLibraries
            // (0), then Bases (1), then IsCommand (2).
            this.BaseLibraries = baseLibraries;
            this.Bases = bases;
            // One packet type answers both the bounce-planet and my-bases list requests.
            // PacketType is the same in both cases, so only this flag tells a command from a
            // response.
            this.IsCommand = isCommand;
        }

        /// <inheritdoc/>
        [global::System.Runtime.Serialization.IgnoreDataMember]
        GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

        /// <inheritdoc/>
        [global::System.Runtime.Serialization.IgnoreDataMember]
        public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendBaseListToClient;

        /// <summary>
        /// The list of galaxy base libraries.
        /// </summary>
        [DataMember(Order = 0)]
        public Collection<SystemLibrary> BaseLibraries { get; init; }

        /// <summary>
        /// The list of bases.
        /// </summary>
        [DataMember(Order = 1)]
        public Collection<Base> Bases { get; init; }

        /// <summary>
        /// Indicates whether the packet is a command or response.
        /// </summary>
        [DataMember(Order = 2)]
        public bool IsCommand { get; init; }
    }
}
