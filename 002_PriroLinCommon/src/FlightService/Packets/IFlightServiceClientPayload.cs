/*
 * Marks a payload with its flight-service packet type, which serialization leaves out.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets;

public interface IFlightServiceClientPayload : IGenericPayload
{
	[IgnoreDataMember]
	FlightServiceClientPacketType PacketType { get; }
}
