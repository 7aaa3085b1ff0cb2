/*
 * Builds flight-service client packets for the shared PacketGenerator base, either from a header
 * and payload for sending or from raw bytes for reading. Headers take their packet type from the
 * payload itself, so a payload and its header always agree on type.
 */
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using PriroLin.Common.Networking.Packets.ClientToServer;

namespace PriroLin.Common.FlightService.Packets;

public class
    FlightServiceClientPacketGenerator : PacketGenerator<IFlightServiceClientPayload>
{
    public override Packet<IFlightServiceClientPayload> CreatePacket(PacketSerializationType serialization,
        bool disableCompression, PacketHeader<IFlightServiceClientPayload> header, IFlightServiceClientPayload payload)
    {
        return new FlightServiceClientPacket<IFlightServiceClientPayload>(serialization, disableCompression, header,
            payload);
    }

    public override Packet<IFlightServiceClientPayload>
        CreatePacket(PacketSerializationType serialization, byte[] packetBytes)
    {
        return new FlightServiceClientPacket<IFlightServiceClientPayload>(serialization, packetBytes);
    }

    public override PacketHeader<IFlightServiceClientPayload>
        CreatePacketHeader(IFlightServiceClientPayload payload, ushort uniquePacketId = 0)
    {
        // The unique packet id defaults to 0 when the caller gives none.
        return new FlightServiceClientPacketHeader(payload.PacketType, uniquePacketId);
    }

    public override Packet<IFlightServiceClientPayload>
        CreateErrorReportPacket(PacketSerializationType serialization, bool disableCompression,
            SendErrorReportPacket errorReport)
    {
        // Copies the error text and description from the shared error-report packet into this
        // namespace's ClientToServer payload, so it can travel in a flight-service packet.
        var payload = new ClientToServer.SendErrorReportPacket(
            errorReport.ErrorText,
            errorReport.ErrorDescription);
        // No id is passed here, so error reports get the default id 0.
        var header = CreatePacketHeader(payload);
        return new FlightServiceClientPacket<IFlightServiceClientPayload>(serialization,
            disableCompression, header, payload);
    }
}
