/*
 * Declares the messages the server pushes to a connected client over the duplex channel.
 * IFlightService names this interface as its CallbackContract, so a client session must supply an
 * implementation. Every operation is one-way and returns void, so the server gets no result and
 * cannot see whether or how the client handled a call. The calls cover screen changes (EnterSpace,
 * ExitToMenu, EnterRadioRoom), status and chat text, and game data such as surveys, inventories,
 * player status, star lists and combat visuals.
 */
using System.ServiceModel;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.PlayerData;

namespace PriroLin.Common.FlightService.Interfaces
{
    /// <summary>
    /// The client's callback methods. Methods are one-way so that server does not wait for acknowledgement.
    /// </summary>
    public interface IFlightClientCallback
    {
        [OperationContract(IsOneWay = true)]
        void SendUpgradeInstructions(VersionInfo vi);
        [OperationContract(IsOneWay = true)]
        void UpdateStatusInfo(string info, SEColor color);
        [OperationContract(IsOneWay = true)]
        void UpdateChatInfo(string info, SEColor color);
        [OperationContract(IsOneWay = true)]
        void EnterSpace();
        [OperationContract(IsOneWay = true)]
        void ExitToMenu(bool clientDied);
        [OperationContract(IsOneWay = true)]
        void EnterRadioRoom();
        [OperationContract(IsOneWay = true)]
        void SendPingToClient(string challenge);
        [OperationContract(IsOneWay = true)]
        void SendWhoToClient(PlayerWho playerWho);
        [OperationContract(IsOneWay = true)]
        void SendProbeStatusToClient(Projectile probe);
        [OperationContract(IsOneWay = true)]
        void SendBasicPlanetOwnerInfoToClient(BasicOwnerInfo ownerInfo);
        [OperationContract(IsOneWay = true)]
        void SendStarEntranceLibToClient(StarData.SystemLibrary systemLibrary, bool isShip);
        [OperationContract(IsOneWay = true)]
        void SendSurveyGenericToClient(SurveyGeneric surveyGeneric);
        [OperationContract(IsOneWay = true)]
        void SendSurveyOpenToClient(SurveyOpen surveyOpen);
        [OperationContract(IsOneWay = true)]
        void SendSurveySelfToClient(SurveySelf surveySelf);
        [OperationContract(IsOneWay = true)]
        void SendInventoryOtherToClient(InventoryOther invOther);
        [OperationContract(IsOneWay = true)]
        void SendInventorySelfToClient(InventorySelf invSelf);
        [OperationContract(IsOneWay = true)]
        void SendStartingLocationsToClient(SerializableDictionary<string, string> list);
        [OperationContract(IsOneWay = true)]
        void SendStartingShipsToClient(System.Collections.Generic.List<GalaxyData.ShipConfiguration> list);
        [OperationContract(IsOneWay = true)]
        void SendGalaxySelfStatusToClient(PlayerStatusSelf pss);
        [OperationContract(IsOneWay = true)]
        void SendGlobalSelfStatusToClient(GlobalSelf gs);
        [OperationContract(IsOneWay = true)]
        void SendForcedFlightStateToClient();
        [OperationContract(IsOneWay = true)]
        void SendPlayersStatusToClientFull(PlayerStatusSelf pss, System.Collections.Generic.List<PlayerStatusOther> pso);
        [OperationContract(IsOneWay = true)]
        void SendPlayersStatusToClientShort(PlayerStatusSelfShort psss, System.Collections.Generic.List<PlayerStatusOther> pso);
        [OperationContract(IsOneWay = true)]
        void SendShipConfigurationsToClient(System.Collections.Generic.List<GalaxyData.ShipConfiguration> galShips);
        [OperationContract(IsOneWay = true)]
        void SendStarListDataToClient(StarData.StarLocList stars);
        [OperationContract(IsOneWay = true)]
        void SendServerTimeToClient(System.DateTime serverTime);
        [OperationContract(IsOneWay = true)]
        void SendNavTargetToClient(NavTarget target);
        [OperationContract(IsOneWay = true)]
        void SendNavTargetLossToClient();
        [OperationContract(IsOneWay = true)]
        void SendLaserLocStatusToClient(bool status, SelectedShip ship);
        [OperationContract(IsOneWay = true)]
        void SendTargetInfoToClient(int shipNumber, int shipType, string handle);
        [OperationContract(IsOneWay = true)]
        void SendBaseListToClient(System.Collections.Generic.List<Base> bases, bool isCommand);
        [OperationContract(IsOneWay = true)]
        void SendMessageHeadersToClient(System.Collections.Generic.List<GalaxyData.MessageHeader> messageHeaders);
        [OperationContract(IsOneWay = true)]
        void SendCommandBufferCountToClient(int commandBufferCount);
        [OperationContract(IsOneWay = true)]
        void SendDamageTakenToClient(DamageTaken damage, PlayerStatusSelf newStatus);
        [OperationContract(IsOneWay = true)]
        void SendDamageGivenToClient(DamageGiven damage);
        [OperationContract(IsOneWay = true)]
        void SendCombatVisualsToClient(CombatType type, System.Drawing.PointF start, System.Drawing.PointF end, DamageLineLocation hitEnd);
        [OperationContract(IsOneWay = true)]
        void SendTorpedoLoadToClient(int tube);
    }
}
