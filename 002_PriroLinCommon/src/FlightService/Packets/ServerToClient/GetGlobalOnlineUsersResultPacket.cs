/*
 * Returns a string Result for the GetGlobalOnlineUsersResult packet type, declared non-nullable,
 * unlike the string results of the report packets.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

/// <summary>
/// The nullable annotation is not enforced at runtime, so a deserialized Result can still be null;
/// the IGenericPayload PacketType throws NotSupportedException.
/// </summary>
[DataContract]
public record GetGlobalOnlineUsersResultPacket(
	[property: DataMember(Order = 0)]
	string Result
	) : IFlightServiceClientPayload
{
	/// <inheritdoc />
	[IgnoreDataMember]
	GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

	/// <inheritdoc />
	[IgnoreDataMember]
	public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.GetGlobalOnlineUsersResult;
}
