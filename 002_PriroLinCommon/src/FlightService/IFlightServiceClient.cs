using System.Collections.ObjectModel;
using PriroLin.Common.Networking;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.MessageData;

namespace PriroLin.Common.FlightService;

/// <summary>
/// All calls that can be initiated from the client go here.
/// </summary>
public interface IFlightServiceClient
{
    /// <summary>
    /// To negotiate the serialization type to be used for communication. This is always the first call of communication with the server.
    /// </summary>
    Task<NegotiateCommunicationResultWrapper> NegotiateCommunication(PacketSerializationType serialization, bool disableCompression);

    /// <summary>
    /// Sent after NegotiateCommunication so the server can compare the client version;
    /// SendUpgradeInstructions and SendInitializeRequiredToClient on the callback side relate to
    /// this step.
    /// </summary>
    Task<bool> InitializeClient(VersionWrapper clientVersion, string macAddress, string operatingSystemName, string machineName, string machineUserName, string resolution);

    /// <summary>
    /// For making log in requests to the server.
    /// </summary>
    Task<LogInResult> LogIn(string username, string password);

    /// <summary>
    /// Asks the server for a list of galaxies.
    /// </summary>
    Task<Collection<GalaxyInfo>?> ListGalaxies();

    /// <summary>
    /// Requests to select a galaxy to play in. The client passes a choice of galaxy from the list previously
    /// retrieved from the server.
    /// </summary>
    Task<SelectGalaxyResultWrapper?> SelectGalaxy(int galaxyId, bool needStars);

    /// <summary>
    /// Returns FurtherInformationNeeded when the player must still pick a start location or ship
    /// before flying.
    /// </summary>
    Task<TakeFlightResult> TakeFlight();

    /// <summary>
    /// SuccessNeedShip means the location was accepted but SelectStartingShip must follow before
    /// flight.
    /// </summary>
    Task<SelectStartLocationResult> SelectStartLocation(string planetId);

    /// <summary>
    /// The list id indexes the ship configurations pushed by SendStartingShipsToClient.
    /// </summary>
    Task<bool> SelectStartingShip(int listId);

    /// <summary>
    /// Leaving a galaxy matters because a player can only be in one galaxy at a time.
    /// </summary>
    Task<bool> SendGalaxyDeselectToServer();
    Task<bool> CanDisconnect();
    Task<bool> EnterGlobalRadioRoom();
    Task<bool> EnterGalaxyRadioRoom();

    /// <summary>
    /// Every team call answers with a TeamManagementResult, so callers can report why a request was
    /// refused.
    /// </summary>
    Task<TeamManagementResult> CreateTeam(string teamHandle, string teamName);
    Task<TeamManagementResult> DisbandTeam();
    Task<TeamManagementResult> LeaveTeam();
    Task<TeamManagementResult> KickMember(int playerToKick);
    Task<TeamManagementResult> SendInvite(int playerToInvite);
    /// <summary>
    /// A false response declines the invite; the id comes from a message of type Invite.
    /// </summary>
    Task<TeamManagementResult> RespondToInvite(int inviteId, bool response);
    Task<TeamManagementResult> SendRequest(int teamIdToRequest);
    Task<TeamManagementResult> RespondToRequest(int requestId, bool response);

    /// <summary>
    /// The message type decides how the recipient treats the message, such as Invite or Request.
    /// </summary>
    Task<bool> SendMessage(int recipientId, MessageType type, string subject, string messageText);

    /// <summary>
    /// Fire and forget; any result comes back through the callback interface.
    /// </summary>
    Task SendCommandToServer(string command);

    Task<Collection<MessageHeader>?> GetMessageHeaders();
    Task<Message?> GetMessage(int messageId);
    Task<Collection<Message>?> GetMessages(Collection<int> messageIds);
    Task<bool> DeleteMessage(int messageId);
    Task<bool> DeleteMessages(Collection<int> messageIds);

    /// <summary>
    /// Must echo the challenge from SendPingToClient unchanged, within PingTimeoutMilliseconds.
    /// </summary>
    Task SendPongToServer(string challenge);

    Task<Collection<ThreePartId>?> GetPlayersList();
    Task<ThreePartId?> GetPlayerThreePartId(int shipId);
    Task<Collection<ThreePartId>?> GetTeamsList();
    Task<Collection<PlayerTeamInfo>?> GetTeamManagementList();

    Task<bool> UpdateTeamInfo(string teamHandle, string teamName);
    Task<bool> UpdatePlayerTeamPermission(int shipNumber, TeamControlFlags teamFlags);
    Task<ThreePartId?> GetTeamThreePartId(int teamId);

    /// <summary>
    /// A null planet id is accepted by the signature.
    /// </summary>
    Task<Planet?> GetMyPlanet(string? planetId);
    /// <summary>
    /// One result per changed setting, so partial failures can be reported.
    /// </summary>
    Task<Collection<UpdateUserSettingResult>?> UpdatePlanet(PlanetUserSetting planetUserSetting);

    Task<string?> GetEconomicReport(string planetId);
    Task<string?> GetAllEconomicReports();

    Task<Collection<ScoreLine>?> GetScoreboardPlayers();
    Task<Collection<ScoreLine>?> GetScoreboardTeams();
    Task<ScoreLine?> GetScoreboardPlayer(int shipId);
    Task<Collection<ScoreLine>?> GetScoreboardTeam(int teamId);
    Task<Collection<ScoreLine>?> GetScoreboardFinal();

    Task<string?> GetGlobalOnlineUsers();

    Task<HandleChangeResult> ChangeGlobalHandle(ThreePartId newHandle);
    Task<HandleChangeResult> ChangeGalaxyHandle(ThreePartId newHandle);

    /// <summary>
    /// Also reachable as a generic packet type, so it can be sent without a negotiated flight
    /// service.
    /// </summary>
    Task SendErrorReport(string errorText, string errorDescription);

    Task<Collection<ArchivedGalaxy>?> GetArchivedGalaxies();
    Task<string?> GetArchivedGalaxyScoreboard(int galaxyId);

    Task<bool> ChangeGlobalCommunicationPreferences(string? alternateCommunicationEmail, CommunicationPreferences communicationPreferences);
    Task<bool> ChangeGalaxyCommunicationPreferences(string? alternateCommunicationEmail, CommunicationPreferences communicationPreferences);
}
