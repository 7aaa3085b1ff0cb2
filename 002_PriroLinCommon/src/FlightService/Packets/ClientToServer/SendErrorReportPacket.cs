/*
 * Reuses the generic error-report packet's text and description and adds only the flight-service
 * SendErrorReport tag; the description defaults to an empty string.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

[DataContract]
public record SendErrorReportPacket(string ErrorText, string ErrorDescription = "") :
    Networking.Packets.ClientToServer.SendErrorReportPacket(ErrorText, ErrorDescription), IFlightServiceClientPayload {
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.SendErrorReport;
}
