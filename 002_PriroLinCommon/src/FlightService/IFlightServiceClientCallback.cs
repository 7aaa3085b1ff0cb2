/*
 * Declares the calls a server can make to a client at any moment. Each one returns a bare Task, so
 * the server learns only that the call completed and never gets a value back. Some calls pair by
 * signature with requests in IFlightServiceClient. SendPingToClient hands over a challenge string,
 * and SendPongToServer takes a challenge string back. Status, survey, inventory and combat calls
 * each carry one data object, so the client's view changes only through whichever of these calls
 * the server chooses to send.
 */
using System.Collections.ObjectModel;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.MessageData;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.StarData;

namespace PriroLin.Common.FlightService;

/// <summary>
/// All calls initiated by the server go here. Any of these calls can be made by the server at any time. This is the source of unprompted
/// messages to the client.
/// </summary>
public interface IFlightServiceClientCallback
{
    /// <summary>
    /// Neither log-in call has arguments, so the client gets no reason with the prompt and has to
    /// answer through IFlightServiceClient.LogIn.
    /// </summary>
    Task SendLogInRequiredToClient();
    Task SendLogInSuccessfulToClient();

    Task SendInitializeRequiredToClient();
    /// <summary>
    /// Upgrade instructions carry a VersionInfo, while the initialise prompt above carries nothing
    /// and leaves the client to send its own version through InitializeClient.
    /// </summary>
    Task SendUpgradeInstructions(VersionInfo versionInfo);

    /// <summary>
    /// The server picks both the text and its SEColor, so the client shows them as given.
    /// </summary>
    Task UpdateStatusInfo(string info, SEColor color);
    Task UpdateChatInfo(string info, SEColor color);

    Task EnterSpace();
    /// <summary>
    /// Only the exit carries a reason. Entering space or the radio room carries no data.
    /// </summary>
    Task ExitToMenu(ExitToMenuReason exitToMenuReason);

    /// <summary>
    /// Sent to client to tell the client to play radio room.
    /// </summary>
    Task EnterRadioRoom();

    /// <summary>
    /// The challenge string is the only payload, and SendPongToServer takes a string of the same
    /// kind back.
    /// </summary>
    Task SendPingToClient(string challenge);

    Task SendWhoToClient(PlayerWho playerWho);

    Task SendProbeStatusToClient(Projectile probe);

    Task SendBasicPlanetOwnerInfoToClient(int planetLetter, BasicOwnerInfo ownerInfo);

    Task SendStarEntranceLibraryToClient(SystemLibrary systemLibrary, bool isShip);

    Task SendSurveyGenericToClient(SurveyGeneric surveyGeneric);

    Task SendSurveyOpenToClient(SurveyOpen surveyOpen);

    Task SendSurveySelfToClient(SurveySelf surveySelf);

    Task SendInventoryOtherToClient(InventoryOther inventoryOther);

    Task SendInventorySelfToClient(InventorySelf inventorySelf);

    Task SendInventoryImpToClient(InventoryImp inventoryImp);

    Task SendStartingLocationsToClient(Dictionary<string, string> startLocations);

    Task SendStartingShipsToClient(Collection<ShipConfiguration> shipConfigurations);

    Task SendGalaxySelfStatusToClient(PlayerStatusSelf playerStatusSelf);

    Task SendGlobalSelfStatusToClient(GlobalSelf globalSelf);

    Task SendForcedFlightStateToClient();

    /// <summary>
    /// The full update carries the complete PlayerStatusSelf. Other players arrive split across
    /// three collections of different record types (full, partial and unchanged), so a receiver has
    /// to read all three.
    /// </summary>
    Task SendPlayersStatusFullToClient(PlayerStatusSelf playerStatusSelf,
        Collection<PlayerStatusOther> playerStatusOtherFull,
        Collection<PlayerStatusOtherPartial> playerStatusOtherPartial,
        Collection<PlayerStatusOtherUnchanged> playerStatusOtherUnchanged);

    /// <summary>
    /// Same shape as the full call, except that the player's own status arrives as a
    /// PlayerStatusSelfPartial.
    /// </summary>
    Task SendPlayersStatusShortToClient(PlayerStatusSelfPartial playerStatusSelfPartial,
        Collection<PlayerStatusOther> playerStatusOtherFull,
        Collection<PlayerStatusOtherPartial> playerStatusOtherPartial,
        Collection<PlayerStatusOtherUnchanged> playerStatusOtherUnchanged);

    Task SendShipConfigurationsToClient(Collection<ShipConfiguration> galaxyShipConfigurations);

    Task SendStarDataToClient(Collection<Star> starData);

    Task SendServerTimeToClient(DateTimeOffset serverTime);

    Task SendNavigationTargetToClient(NavigationTarget navigationTarget);

    Task SendNavigationTargetLossToClient();

    Task SendLaserLockStatusToClient(bool status, SelectedShip shipToLock);

    Task SendTargetInfoToClient(int shipNumber, int shipConfigurationId, string handle);

    /// <summary>
    /// Base libraries and bases come as two separate collections, plus an isCommand flag.
    /// </summary>
    Task SendBaseListToClient(Collection<SystemLibrary> baseLibraries, Collection<Base> bases, bool isCommand);

    Task SendMessageHeadersToClient(Collection<MessageHeader> messageHeaders);

    Task SendCommandBufferCountToClient(int commandBufferCount);

    /// <summary>
    /// Damage taken brings the new PlayerStatusSelf in the same call, so the own status can be
    /// refreshed without waiting for a status update.
    /// </summary>
    Task SendDamageTakenToClient(DamageTaken damageTaken, PlayerStatusSelf newSelfPlayerStatus);

    Task SendDamageGivenToClient(DamageGiven damageGiven);

    /// <summary>
    /// Gives the combat type, two SEPoint ends and the DamageLineLocation of the hit end, which is
    /// enough to draw one line.
    /// </summary>
    Task SendCombatVisualsToClient(CombatType combatType,SEPoint startPoint, SEPoint endPoint, DamageLineLocation hitEnd);

    Task SendTorpedoLoadToClient(int tube);

    Task EnforceGalaxyClosing();
    Task SendGalaxyInfoToClient(GalaxyInfo galaxyInfo);

    Task SendUserScoresToClient(Collection<ScoreLine> scores);
}
