/*
 * Province map window: switches province by number, redraws the map, ships and location circles,
 * and handles star clicks as an event handler.
 */
using System;
using System.Threading.Tasks;

namespace PriroLin.Common.Client;

public interface IProvinceMap: IDisposable
{
    bool IsVisible { get; }
    bool Topmost { get; }

    Task ChangeToProv(int newProvince);
    Task ShowProvinceMap();
    Task UpdateLocationCircles();
    Task UpdateMap();
    Task UpdateShips();
    void StarClick(object sender, System.EventArgs e);
}
