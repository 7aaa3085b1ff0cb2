/*
 * Sends a system library to a flight-service client together with a flag, serialized as two
 * ordered members so the library is written before the flag.
 */
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using PriroLin.Common.StarData;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendStarEntranceLibraryToClientPacket :
    IFlightServiceClientPayload
{
	public SendStarEntranceLibraryToClientPacket(SystemLibrary systemLibrary, bool isShip)
	{
		SystemLibrary = systemLibrary;
		IsShip = isShip;
	}

	[IgnoreDataMember]
	GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

	[IgnoreDataMember]
	public FlightServiceClientPacketType PacketType =>
		FlightServiceClientPacketType.SendStarEntranceLibraryToClient;

	[DataMember(Order = 0)]
	public SystemLibrary SystemLibrary { get; init; }

	/// <summary>
	/// Order 1 places this after SystemLibrary; changing either Order value changes the serialized
	/// layout that sender and receiver must share.
	/// </summary>
	[DataMember(Order = 1)]
	public bool IsShip { get; init; }
}
