/*
 * Planet library window that takes SystemLibrary data, star colors and survey info, and filters
 * what it lists; UpdateFilters can force a reload.
 */
using PriroLin.Common.StarData;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriroLin.Common.Client;

public interface IPlanetLibrary: IDisposable
{
    /// <summary>
    /// Defaults updateFilters to false, unlike AddNewLibrary; UpdateSurveyInfoList also defaults it
    /// to false, while the other update methods default it to true.
    /// </summary>
    Task<bool> AddNewLibraries(IEnumerable<SystemLibrary> systemLibraries, bool updateFilters = false);
    Task<bool> AddNewLibrary(SystemLibrary systemLibrary, bool updateFilters = true);
    Task RemoveFilter(IPlanetLibraryFilter planetLibraryFilter);
    Task ShowPlanetLibrary();
    Task UpdateFilters(bool forceReload = false, bool isFilterInput = false);
    Task UpdateStarColor(int starId, bool updateFilters = true);
    Task UpdateStarColorList(IEnumerable<int> starIds, bool updateFilters = true);
    Task UpdateSurveyInfo(string planetId, bool updateFilters = true);
    Task UpdateSurveyInfoList(IEnumerable<string> planetIds, bool updateFilters = false);
}
