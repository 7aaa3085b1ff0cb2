/*
 * Flight right panel: clear it, fill it from any passed objects, or refresh visible ships.
 */
using System;
using System.Threading.Tasks;

namespace PriroLin.Common.Client;

public interface IRightPanel: IDisposable
{
    Task ClearRightPanel();
    Task UpdateRightPanel(params object[] objects);
    Task UpdateRightPanelVisibleShips();
}
