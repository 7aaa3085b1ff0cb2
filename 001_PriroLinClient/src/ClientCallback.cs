/*
 * Receives the server's duplex callbacks for the flight service and hands each one to the client's
 * main window on the UI thread. Each interface method packs its arguments into up to four object
 * slots under a UIFunction tag and calls SendToClientThread. That method builds a closure and
 * posts it through UISyncContext; when the closure runs, one switch casts the slots back and calls
 * the matching Main or CData method. A few callbacks skip the UI thread and write shared CData
 * state directly: ship configurations, the star list, the server time offset, and the per-star
 * library cache, which is also saved to disk. UISyncContext must be assigned before the server can
 * call in.
 */
using System;
using System.ServiceModel;
using System.Collections.Generic;
using System.Threading;
using PriroLin.Common;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.FlightService;
using PriroLin.Common.StarData;

using PriroLin.Common.FlightService.Interfaces;

using PriroLin.Client.Classes;

namespace PriroLin.Client
{
    /// <summary>
    /// Callbacks are not dispatched on the caller's synchronization context, so WCF runs them on
    /// its own threads. That is why every UI call below is marshaled through UISyncContext instead
    /// of touching Main directly.
    /// </summary>
    [XmlSerializerFormat]
    [CallbackBehavior(UseSynchronizationContext = false)]
    sealed class ClientCallback : IFlightClientCallback
    {
        /// <summary>
        /// Read each time a posted closure runs, not when the callback arrives, so it sees whatever
        /// window CData holds at that moment.
        /// </summary>
        static Main UI
        {
            get { return CData.StaticClient; }
        }

        /// <summary>
        /// Tags which UI action a posted closure performs. Each value has exactly one case in the
        /// switch of SendToClientThread, and the positional meaning of o..o4 depends on it.
        /// </summary>
        enum UIFunction : byte
        {
            Chat,
            Status,
            EnterSpace,
            EnterRadioRoom,
            RightPanel,
            GalaxyStatusSelf,
            GlobalStatusSelf,
            PlayersStatusFull,
            PlayersStatusShort,
            ExitToMenu,
            StartLocation,
            StartShips,
            PlanetOwnerInfo,
            StarEntrance,
            ProbeStatus,
            NavTarget,
            NavLost,
            LaserLockStatus,
            TargetedShip,
            BaseList,
            MessageHeaders,
            CommandBufferCount,
            UpgradeInstructions,
            DamageTaken,
            DamageGiven,
            CombatVisuals,
            InventorySelf,
            InventoryOther,
            TorpedoLoaded,
            ForceFlightState,
        };

        /// <summary>
        /// These overloads fill unused argument slots with null so every call ends up in the
        /// five-argument version.
        /// </summary>
        static void SendToClientThread(UIFunction f)
        {
            SendToClientThread(f, null, null, null, null);
        }
        static void SendToClientThread(UIFunction f, object o)
        {
            SendToClientThread(f, o, null, null, null);
        }
        static void SendToClientThread(UIFunction f, object o, object o2)
        {
            SendToClientThread(f, o, o2, null, null);
        }
        static void SendToClientThread(UIFunction f, object o, object o2, object o3)
        {
            SendToClientThread(f, o, o2, o3, null);
        }
        /// <summary>
        /// Precondition: the argument types must match the casts in the case for f exactly. Value
        /// types such as SEColor, bool, int and PointF are boxed here and only unbox to their own
        /// type. A mismatch throws InvalidCastException inside the posted closure on the UI thread,
        /// not in the callback. For example, TargetedShip expects (int, int, string) in o, o2, o3.
        /// </summary>
        static void SendToClientThread(UIFunction f, object o, object o2, object o3, object o4)
        {
            // The closure captures f and o..o4 directly; its own parameter b receives the state
            // passed to Post and is not read.
            SendOrPostCallback sendOrPostCallback = b =>
            {
                // If no main window exists when the closure runs, the message is dropped. This
                // includes cases that only update CData or call the static
                // Main.ReceiveUpgradeInstructions.
                if (UI == null) return;

                switch (f)
                {
                    case UIFunction.Chat:
                        UI.UpdateChat((string)o, (SEColor)o2);
                        break;

                    case UIFunction.Status:
                        UI.UpdateInfo((string)o, (SEColor)o2);
                        break;

                    case UIFunction.EnterSpace:
                        UI.ChangeState(ClientState.StartFlight);
                        break;

                    // RightPanel carries payloads of different types (PlayerWho, SurveyGeneric,
                    // SurveyOpen, SurveySelf) as a plain object, and UpdateRightPanel receives it
                    // uncast. ProbeStatus below takes the same route with a Projectile.
                    case UIFunction.RightPanel:
                        UI.UpdateRightPanel(o);
                        break;

                    case UIFunction.GalaxyStatusSelf:
                        UI.ReceiveGalaxyStatusSelf((PlayerStatusSelf)o);
                        break;

                    case UIFunction.GlobalStatusSelf:
                        UI.ReceiveGlobalStatusSelf((GlobalSelf)o);
                        break;

                    case UIFunction.ForceFlightState:
                        UI.ForceFlightState();
                        break;

                    case UIFunction.PlayersStatusFull:
                        UI.UpdatePlayersStatus((PlayerStatusSelf)o, (List<PlayerStatusOther>)o2);
                        break;

                    case UIFunction.PlayersStatusShort:
                        UI.UpdatePlayersStatus((PlayerStatusSelfShort)o, (List<PlayerStatusOther>)o2);
                        break;

                    case UIFunction.ExitToMenu:
                        UI.ExitToMenu((Boolean)o);
                        break;

                    case UIFunction.EnterRadioRoom:
                        UI.EnterRadioRoom();
                        break;

                    case UIFunction.StartLocation:
                        UI.DisplayStartLocations((SerializableDictionary<string, string>)o);
                        break;

                    case UIFunction.StartShips:
                        UI.DisplayStartShips((List<ShipConfiguration>)o);
                        break;

                    // Handled by CData rather than the window, but still run on the UI thread like
                    // the other posted updates.
                    case UIFunction.PlanetOwnerInfo:
                        CData.ReceiveBasicPlanetOwner((BasicOwnerInfo)o);
                        break;

                    case UIFunction.StarEntrance:
                        UI.ReceiveInStarData((SystemLibrary)o, (Boolean)o2);
                        break;

                    case UIFunction.ProbeStatus:
                        UI.UpdateRightPanel(o);
                        break;

                    case UIFunction.NavTarget:
                        CData.ReceiveNavTarget((NavTarget)o);
                        break;

                    case UIFunction.NavLost:
                        UI.ReceiveNavLost();
                        break;

                    case UIFunction.LaserLockStatus:
                        UI.ReceiveLaserLocStatus((Boolean)o, (SelectedShip)o2);
                        break;

                    case UIFunction.TargetedShip:
                        UI.ReceiveTargetShip((int)o, (int)o2, (string)o3);
                        break;

                    case UIFunction.BaseList:
                        CData.ReceiveBaseList((List<Base>)o, (bool)o2);
                        break;

                    case UIFunction.MessageHeaders:
                        CData.ReceiveMessageHeaders((List<MessageHeader>)o);
                        break;

                    case UIFunction.CommandBufferCount:
                        UI.ReceiveCommandBufferCount((int)o);
                        break;

                    case UIFunction.UpgradeInstructions:
                        Main.ReceiveUpgradeInstructions((VersionInfo)o);
                        break;

                    case UIFunction.DamageTaken:
                        UI.ReceiveDamageTaken((DamageTaken)o, (PlayerStatusSelf)o2);
                        break;

                    case UIFunction.DamageGiven:
                        UI.ReceiveDamageGiven((DamageGiven)o);
                        break;

                    case UIFunction.CombatVisuals:
                        UI.ReceiveCombatVisuals((CombatType)o, (System.Drawing.PointF)o2, (System.Drawing.PointF)o3, (DamageLineLocation)o4);
                        break;

                    case UIFunction.InventoryOther:
                        UI.ReceiveInventoryOther((InventoryOther)o);
                        break;

                    case UIFunction.InventorySelf:
                        UI.ReceiveInventorySelf((InventorySelf)o);
                        break;

                    case UIFunction.TorpedoLoaded:
                        UI.ReceiveTorpedoLoad((int)o);
                        break;

                    default:
                        break;
                }
            };

            // Post returns without waiting for the UI, so the WCF callback thread is released
            // before the window is updated. Results and exceptions from the UI handlers therefore
            // never reach the callback. UISyncContext must be non-null here, or the call throws
            // NullReferenceException on the callback thread.
            UISyncContext.Post(sendOrPostCallback, o);
        }

        /// <summary>
        /// Set to the UI thread's context. Connection.LocalDisconnect also posts through it.
        /// </summary>
        internal static System.Threading.SynchronizationContext UISyncContext { get; set; }

        #region IFlightClientCallback Members

        public void SendUpgradeInstructions(VersionInfo vi)
        {
            SendToClientThread(UIFunction.UpgradeInstructions, vi);
        }

        public void UpdateStatusInfo(string info, SEColor color)
        {
            SendToClientThread(UIFunction.Status, info, color);
        }

        public void UpdateChatInfo(string message, SEColor color)
        {
            SendToClientThread(UIFunction.Chat, message, color);
        }

        public void EnterSpace()
        {
            SendToClientThread(UIFunction.EnterSpace);
        }

        public void ExitToMenu(bool clientDied)
        {
            SendToClientThread(UIFunction.ExitToMenu, clientDied);
        }

        public void EnterRadioRoom()
        {
            SendToClientThread(UIFunction.EnterRadioRoom);
        }

        public void SendPingToClient(string challenge)
        {
            // Debug-only status lines before and after the reply make the ping round trip visible
            // in the status area.
            if ((CData.Debug))
            {
                SendToClientThread(UIFunction.Status, string.Format("Ping {0} received.", challenge));
            }
            
            // The pong is sent synchronously from the callback thread, not posted. Going through
            // Connection.FlightService means that if Connected is false and a login is stored,
            // this call first reconnects.
            Connection.FlightService.SendPongToServer(challenge);
            
            if ((CData.Debug))
            {
                SendToClientThread(UIFunction.Status, string.Format("Sending Pong {0}.", challenge));
            }
        }

        public void SendWhoToClient(PlayerWho playerWho)
        {
            SendToClientThread(UIFunction.RightPanel, playerWho);
        }

        public void SendProbeStatusToClient(Projectile probe)
        {
            SendToClientThread(UIFunction.ProbeStatus, probe);
        }

        public void SendBasicPlanetOwnerInfoToClient(BasicOwnerInfo ownerInfo)
        {
            SendToClientThread(UIFunction.PlanetOwnerInfo, ownerInfo);
        }

        public void SendStarEntranceLibToClient(SystemLibrary systemLibrary, bool isShip)
        {
            // Displays the star data first, then maintains a local cache holding one library per
            // star.
            SendToClientThread(UIFunction.StarEntrance, systemLibrary, isShip);

            // Duplicates are detected by Star alone. If a library for the same star is already
            // cached, the new one is not added and the cached copy stays unchanged.
            if (!CData.SystemLibraryList.SystemLibraries.Exists(s => s.Star == systemLibrary.Star))
            {
                CData.SystemLibraryList.SystemLibraries.Add(systemLibrary);
            }
            // The cache file is rewritten on every call, even when nothing was added.
            CData.SystemLibraryList.Serialize(string.Format("{0}\\SystemData.Xml", CData.DataPath));
        }

        public void SendSurveyGenericToClient(SurveyGeneric surveyGeneric)
        {
            SendToClientThread(UIFunction.RightPanel, surveyGeneric);
        }

        public void SendSurveyOpenToClient(SurveyOpen surveyOpen)
        {
            SendToClientThread(UIFunction.RightPanel, surveyOpen);
        }

        public void SendSurveySelfToClient(SurveySelf surveySelf)
        {
            SendToClientThread(UIFunction.RightPanel, surveySelf);
        }

        public void SendInventoryOtherToClient(InventoryOther invOther)
        {
            SendToClientThread(UIFunction.InventoryOther, invOther);
        }

        public void SendInventorySelfToClient(InventorySelf invSelf)
        {
            SendToClientThread(UIFunction.InventorySelf, invSelf);
        }

        public void SendGalaxySelfStatusToClient(PlayerStatusSelf pss)
        {
            SendToClientThread(UIFunction.GalaxyStatusSelf, pss);
        }

        public void SendGlobalSelfStatusToClient(GlobalSelf gs)
        {
            SendToClientThread(UIFunction.GlobalStatusSelf, gs);
        }

        public void SendForcedFlightStateToClient()
        {
            SendToClientThread(UIFunction.ForceFlightState);
        }

        public void SendPlayersStatusToClientFull(PlayerStatusSelf pss, List<PlayerStatusOther> pso)
        {
            SendToClientThread(UIFunction.PlayersStatusFull, pss, pso);
        }

        public void SendPlayersStatusToClientShort(PlayerStatusSelfShort psss, List<PlayerStatusOther> pso)
        {
            SendToClientThread(UIFunction.PlayersStatusShort, psss, pso);
        }

        public void SendShipConfigurationsToClient(List<ShipConfiguration> ships)
        {
            // Stored directly on the callback thread without posting to the UI, so no window
            // update happens here.
            CData.GalaxyShips = ships;
        }

        public void SendStarListDataToClient(StarLocList stars)
        {
            // Replaces the galaxy star list in memory and saves it to Stars.Xml under
            // CData.DataPath, overwriting the previous file.
            CData.GalaxyStars = stars;
            CData.GalaxyStars.Serialize(string.Format("{0}\\Stars.Xml", CData.DataPath));
        }

        public void SendStartingLocationsToClient(SerializableDictionary<string, string> list)
        {
            SendToClientThread(UIFunction.StartLocation, list);
        }

        public void SendStartingShipsToClient(List<ShipConfiguration> list)
        {
            SendToClientThread(UIFunction.StartShips, list);
        }

        public void SendServerTimeToClient(DateTime serverTime)
        {
            // The offset is local UTC minus server time. If the local clock reads 12:00:05 UTC
            // when serverTime is 12:00:00, the offset is +5 seconds; a negative value means the
            // local clock is behind.
            CData.ServerTimeOffset = DateTime.UtcNow.Subtract(serverTime);
        }

        public void SendNavTargetToClient(NavTarget target)
        {
            SendToClientThread(UIFunction.NavTarget, target);
        }

        public void SendNavTargetLossToClient()
        {
            SendToClientThread(UIFunction.NavLost);
        }

        public void SendLaserLocStatusToClient(bool status, SelectedShip ship)
        {
            SendToClientThread(UIFunction.LaserLockStatus, status, ship);
        }

        public void SendTargetInfoToClient(int shipNumber, int shipType, string handle)
        {
            SendToClientThread(UIFunction.TargetedShip, shipNumber, shipType, handle);
        }

        public void SendBaseListToClient(List<Base> bases, bool isCommand)
        {
            SendToClientThread(UIFunction.BaseList, bases, isCommand);
        }

        public void SendMessageHeadersToClient(List<MessageHeader> messageHeaders)
        {
            SendToClientThread(UIFunction.MessageHeaders, messageHeaders);
        }

        public void SendCommandBufferCountToClient(int commandBufferCount)
        {
            SendToClientThread(UIFunction.CommandBufferCount, commandBufferCount);
        }

        public void SendDamageTakenToClient(DamageTaken damage, PlayerStatusSelf newStatus)
        {
            SendToClientThread(UIFunction.DamageTaken, damage, newStatus);
        }

        public void SendDamageGivenToClient(DamageGiven damage)
        {
            SendToClientThread(UIFunction.DamageGiven, damage);
        }

        public void SendCombatVisualsToClient(CombatType type, System.Drawing.PointF start, System.Drawing.PointF end, DamageLineLocation hitEnd)
        {
            // start and end are PointF values boxed into object. CombatVisuals is the only case
            // that uses all four slots.
            SendToClientThread(UIFunction.CombatVisuals, type, start, end, hitEnd);
        }

        public void SendTorpedoLoadToClient(int tube)
        {
            SendToClientThread(UIFunction.TorpedoLoaded, tube);
        }

        #endregion
    }
}
