/*
 * The four top menus that IMenusWindow.ShowMenu can open.
 */
namespace PriroLin.Common.Client;

public enum MainMenu : byte
{
    GalaxyMain, 
    PlanetaryManagement,
    MessageCenter,
    TeamsAndScores
}
