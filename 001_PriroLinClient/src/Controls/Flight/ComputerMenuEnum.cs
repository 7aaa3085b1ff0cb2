/*
 * Byte-backed enum of the flight computer's menu pages, with None first; prefixed names follow
 * their parent page.
 */
namespace PriroLin.Client.Controls.Flight
{
    internal enum ComputerMenuEnum : byte
    {
        None,
        Main,
        Com,
        ComRadio,
        Tac,
        Op,
        OpAttack,
        OpDrydock,
        OpChangeShip,
        Sci,
        SciSystemScan,
        SciSystemScanGeo,
        SciSystemScanSur,
        SciProbes,
        SciSelectAPlanet,
        SciSelectedPlanet
    }
}
