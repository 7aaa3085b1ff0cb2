/*
 * Keeps client-wide state in static properties that windows and controls read and write directly.
 * The static constructor seeds most lists and sets the starting enum values, but GalaxyShips, PSS
 * and similar properties stay null until something assigns them. The Receive methods store data as
 * it arrives. ReceiveBaseList also redraws both maps and can print the base list.
 * UpdatePlayersList merges a fresh player list into PSO in place, rather than replacing the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.StarData;
using System.Windows;

namespace PriroLin.Client.Classes
{
    internal static class CData
    {
        internal static ColorsList ColorsList { get; private set; }
        internal static int CommandBufferCount { get; set; }
        internal static BasicOwnerInfo CurrentPlanetOwnerType { get; private set; }

        internal static ShipConfiguration CurrentShip
        {
            get
            {
                // Returns null when PSS is unset or ShipType is zero or below, and also when no
                // entry in GalaxyShips has that ShipId. GalaxyShips is never set here, so it must
                // be assigned before a positive ShipType is read.
                return PSS != null && PSS.ShipType > 0 ? GalaxyShips.Find(sc => sc.ShipId == PSS.ShipType) : null;
            }
        }

        internal static SystemLibrary CurrentStar { get; set; }

        private static string _dataPath = "Data";
        internal static string DataPath
        {
            get { return _dataPath; }
            // Only the setter creates the folder, so the initial "Data" value is not created on
            // disk until DataPath is assigned.
            set
            {
                _dataPath = value;
                if (!System.IO.Directory.Exists(value))
                    System.IO.Directory.CreateDirectory(value);
            }
        }

        internal static bool Debug { get; set; }

        internal static List<ShipConfiguration> GalaxyShips { get; set; }

        internal static StarLocList GalaxyStars { get; set; }

        internal static GlobalSelf GS { get; set; }

        internal static SelectedShip LockedShip { get; set; }

        internal static List<MessageHeader> Messages { get; set; }

        internal static List<Base> MyBases { get; private set; }

        internal static NavTarget NavTarget { get; set; }

        internal static List<PlayerStatusOther> PSO { get; private set; }

        internal static PlayerStatusSelf PSS { get; set; }

        internal static GalaxyInfo SelectedGalaxy { get; set; }

        internal static SelectedItem SelectedItem { get; set; }

        internal static PlanetStats SelectedPlanet { get; set; }

        internal static Base SelectedPMPlanetBase { get; set; }

        internal static Planet SelectedPMPlanetFull { get; set; }

        internal static SelectedShip SelectedShip { get; set; }

        internal static int SelectedStar { get; set; }

        internal static TimeSpan ServerTimeOffset { get; set; }

        internal static ClientState State { get; set; }

        internal static SystemLibraryList SystemLibraryList { get; set; }

        /// <summary>
        /// Counted afresh on each read, so it follows the current Messages list, including one
        /// replaced by ReceiveMessageHeaders.
        /// </summary>
        internal static int UnreadMessages { get { return Messages.Count(m => !m.MarkedAsRead); } }

        internal static Main StaticClient
        {
            get
            {
                // Uses MainWindow when it is a Main; otherwise takes the first open Main window,
                // or null if there is none.
                return Application.Current.MainWindow is Main ? Application.Current.MainWindow as Main : Application.Current.Windows.OfType<Main>().FirstOrDefault();
            }
        }

        static CData()
        {
            MyBases = new List<Base>();
            CurrentPlanetOwnerType = BasicOwnerInfo.Unknown;
            State = ClientState.Unknown;
            PSO = new List<PlayerStatusOther>();
            GalaxyStars = new StarLocList();
            SystemLibraryList = new SystemLibraryList();
            ColorsList = new ColorsList();
            SelectedItem = SelectedItem.None;
            Messages = new List<MessageHeader>();
        }

        /// <summary>
        /// PSO entries are matched by the ShipNumber and ShipType pair. For example, with PSO {1/A,
        /// 2/A} and pso {2/A, 3/B}, 1/A is removed, 3/B is added, then 2/A and 3/B are updated from
        /// pso.
        /// </summary>
        internal static void UpdatePlayersList(List<PlayerStatusOther> pso)
        {
            // Runs backwards so that RemoveAt does not shift entries that are still to be checked.
            for (int i = PSO.Count - 1; i >= 0; --i)
                if (!pso.Exists(p => p.ShipNumber == PSO[i].ShipNumber && p.ShipType == PSO[i].ShipType))
                    PSO.RemoveAt(i);

            // A key repeated in pso is added only once, because the check runs against PSO as it
            // grows.
            foreach (var p in pso.Where(p => !PSO.Exists(ps => ps.ShipNumber == p.ShipNumber && ps.ShipType== p.ShipType)))
                PSO.Add(p);

            // Every pso entry has a match by now, so Find does not return null here.
            foreach (var p in pso)
                PSO.Find(ps => ps.ShipNumber == p.ShipNumber && ps.ShipType == p.ShipType).Update(p);
        }

        internal static void ReceiveBaseList(List<Base> bases, bool isCommand)
        {
            MyBases = bases;
            Main.GalaxyMap.DrawNeededStars();
            Main.ProvMap.UpdateMap();
            // When isCommand is false, the update is silent: stored and drawn, but not printed.
            if (!isCommand) return;
            StaticClient.PassInfoToBox("Your bases:");
            // Prints, for example, "PlanetString (ColonyName) - Population: 12,345". The
            // parenthesised part is left out when ColonyName is empty.
            foreach (var b in bases)
                StaticClient.PassInfoToBox(string.Format("{0}{1} - Population: {2:#,0}", b.PlanetString, b.ColonyName.Length > 0 ? string.Format(" ({0})", b.ColonyName) : string.Empty, b.Population));
            if (bases.Count == 0)
                StaticClient.PassInfoToBox("No established bases.");
        }

        internal static void ReceiveMessageHeaders(List<MessageHeader> messageHeaders)
        {
            Messages = messageHeaders;
        }

        internal static void ReceiveBasicPlanetOwner(BasicOwnerInfo ownerInfo)
        {
            CurrentPlanetOwnerType = ownerInfo;
        }

        internal static void ReceiveNavTarget(NavTarget target)
        {
            // Only Zoom, Destination and Planet targets are kept; any other type clears NavTarget.
            switch (target.NavType)
            {
                case NavType.Zoom:
                case NavType.Destination:
                case NavType.Planet:
                    NavTarget = target;
                    break;
                default:
                    NavTarget = null;
                    break;
            }
        }
    }
}
