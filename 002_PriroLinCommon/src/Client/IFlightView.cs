/*
 * Draws flight, including combat lines between two points with a damage mark at the start, the end
 * or neither, and handles zoom and redraws.
 */
using PriroLin.Common.FlightService;
using System;
using System.Threading.Tasks;

namespace PriroLin.Common.Client;

public interface IFlightView: IDisposable
{
    double ActualHeight { get; }
    double ActualWidth { get; }

    Task DisplayCombat(CombatType combatType, SEPoint startPoint, SEPoint endPoint, DamageLineLocation damageLineLocation);
    Task ForceRedraw();
    Task UpdateFlightView(bool drawWithoutDelay = false);
    Task UpdateSelectionsAndColors();
    Task ZoomIn();
    Task ZoomOut();
}
