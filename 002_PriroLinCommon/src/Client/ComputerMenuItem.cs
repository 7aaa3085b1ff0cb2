/*
 * Names the computer menus and submenus that IComputerMenu draws and reports as selected, with
 * None as the zero value when no computer is chosen.
 */
namespace PriroLin.Common.Client;

public enum ComputerMenuItem: byte
{
    None,

    MainComputer,

    CommandComputer,

    CommandRadio,

    TacticalComputer,

    TacticalProjectile,

    OperationsComputer,

    OperationsAttack,

    OperationsDrydock,

    OperationsChangeShip,

    ScienceComputer,

    ScienceSystemScan,

    ScienceSystemScanGeology,

    ScienceSystemScanSurvey,

    ScienceProbes,

    ScienceSelectAPlanet,

    ScienceSelectedPlanet
}
