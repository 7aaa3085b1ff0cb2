/*
 * Groups the galaxy windows; all but PlanetLibrary are init-only, so only the library can be
 * swapped after creation.
 */
using System;

namespace PriroLin.Common.Client;

public interface IClientGalaxyUserInterface: IDisposable
{
    IColorListManager ColorListManager { get; init; }
    IGalaxyNotes GalaxyNotes { get; init; }
    IGalaxyMap GalaxyMap { get; init; }
    IMenusWindow MenusWindow { get; init; }
    IPlanetLibrary PlanetLibrary { get; set; }
    IProvinceMap ProvinceMap { get; init; }
}
