/*
 * Defines the requests a client makes of the flight server: version handshake, galaxy listing and
 * selection, taking flight, team management, mail, player and team lookups, planet settings,
 * reports and scoreboards. The contract requires a WCF session and binds IFlightClientCallback as
 * the duplex callback, so the server can push data to the client outside any request.
 * XmlSerializerFormat makes WCF use XmlSerializer, which needs public types with parameterless
 * constructors and public read/write members. Initialize is the only initiating operation, so each
 * session must begin with it.
 */
using System.Collections.Generic;
using System.ServiceModel;
using PriroLin.Common.GalaxyData;

namespace PriroLin.Common.FlightService.Interfaces
{
    /// <summary>
    /// The operational contract between client and server
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IFlightClientCallback), SessionMode = SessionMode.Required)]
    [XmlSerializerFormat]
    public interface IFlightService
    {
        /// <summary>
        /// Being one-way, it returns nothing, so the client gets no direct answer about its
        /// version; any reply has to come through the callback channel.
        /// </summary>
        [OperationContract(IsOneWay = true, IsInitiating = true)]
        void Initialize(VersionWrapper clientVersion);
        /// <summary>
        /// IsInitiating = false, here and on every later operation, means WCF rejects any of them
        /// sent before Initialize has opened the session.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        List<GalaxyInfo> ListGalaxies();
        [OperationContract(IsInitiating = false)]
        SelectGalaxyResult SelectGalaxy(int galaxyId, bool needStars);
        [OperationContract(IsInitiating = false)]
        TakeFlightResult TakeFlight();
        [OperationContract(IsInitiating = false)]
        bool SelectStartLocation(string planetString);
        [OperationContract(IsInitiating = false)]
        bool SelectStartingShip(int listId);
        [OperationContract(IsInitiating = false)]
        bool SendGalaxyDeselectToServer();
        /// <summary>
        /// No IsTerminating is set, so this call does not by itself close the WCF session.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        bool Disconnect();
        [OperationContract(IsInitiating = false)]
        bool EnterGlobalRadioRoom();
        [OperationContract(IsInitiating = false)]
        bool EnterGalaxyRadioRoom();
        [OperationContract(IsInitiating = false)]
        TeamManagementResult CreateTeam(string teamHandle, string teamName);
        [OperationContract(IsInitiating = false)]
        TeamManagementResult DisbandTeam();
        [OperationContract(IsInitiating = false)]
        TeamManagementResult LeaveTeam();
        [OperationContract(IsInitiating = false)]
        TeamManagementResult KickMember(int playerToKick);
        [OperationContract(IsInitiating = false)]
        TeamManagementResult SendInvite(int playerToInvite);
        [OperationContract(IsInitiating = false)]
        TeamManagementResult RespondToInvite(int inviteId, bool response);
        [OperationContract(IsInitiating = false)]
        TeamManagementResult SendRequest(int teamIdToRequest);
        [OperationContract(IsInitiating = false)]
        TeamManagementResult RespondToRequest(int requestId, bool response);
        [OperationContract(IsInitiating = false)]
        bool SendMessage(int recipientId, MessageType type, string subject, string msg);
        /// <summary>
        /// One-way: the command string goes out with no result or error returned, so the client
        /// cannot tell from this call whether it was accepted.
        /// </summary>
        [OperationContract(IsInitiating = false, IsOneWay = true)]
        void SendCommandToServer(string message);
        [OperationContract(IsInitiating = false)]
        List<MessageHeader> GetMessageHeaders();
        [OperationContract(IsInitiating = false)]
        MessageData GetMessage(int messageId);
        [OperationContract(IsInitiating = false)]
        bool DeleteMessage(int messageId);
        /// <summary>
        /// Returns a single bool for the whole list rather than one per id.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        bool DeleteMessages(List<int> messageIDs);
        /// <summary>
        /// Answer side of the ping callback; being one-way, it does not hold the client while the
        /// server checks the challenge.
        /// </summary>
        [OperationContract(IsInitiating = false, IsOneWay = true)]
        void SendPongToServer(string challenge);
        [OperationContract(IsInitiating = false)]
        List<ThreePartId> GetPlayersList();
        [OperationContract(IsInitiating = false)]
        ThreePartId GetPlayerTPI(int shipId);
        [OperationContract(IsInitiating = false)]
        List<ThreePartId> GetTeamsList();
        [OperationContract(IsInitiating = false)]
        ThreePartId GetTeamTPI(int teamId);
        [OperationContract(IsInitiating = false)]
        PlanetaryData.Planet GetMyPlanet(string planetString);
        /// <summary>
        /// Returns a list, so one settings update can report several outcomes; the codes are
        /// UpdateUserSettingsResults, where Success is 1 and UnknownError is 255.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        List<PlanetaryData.UpdateUserSettingsResults> UpdatePlanet(PlanetaryData.PlanetUserSettings planetSettings);
        [OperationContract(IsInitiating = false)]
        string GetEconomicReport(string planetString);
        [OperationContract(IsInitiating = false)]
        string GetAllEconomicReports();
        [OperationContract(IsInitiating = false)]
        string GetScoreboardPlayers();
        [OperationContract(IsInitiating = false)]
        string GetScoreboardTeams();
        [OperationContract(IsInitiating = false)]
        string GetScoreboardPlayer(int shipId);
        [OperationContract(IsInitiating = false)]
        string GetScoreboardTeam(int teamId);
        [OperationContract(IsInitiating = false)]
        string GetScoreboardFinal();
        [OperationContract(IsInitiating = false)]
        string GetGlobalOnlineUsers();
        /// <summary>
        /// One-way, so sending an error report never blocks the client or returns a failure to it.
        /// </summary>
        [OperationContract(IsInitiating = false, IsOneWay = true)]
        void SendErrorReport(string errorText, string errorDescription);
    }
}
