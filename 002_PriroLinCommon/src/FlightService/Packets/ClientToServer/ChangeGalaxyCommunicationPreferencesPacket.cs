/*
 * Carries an alternate contact email and a CommunicationPreferences value for the current
 * GalaxyIdentity. It is serialized as a data contract: the email goes first, the preferences
 * second, and neither packet-type property is written.
 */
using System.Runtime.Serialization;
using PriroLin.Common.Networking;
using PriroLin.Common.Networking.Packets;
using PriroLin.Common.PlayerData;

namespace PriroLin.Common.FlightService.Packets.ClientToServer;

/// <summary>
/// Changes the Communication Preferences on the current <see cref="GalaxyIdentity"/>. Sent by client.
/// </summary>
[DataContract]
public record ChangeGalaxyCommunicationPreferencesPacket : IFlightServiceClientPayload
{
    public ChangeGalaxyCommunicationPreferencesPacket(string alternateCommunicationEmail, CommunicationPreferences communicationPreferences)
    {
        AlternatCommunicationEmail = alternateCommunicationEmail;
        CommunicationPreferences = communicationPreferences;
    }

    /// <summary>
    /// Reading the type through IGenericPayload throws NotSupportedException, so code that routes
    /// this packet must use the flight-service PacketType below.
    /// </summary>
    [IgnoreDataMember]
    GenericPacketType IGenericPayload.PacketType => throw new NotSupportedException();
    [IgnoreDataMember]
    public FlightServiceClientPacketType PacketType => FlightServiceClientPacketType.ChangeGalaxyCommunicationPreferences;

    /// <summary>
    /// Order 0 puts the email before the preferences on the wire, and both ends must agree on this
    /// layout.
    /// </summary>
    [DataMember(Order = 0)]
    public string AlternatCommunicationEmail { get; init; }

    [DataMember(Order = 1)]
    public CommunicationPreferences CommunicationPreferences { get; init; }
}
