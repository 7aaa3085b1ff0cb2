/*
 * Describes the header of a flight-service packet and turns its one-byte packet type into the CLR
 * type of the payload that follows it. A header is built empty, from a
 * FlightServiceClientPacketType and a 16-bit id, or by copying the type, compression method and id
 * from another header with the same payload interface. The PayloadType getter casts the stored
 * byte back to the enum and looks it up in a single switch over both request kinds and the Result
 * and server-sent kinds, so one header class describes traffic in either direction. A byte with no
 * matching arm throws NotSupportedException instead of yielding a type.
 */
using System;
using System.Runtime.Serialization;

using PriroLin.Common.FlightService.Packets.ClientToServer;
using PriroLin.Common.FlightService.Packets.ServerToClient;
using PriroLin.Common.Networking.Packets;

namespace PriroLin.Common.FlightService.Packets
{
    /// <summary>
    /// With DataContract applied, contract-based serializers such as DataContractSerializer handle
    /// only members opted in with DataMember. PayloadType is additionally marked IgnoreDataMember,
    /// so it is never written or read and is always derived from PacketType. The generic argument
    /// fixes IFlightServiceClientPayload as the payload interface this header works with.
    /// </summary>
    [DataContract]
    public class FlightServiceClientPacketHeader : PacketHeader<IFlightServiceClientPayload>
    {
        /// <summary>
        /// Sets nothing itself, so every inherited property keeps whatever the base class's
        /// parameterless construction gives it. Both other constructors chain here through this(),
        /// so any setup added to this body also runs for them, before they assign their own values.
        /// </summary>
        public FlightServiceClientPacketHeader()
        {
        }

        /// <summary>
        /// Builds a header from a packet kind named through the enum and a caller-chosen id, which
        /// as a UInt16 can range from 0 to 65535. PayloadCompressionMethod is not assigned here and
        /// keeps the value left by parameterless construction, so a caller that wants a different
        /// compression method must set it afterwards.
        /// </summary>
        public FlightServiceClientPacketHeader(FlightServiceClientPacketType packetType,
                                               UInt16 uniquePacketId) : this()
        {
            // The enum value is narrowed to a byte for storage, and PayloadType reverses this
            // cast. For example, a header built with FlightServiceClientPacketType.LogIn and id 7
            // later reports typeof(LogInPacket) and still carries id 7. If the enum's underlying
            // type is wider than a byte, a value above 255 would wrap in this unchecked cast and
            // be read back as a different packet kind.
            PacketType = (byte)packetType;
            // Stored unchanged. Nothing in this class checks the id for uniqueness or ties it to
            // the packet type, so what the id identifies depends entirely on how callers choose
            // it.
            UniquePacketId = uniquePacketId;
        }

        /// <summary>
        /// Converts a header held through the generic interface into this concrete class, so the
        /// flight-service PayloadType mapping becomes available for it. The argument is read
        /// without a null check, so passing null fails with a NullReferenceException at the first
        /// property access and no object is produced.
        /// </summary>
        public FlightServiceClientPacketHeader(IPacketHeader<IFlightServiceClientPayload> baseHeader) : this()
        {
            // The raw byte is copied as is, without checking it against the enum. An unrecognised
            // type is therefore accepted here and only surfaces as a NotSupportedException when
            // PayloadType is later read.
            PacketType = baseHeader.PacketType;
            // Carried over so the converted header declares the same compression method as the
            // source header for the payload bytes it describes.
            PayloadCompressionMethod = baseHeader.PayloadCompressionMethod;
            // These three values are the only ones this constructor reads from the source header,
            // so any other state the source carries is not transferred to the new instance.
            UniquePacketId = baseHeader.UniquePacketId;
        }

        /// <summary>
        /// Overrides the base member with a computed value that stores no data of its own. It is
        /// recomputed from PacketType on every read, so changing PacketType on an existing header
        /// immediately changes the reported payload type.
        /// </summary>
        [IgnoreDataMember]
        public override Type PayloadType
        {
            // Each read repeats the lookup and returns a Type object, never a payload instance.
            // Code that needs the payload itself has to create or deserialize it from this type,
            // and it should expect the getter to throw for unknown packet bytes.
            get
            {
                // The stored byte is cast back to the enum. C# allows this for any byte value,
                // including values that name no member, so whether a byte is valid is decided only
                // by whether an arm matches it. The table mixes request kinds, their Result
                // replies and the Send...ToClient kinds. A new packet kind needs an enum member, a
                // payload class and an arm here; without the arm, reads reach the discard arm and
                // throw NotSupportedException, with the raw byte shown in decimal in the message.
                // Repeating a constant in two arms is a compile error, so each kind maps to
                // exactly one type.
                return (FlightServiceClientPacketType)PacketType switch
                {
                    FlightServiceClientPacketType.NegotiateCommunication                 => typeof(NegotiateCommunicationPacket),
                    FlightServiceClientPacketType.SendErrorReport                        => typeof(SendErrorReportPacket),
                    FlightServiceClientPacketType.InitializeClient                       => typeof(InitializeClientPacket),
                    FlightServiceClientPacketType.LogIn                                  => typeof(LogInPacket),
                    FlightServiceClientPacketType.ListGalaxies                           => typeof(ListGalaxiesPacket),
                    FlightServiceClientPacketType.SelectGalaxy                           => typeof(SelectGalaxyPacket),
                    FlightServiceClientPacketType.TakeFlight                             => typeof(TakeFlightPacket),
                    FlightServiceClientPacketType.SelectStartLocation                    => typeof(SelectStartLocationPacket),
                    FlightServiceClientPacketType.SelectStartingShip                     => typeof(SelectStartingShipPacket),
                    FlightServiceClientPacketType.SendGalaxyDeselectToServer             => typeof(SendGalaxyDeselectToServerPacket),
                    FlightServiceClientPacketType.Disconnect                             => typeof(DisconnectPacket),
                    FlightServiceClientPacketType.EnterGlobalRadioRoom                   => typeof(EnterGlobalRadioRoomPacket),
                    FlightServiceClientPacketType.EnterGalaxyRadioRoom                   => typeof(EnterGalaxyRadioRoomPacket),
                    FlightServiceClientPacketType.CreateTeam                             => typeof(CreateTeamPacket),
                    FlightServiceClientPacketType.DisbandTeam                            => typeof(DisbandTeamPacket),
                    FlightServiceClientPacketType.LeaveTeam                              => typeof(LeaveTeamPacket),
                    FlightServiceClientPacketType.KickMember                             => typeof(KickMemberPacket),
                    FlightServiceClientPacketType.SendInvite                             => typeof(SendInvitePacket),
                    FlightServiceClientPacketType.RespondToInvite                        => typeof(RespondToInvitePacket),
                    FlightServiceClientPacketType.SendRequest                            => typeof(SendRequestPacket),
                    FlightServiceClientPacketType.RespondToRequest                       => typeof(RespondToRequestPacket),
                    FlightServiceClientPacketType.SendMessage                            => typeof(SendMessagePacket),
                    FlightServiceClientPacketType.SendCommandToServer                    => typeof(SendCommandToServerPacket),
                    FlightServiceClientPacketType.GetMessageHeaders                      => typeof(GetMessageHeadersPacket),
                    FlightServiceClientPacketType.GetMessage                             => typeof(GetMessagePacket),
                    FlightServiceClientPacketType.GetMessages                            => typeof(GetMessagesPacket),
                    FlightServiceClientPacketType.DeleteMessage                          => typeof(DeleteMessagePacket),
                    FlightServiceClientPacketType.DeleteMessages                         => typeof(DeleteMessagesPacket),
                    FlightServiceClientPacketType.SendPongToServer                       => typeof(SendPongToServerPacket),
                    FlightServiceClientPacketType.GetPlayersList                         => typeof(GetPlayersListPacket),
                    FlightServiceClientPacketType.GetPlayerThreePartId                   => typeof(GetPlayerThreePartIdPacket),
                    FlightServiceClientPacketType.GetTeamsList                           => typeof(GetTeamsListPacket),
                    FlightServiceClientPacketType.GetTeamManagementList                  => typeof(GetTeamManagementListPacket),
                    FlightServiceClientPacketType.UpdateTeamInfo                         => typeof(UpdateTeamInfoPacket),
                    FlightServiceClientPacketType.UpdatePlayerTeamPermission             => typeof(UpdatePlayerTeamPermissionPacket),
                    FlightServiceClientPacketType.GetTeamThreePartId                     => typeof(GetTeamThreePartIdPacket),
                    FlightServiceClientPacketType.GetMyPlanet                            => typeof(GetMyPlanetPacket),
                    FlightServiceClientPacketType.UpdatePlanet                           => typeof(UpdatePlanetPacket),
                    FlightServiceClientPacketType.GetEconomicReport                      => typeof(GetEconomicReportPacket),
                    FlightServiceClientPacketType.GetAllEconomicReports                  => typeof(GetAllEconomicReportsPacket),
                    FlightServiceClientPacketType.GetScoreboardPlayers                   => typeof(GetScoreboardPlayersPacket),
                    FlightServiceClientPacketType.GetScoreboardTeams                     => typeof(GetScoreboardTeamsPacket),
                    FlightServiceClientPacketType.GetScoreboardPlayer                    => typeof(GetScoreboardPlayerPacket),
                    FlightServiceClientPacketType.GetScoreboardTeam                      => typeof(GetScoreboardTeamPacket),
                    FlightServiceClientPacketType.GetScoreboardFinal                     => typeof(GetScoreboardFinalPacket),
                    FlightServiceClientPacketType.GetGlobalOnlineUsers                   => typeof(GetGlobalOnlineUsersPacket),
                    FlightServiceClientPacketType.ChangeGlobalHandle                     => typeof(ChangeGlobalHandlePacket),
                    FlightServiceClientPacketType.ChangeGalaxyHandle                     => typeof(ChangeGalaxyHandlePacket),
                    FlightServiceClientPacketType.GetArchivedGalaxies                    => typeof(GetArchivedGalaxiesPacket),
                    FlightServiceClientPacketType.GetArchivedGalaxyScoreboard            => typeof(GetArchivedGalaxyScoreboardPacket),
                    FlightServiceClientPacketType.ChangeGlobalCommunicationPreferences   => typeof(ChangeGlobalCommunicationPreferencesPacket),
                    FlightServiceClientPacketType.ChangeGalaxyCommunicationPreferences   => typeof(ChangeGalaxyCommunicationPreferencesPacket),
                    FlightServiceClientPacketType.ChangeGalaxyCommunicationPreferencesResult => typeof(ChangeGalaxyCommunicationPreferencesResultPacket),
                    FlightServiceClientPacketType.ChangeGlobalCommunicationPreferencesResult => typeof(ChangeGlobalCommunicationPreferencesResultPacket),
                    FlightServiceClientPacketType.GetArchivedGalaxiesResult              => typeof(GetArchivedGalaxiesResultPacket),
                    FlightServiceClientPacketType.GetArchivedGalaxyScoreboardResult      => typeof(GetArchivedGalaxyScoreboardResultPacket),
                    FlightServiceClientPacketType.SendUserScoresToClient                 => typeof(SendUserScoresToClientPacket),
                    FlightServiceClientPacketType.SendGalaxyInfoToClient                 => typeof(SendGalaxyInfoToClientPacket),
                    FlightServiceClientPacketType.GetGlobalOnlineUsersResult             => typeof(GetGlobalOnlineUsersResultPacket),
                    FlightServiceClientPacketType.ChangeGalaxyHandleResult               => typeof(ChangeGalaxyHandleResultPacket),
                    FlightServiceClientPacketType.ChangeGlobalHandleResult               => typeof(ChangeGlobalHandleResultPacket),
                    FlightServiceClientPacketType.GetScoreboardFinalResult               => typeof(GetScoreboardFinalResultPacket),
                    FlightServiceClientPacketType.GetScoreboardTeamResult                => typeof(GetScoreboardTeamResultPacket),
                    FlightServiceClientPacketType.GetScoreboardPlayerResult              => typeof(GetScoreboardPlayerResultPacket),
                    FlightServiceClientPacketType.GetScoreboardTeamsResult               => typeof(GetScoreboardTeamsResultPacket),
                    FlightServiceClientPacketType.GetScoreboardPlayersResult             => typeof(GetScoreboardPlayersResultPacket),
                    FlightServiceClientPacketType.GetAllEconomicReportsResult            => typeof(GetAllEconomicReportsResultPacket),
                    FlightServiceClientPacketType.GetEconomicReportResult                => typeof(GetEconomicReportResultPacket),
                    FlightServiceClientPacketType.UpdatePlanetResult                     => typeof(UpdatePlanetResultPacket),
                    FlightServiceClientPacketType.GetMyPlanetResult                      => typeof(GetMyPlanetResultPacket),
                    FlightServiceClientPacketType.GetTeamThreePartIdResult               => typeof(GetTeamThreePartIdResultPacket),
                    FlightServiceClientPacketType.UpdatePlayerTeamPermissionResult       => typeof(UpdatePlayerTeamPermissionResultPacket),
                    FlightServiceClientPacketType.UpdateTeamInfoResult                   => typeof(UpdateTeamInfoResultPacket),
                    FlightServiceClientPacketType.GetTeamManagementListResult            => typeof(GetTeamManagementListResultPacket),
                    FlightServiceClientPacketType.GetTeamsListResult                     => typeof(GetTeamsListResultPacket),
                    FlightServiceClientPacketType.GetPlayerThreePartIdResult             => typeof(GetPlayerThreePartIdResultPacket),
                    FlightServiceClientPacketType.GetPlayersListResult                   => typeof(GetPlayersListResultPacket),
                    FlightServiceClientPacketType.DeleteMessagesResult                   => typeof(DeleteMessagesResultPacket),
                    FlightServiceClientPacketType.DeleteMessageResult                    => typeof(DeleteMessageResultPacket),
                    FlightServiceClientPacketType.GetMessagesResult                      => typeof(GetMessagesResultPacket),
                    FlightServiceClientPacketType.GetMessageResult                       => typeof(GetMessageResultPacket),
                    FlightServiceClientPacketType.GetMessageHeadersResult                => typeof(GetMessageHeadersResultPacket),
                    FlightServiceClientPacketType.SendMessageResult                      => typeof(SendMessageResultPacket),
                    FlightServiceClientPacketType.RespondToRequestResult                 => typeof(RespondToRequestResultPacket),
                    FlightServiceClientPacketType.SendRequestResult                      => typeof(SendRequestResultPacket),
                    FlightServiceClientPacketType.RespondToInviteResult                  => typeof(RespondToInviteResultPacket),
                    FlightServiceClientPacketType.SendInviteResult                       => typeof(SendInviteResultPacket),
                    FlightServiceClientPacketType.KickMemberResult                       => typeof(KickMemberResultPacket),
                    FlightServiceClientPacketType.LeaveTeamResult                        => typeof(LeaveTeamResultPacket),
                    FlightServiceClientPacketType.DisbandTeamResult                      => typeof(DisbandTeamResultPacket),
                    FlightServiceClientPacketType.CreateTeamResult                       => typeof(CreateTeamResultPacket),
                    FlightServiceClientPacketType.EnterGalaxyRadioRoomResult             => typeof(EnterGalaxyRadioRoomResultPacket),
                    FlightServiceClientPacketType.EnterGlobalRadioRoomResult             => typeof(EnterGlobalRadioRoomResultPacket),
                    FlightServiceClientPacketType.DisconnectResult                       => typeof(DisconnectResultPacket),
                    FlightServiceClientPacketType.SendGalaxyDeselectToServerResult       => typeof(SendGalaxyDeselectToServerResultPacket),
                    FlightServiceClientPacketType.SelectStartingShipResult               => typeof(SelectStartingShipResultPacket),
                    FlightServiceClientPacketType.SelectStartLocationResult              => typeof(SelectStartLocationResultPacket),
                    FlightServiceClientPacketType.TakeFlightResult                       => typeof(TakeFlightResultPacket),
                    FlightServiceClientPacketType.SelectGalaxyResult                     => typeof(SelectGalaxyResultPacket),
                    FlightServiceClientPacketType.ListGalaxiesResult                     => typeof(ListGalaxiesResultPacket),
                    FlightServiceClientPacketType.EnforceGalaxyClosing                   => typeof(EnforceGalaxyClosingPacket),
                    FlightServiceClientPacketType.SendTorpedoLoadToClient                => typeof(SendTorpedoLoadToClientPacket),
                    FlightServiceClientPacketType.SendCombatVisualsToClient              => typeof(SendCombatVisualsToClientPacket),
                    FlightServiceClientPacketType.SendDamageGivenToClient                => typeof(SendDamageGivenToClientPacket),
                    FlightServiceClientPacketType.SendDamageTakenToClient                => typeof(SendDamageTakenToClientPacket),
                    FlightServiceClientPacketType.SendCommandBufferCountToClient         => typeof(SendCommandBufferCountToClientPacket),
                    FlightServiceClientPacketType.SendMessageHeadersToClient             => typeof(SendMessageHeadersToClientPacket),
                    FlightServiceClientPacketType.SendBaseListToClient                   => typeof(SendBaseListToClientPacket),
                    FlightServiceClientPacketType.SendTargetInfoToClient                 => typeof(SendTargetInfoToClientPacket),
                    FlightServiceClientPacketType.SendLaserLockStatusToClient            => typeof(SendLaserLockStatusToClientPacket),
                    FlightServiceClientPacketType.SendNavigationTargetLossToClient       => typeof(SendNavigationTargetLossToClientPacket),
                    FlightServiceClientPacketType.SendNavigationTargetToClient           => typeof(SendNavigationTargetToClientPacket),
                    FlightServiceClientPacketType.SendServerTimeToClient                 => typeof(SendServerTimeToClientPacket),
                    FlightServiceClientPacketType.SendStarDataToClient                   => typeof(SendStarDataToClientPacket),
                    FlightServiceClientPacketType.SendShipConfigurationsToClient         => typeof(SendShipConfigurationsToClientPacket),
                    FlightServiceClientPacketType.SendPlayersStatusShortToClient         => typeof(SendPlayersStatusShortToClientPacket),
                    FlightServiceClientPacketType.SendPlayersStatusFullToClient          => typeof(SendPlayersStatusFullToClientPacket),
                    FlightServiceClientPacketType.SendForcedFlightStateToClient          => typeof(SendForcedFlightStateToClientPacket),
                    FlightServiceClientPacketType.SendGlobalSelfStatusToClient           => typeof(SendGlobalSelfStatusToClientPacket),
                    FlightServiceClientPacketType.SendGalaxySelfStatusToClient           => typeof(SendGalaxySelfStatusToClientPacket),
                    FlightServiceClientPacketType.SendStartingShipsToClient              => typeof(SendStartingShipsToClientPacket),
                    FlightServiceClientPacketType.SendStartingLocationsToClient          => typeof(SendStartingLocationsToClientPacket),
                    FlightServiceClientPacketType.SendInventorySelfToClient              => typeof(SendInventorySelfToClientPacket),
                    FlightServiceClientPacketType.SendInventoryOtherToClient             => typeof(SendInventoryOtherToClientPacket),
                    FlightServiceClientPacketType.SendInventoryImpToClient               => typeof(SendInventoryImpToClientPacket),
                    FlightServiceClientPacketType.SendSurveySelfToClient                 => typeof(SendSurveySelfToClientPacket),
                    FlightServiceClientPacketType.SendSurveyOpenToClient                 => typeof(SendSurveyOpenToClientPacket),
                    FlightServiceClientPacketType.SendSurveyGenericToClient              => typeof(SendSurveyGenericToClientPacket),
                    FlightServiceClientPacketType.SendStarEntranceLibraryToClient        => typeof(SendStarEntranceLibraryToClientPacket),
                    FlightServiceClientPacketType.SendBasicPlanetOwnerInfoToClient       => typeof(SendBasicPlanetOwnerInfoToClientPacket),
                    FlightServiceClientPacketType.SendProbeStatusToClient                => typeof(SendProbeStatusToClientPacket),
                    FlightServiceClientPacketType.SendWhoToClient                        => typeof(SendWhoToClientPacket),
                    FlightServiceClientPacketType.SendPingToClient                       => typeof(SendPingToClientPacket),
                    FlightServiceClientPacketType.EnterRadioRoom                         => typeof(EnterRadioRoomPacket),
                    FlightServiceClientPacketType.ExitToMenu                             => typeof(ExitToMenuPacket),
                    FlightServiceClientPacketType.EnterSpace                             => typeof(EnterSpacePacket),
                    FlightServiceClientPacketType.UpdateChatInfo                         => typeof(UpdateChatInfoPacket),
                    FlightServiceClientPacketType.UpdateStatusInfo                       => typeof(UpdateStatusInfoPacket),
                    FlightServiceClientPacketType.SendUpgradeInstructions                => typeof(SendUpgradeInstructionsPacket),
                    FlightServiceClientPacketType.SendInitializeRequiredToClient         => typeof(SendInitializeRequiredToClientPacket),
                    FlightServiceClientPacketType.LoginResult                            => typeof(LoginResultPacket),
                    FlightServiceClientPacketType.SendLogInSuccessfulToClient            => typeof(SendLoginSuccessfulToClientPacket),
                    FlightServiceClientPacketType.SendLogInRequiredToClient              => typeof(SendLogInRequiredToClientPacket),
                    FlightServiceClientPacketType.InitializeClientResult                 => typeof(InitializeClientResultPacket),
                    FlightServiceClientPacketType.NegotiateCommunicationResult           => typeof(NegotiateCommunicationResultPacket),
                    _ => throw new NotSupportedException($"Unsupported Packet Type: {PacketType}")
                };
            }
        }
    }
}
