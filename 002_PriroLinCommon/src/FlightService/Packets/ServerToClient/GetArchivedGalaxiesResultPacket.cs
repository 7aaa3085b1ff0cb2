/*
 * Returns a Collection of ArchivedGalaxy items as Result for the GetArchivedGalaxiesResult packet
 * type, serialized as the single contract member at Order 0.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// Record equality compares Result with the default comparer, and Collection does not override
/// Equals, so two packets holding equal items in separate collections are unequal.
/// </summary>
[DataContract]
public record GetArchivedGalaxiesResultPacket(
	[property: DataMember(Order = 0)]
	Collection<ArchivedGalaxy> Result
	) : IFlightServiceClientPayload
{
	/// <inheritdoc />
	[IgnoreDataMember]
	GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

	/// <inheritdoc />
	[IgnoreDataMember]
	public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetArchivedGalaxiesResult;
}
