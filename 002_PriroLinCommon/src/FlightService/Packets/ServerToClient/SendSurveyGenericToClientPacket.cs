/*
 * Wraps one SurveyGeneric result for a flight-service client; SurveyGeneric is the only serialized
 * member, and the constructor accepts null because it assigns without checking.
 */
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using PriroLin.Common.PlanetaryData;
using System.Runtime.Serialization;

namespace PriroLin.Common.FlightService.Packets.ServerToClient;

[DataContract]
public record SendSurveyGenericToClientPacket : IFlightServiceClientPayload
{
	public SendSurveyGenericToClientPacket(SurveyGeneric surveyGeneric)
	{
		SurveyGeneric = surveyGeneric;
	}

	[IgnoreDataMember]
	GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();

	/// <summary>
	/// Not serialized, so a receiver gets this tag from the record's type rather than from the
	/// data.
	/// </summary>
	[IgnoreDataMember]
	public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendSurveyGenericToClient;

	[DataMember(Order = 0)]
	public SurveyGeneric SurveyGeneric { get; init; }
}
