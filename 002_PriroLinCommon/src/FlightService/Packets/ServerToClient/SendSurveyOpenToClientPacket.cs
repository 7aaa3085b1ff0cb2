/*
 * Wraps one SurveyOpen result for a flight-service client as a data-contract record whose single
 * serialized member is SurveyOpen at order 0.
 */
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using PriroLin.Common.PlanetaryData;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendSurveyOpenToClientPacket : IFlightServiceClientPayload
{
	public SendSurveyOpenToClientPacket(SurveyOpen surveyOpen)
	{
		SurveyOpen = surveyOpen;
	}

	/// <summary>
	/// Through IGenericPayload this member throws NotSupportedException, so generic handling must
	/// not ask for the packet type.
	/// </summary>
	[IgnoreDataMember]
	GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

	[IgnoreDataMember]
	public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendSurveyOpenToClient;

	[DataMember(Order = 0)]
	public SurveyOpen SurveyOpen { get; init; }
}
