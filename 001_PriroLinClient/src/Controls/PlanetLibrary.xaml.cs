/*
 * Provides a planet library window that lists every known planet with its star, province, color
 * and latest survey, and lets the user filter, sort, color, export and act on the rows. Planet
 * rows accumulate in a master list, fed by the system, survey and color update methods.
 * UpdateFilters then rebuilds a filtered view from that list and hands it, sorted when a sort
 * column is set, to the list view. Refreshes can be deferred: UpdateFilters records pending
 * changes while the window is hidden or the refresh mode says to wait, and activation, becoming
 * visible or a manual refresh applies them later. Closing only hides the window unless Dispose was
 * called first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Win32;
using PriroLin.Client.Classes;
using PriroLin.Client.Classes.Converters;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.StarData;

namespace PriroLin.Client.Controls;

public sealed partial class PlanetLibrary : IPlanetLibrary, IDisposable
{
    /// <summary>
    /// Set when UpdateFilters defers a refresh; WindowActivated uses it to decide whether to
    /// refresh, and UpdateFilters clears it after a refresh.
    /// </summary>
    private bool _pendingChanges;
    /// <summary>
    /// True only between a Refresh click and the end of the next applied UpdateFilters; it lets
    /// refresh mode 2 proceed and lets LoadBaseData clear the master list.
    /// </summary>
    private bool _manualRefresh;
    /// <summary>
    /// Raised when a survey or star color changes a row, so a manual refresh knows to rebuild the
    /// master list from scratch.
    /// </summary>
    private bool _newSurvey,_newColor;
    /// <summary>
    /// Lets WindowClosing tell a real close from a hide request.
    /// </summary>
    private bool _dispose;

    /// <summary>
    /// The header last used for sorting, or null when the rows are shown in filter order;
    /// UpdateFilters reapplies this sort after each refresh.
    /// </summary>
    private GridViewColumnHeader? _currentSortColumn;
    private SortAdorner? _currentAdorner;

    /// <summary>
    /// Master list of every planet row loaded so far; filtering always starts from a copy of it.
    /// </summary>
    private readonly List<PlanetLibraryData> _baseData = [];
    /// <summary>
    /// A deferred query built by chaining one Where per active filter over a snapshot of the master
    /// list, so rows added later do not appear until the next UpdateFilters.
    /// </summary>
    private IEnumerable<PlanetLibraryData> _filteredData = new List<PlanetLibraryData>(); 


    /// <summary>
    /// Turns the raw filter text into a typed comparison value, keyed by the filtered property's
    /// type, returning whether parsing succeeded. For dates, the text is a whole number of days and
    /// becomes a point in time that many days before now, so "7" yields the current UTC time minus
    /// seven days.
    /// </summary>
    private static readonly Dictionary<Type, Func<string, (bool, object)>> TypeMap = new()
    {
        { typeof(long), input => (long.TryParse(input, out var value), value) },
        { typeof(int), input => (int.TryParse(input, out var value), value) },
        { typeof(float), input => (float.TryParse(input, out var value), value) },
        { typeof(char), input => (char.TryParse(input, out var value), value) },
        { typeof(string), input => (!string.IsNullOrWhiteSpace(input) && input?.Length > 0, input??String.Empty) },
        { typeof(DateTimeOffset), input => (int.TryParse(input, out var value), DateTimeOffset.UtcNow.Subtract(new TimeSpan(value, 0, 0, 0))) }
    };
    
    /// <summary>
    /// Keyed by property type and comparison. A type/action pair with no entry is skipped by
    /// UpdateFilters, so strings support only EqualTo and NotEqualTo, and dates support only the two
    /// range actions.
    /// </summary>
    private static readonly Dictionary<(Type, PlanetLibraryFilterAction), Func<object, string, object, bool>> FilterMap = new()
    {
        { (typeof(long), PlanetLibraryFilterAction.GreaterThanOrEqualTo),(property, propertyName, value) => property.GetValue<long>(propertyName) >= (long)value },
        { (typeof(long), PlanetLibraryFilterAction.LessThanOrEqualTo), (property, propertyName, value) => property.GetValue<long>(propertyName) <= (long)value },
        { (typeof(long), PlanetLibraryFilterAction.EqualTo), (property, propertyName, value) => property.GetValue<long>(propertyName) == (long)value },
        { (typeof(long), PlanetLibraryFilterAction.NotEqualTo), (property, propertyName, value) => property.GetValue<long>(propertyName) != (long)value },
        { (typeof(int), PlanetLibraryFilterAction.GreaterThanOrEqualTo),(property, propertyName, value) => property.GetValue<int>(propertyName) >= (int)value },
        { (typeof(int), PlanetLibraryFilterAction.LessThanOrEqualTo), (property, propertyName, value) => property.GetValue<int>(propertyName) <= (int)value },
        { (typeof(int), PlanetLibraryFilterAction.EqualTo), (property, propertyName, value) => property.GetValue<int>(propertyName) == (int)value },
        { (typeof(int), PlanetLibraryFilterAction.NotEqualTo), (property, propertyName, value) => property.GetValue<int>(propertyName) != (int)value },
        { (typeof(float), PlanetLibraryFilterAction.GreaterThanOrEqualTo),(property, propertyName, value) => property.GetValue<float>(propertyName) >= (float)value },
        { (typeof(float), PlanetLibraryFilterAction.LessThanOrEqualTo), (property, propertyName, value) => property.GetValue<float>(propertyName) <= (float)value },
        { (typeof(float), PlanetLibraryFilterAction.EqualTo), (property, propertyName, value) => 
            property.GetValue<float>(propertyName) == (float)value },
        { (typeof(float), PlanetLibraryFilterAction.NotEqualTo), (property, propertyName, value) =>
            property.GetValue<float>(propertyName) != (float)value },
        { (typeof(char), PlanetLibraryFilterAction.GreaterThanOrEqualTo),(property, propertyName, value) => property.GetValue<char>(propertyName) >= (char)value },
        { (typeof(char), PlanetLibraryFilterAction.LessThanOrEqualTo), (property, propertyName, value) => property.GetValue<char>(propertyName) <= (char)value },
        { (typeof(char), PlanetLibraryFilterAction.EqualTo), (property, propertyName, value) => property.GetValue<char>(propertyName) == (char)value },
        { (typeof(char), PlanetLibraryFilterAction.NotEqualTo), (property, propertyName, value) => property.GetValue<char>(propertyName) != (char)value },
        { (typeof(string), PlanetLibraryFilterAction.EqualTo), (property, propertyName, value) => property.GetValue<string>(propertyName) == (string)value },
        { (typeof(string), PlanetLibraryFilterAction.NotEqualTo), (property, propertyName, value) => property.GetValue<string>(propertyName) != (string)value },
        { (typeof(DateTimeOffset), PlanetLibraryFilterAction.GreaterThanOrEqualTo), (property, propertyName, value) => property.GetValue<DateTimeOffset>(propertyName) <= (DateTimeOffset)value },
        { (typeof(DateTimeOffset), PlanetLibraryFilterAction.LessThanOrEqualTo), (property, propertyName, value) => property.GetValue<DateTimeOffset>(propertyName) >= (DateTimeOffset)value }
    };
    
    /// <summary>
    /// Looked up from the window's parent on every access instead of being cached.
    /// </summary>
    private IPriroLinClient Client => this.GetParentClient();

    /// <summary>
    /// Starts hidden; the window is shown later through ShowPlanetLibrary, and its height is taken
    /// from the parent client's current rendered height.
    /// </summary>
    public PlanetLibrary()
    {
        InitializeComponent();
        Visibility = Visibility.Hidden;
        Activate();
        Height = this.GetParentClient().ActualHeight;
    }

    /// <summary>
    /// Setting the flag before Close makes WindowClosing let the close proceed instead of
    /// cancelling it and hiding the window.
    /// </summary>
    public void Dispose()
    {
        _dispose = true;
        Close();
    }

    /// <summary>
    /// Returns false without changes when the master list already holds as many rows for this star
    /// as the system has planets, treating the system as loaded. Otherwise its planets are added
    /// and, unless the caller batches, the view is refreshed.
    /// </summary>
    public async Task<bool> AddNewLibrary(SystemLibrary systemLibrary, bool updateFilters = true)
    {
        if (_baseData.Count(bd => bd.PlanetStat.StarId == systemLibrary.Star.Id) == systemLibrary.Planets.Count)
            return false;

        await AddSystemLibraryToBaseData(systemLibrary);
        if (updateFilters)
            await UpdateFilters();
        return true;
    }

    /// <summary>
    /// Each system is added with refreshing suppressed, and a single refresh runs at the end, and
    /// only if at least one system was new. The result is true when anything was added.
    /// </summary>
    public async Task<bool> AddNewLibraries(IEnumerable<SystemLibrary> systemLibraries, bool updateFilters = true)
    {
        var newData = false;
        foreach (var systemLibrary in systemLibraries)
            if (await AddNewLibrary(systemLibrary, false))
                newData = true;

        if (!newData)
            return false;

        if (updateFilters)
            await UpdateFilters();
        return true;
    }

    /// <summary>
    /// Attaches the newest survey, by LastUpdate, for this planet to its row. The planet must
    /// appear exactly once in the master list, because Single throws on zero or several matches.
    /// Nothing changes when no survey exists for the planet.
    /// </summary>
    public async Task UpdateSurveyInfo(string planetId, bool updateFilters = true)
    {
        if (Client.ClientData.GalaxyData.SurveyLibraryList.SurveyLibraries.Any(sll => sll.PlanetId == planetId))
        {
            _baseData.Single(bd => bd.PlanetStat.PlanetId == planetId).SurveyInfo = Client.ClientData.GalaxyData.SurveyLibraryList.SurveyLibraries.Where(sll => sll.PlanetId == planetId).OrderByDescending(sll => sll.LastUpdate).First();
            _newSurvey = true;
        }

        if (updateFilters)
            await UpdateFilters();
    }

    /// <summary>
    /// Same as UpdateSurveyInfo for many planets, with at most one refresh at the end. Ids with no
    /// survey are dropped before the loop.
    /// </summary>
    public async Task UpdateSurveyInfoList(IEnumerable<string> planetIds, bool updateFilters = true)
    {
        foreach (var planetId in planetIds.Where(planetId => Client.ClientData.GalaxyData.SurveyLibraryList.SurveyLibraries.Any(sll => sll.PlanetId == planetId)).ToList())
        {

            _baseData.Single(bd => bd.PlanetStat.PlanetId == planetId).SurveyInfo = Client.ClientData.GalaxyData.SurveyLibraryList.SurveyLibraries.Where(sll => sll.PlanetId == planetId).OrderByDescending(sll => sll.LastUpdate).First();
            _newSurvey = true;

        }

        if (updateFilters)
            await UpdateFilters();
    }

    /// <summary>
    /// The last color entry recorded for the star wins. With no entry the rows fall back to
    /// transparent white, and only a real entry marks colors as changed for the next manual
    /// refresh.
    /// </summary>
    public async Task UpdateStarColor(int starId, bool updateFilters = true)
    {
        var entry = Client.ClientData.GalaxyData.ColorsList?.ColorItems.LastOrDefault(ci => ci.Type == ColorType.Star && ci.ColorItemObjectId == starId);
        foreach (var data in _baseData.Where(bd => bd.PlanetStat.StarId == starId))
        {
            data.Color = entry?.Color ?? SEColors.TransparentWhite;
            if (entry != null)
                _newColor = true;
        }
        if (updateFilters)
            await UpdateFilters();
    }

    /// <summary>
    /// Batch form of UpdateStarColor: one color lookup over all the given star ids, applied to
    /// every row of those stars, then at most one refresh.
    /// </summary>
    public async Task UpdateStarColorList(IEnumerable<int> starIds, bool updateFilters = true)
    {
        var entry = Client.ClientData.GalaxyData.ColorsList?.ColorItems.LastOrDefault(ci => ci.Type == ColorType.Star && starIds.Contains(ci.ColorItemObjectId));
        foreach (var data in _baseData.Where(bd => starIds.Contains(bd.PlanetStat.StarId)))
        {
            data.Color = entry?.Color ?? SEColors.TransparentWhite;
            if (entry != null)
                _newColor = true;
        }
        if (updateFilters)
            await UpdateFilters();
    }

    /// <summary>
    /// A forced reload rebuilds the master list through LoadBaseData, which calls back in here with
    /// the defaults.
    /// </summary>
    public async Task UpdateFilters(bool forceReload = false, bool isFilterInput = false)
    {
        if (forceReload)
        {
            await LoadBaseData();
            return;
        }

        // Refreshes are deferred while the window is not visible; the later switch can only add
        // reasons to defer.
        var shouldQueue = Visibility != Visibility.Visible;

        // Refresh mode 0 waits until the window is active, and mode 2 waits for a manual refresh;
        // any other mode refreshes at once when visible.
        switch (RefreshMethod.SelectedIndex)
        {
            case 0 when !IsActive:
            case 2 when !_manualRefresh:
                shouldQueue = true;
                break;
        }

        if (shouldQueue)
        {
            _pendingChanges = true;
            return;
        }

        // Copying the master list means later additions do not change this view until the next
        // refresh.
        _filteredData = _baseData.ToList();

        // Only filters whose value input is enabled take part, and each accepted filter narrows
        // the previous result, so filters combine as a logical AND.
        foreach (var filter in Filters.Children.OfType<PlanetLibraryFilter>().Where(plf => plf.FilterValueText.IsEnabled || plf.FilterValueList.IsEnabled))
        {
            // A filter is silently ignored when its property is unknown or has no parser, when its
            // text does not parse, when no action is chosen, or when the type and action pair has
            // no comparison.
            if (filter.FilterItemList.SelectedItem is not IComboBoxBinder { } filterItem ||
                !PlanetLibraryFilter.AvailableFilters.ContainsKey(filterItem.Text) ||
                !TypeMap.ContainsKey(PlanetLibraryFilter.AvailableFilters[filterItem.Text].Type)) continue;

            PlanetFilterBinder filterBinder = PlanetLibraryFilter.AvailableFilters[filterItem.Text];
            (bool hasValue, object value) = TypeMap[filterBinder.Type](filter.Value);

            if (!hasValue) continue;
            if (filter.FilterActionList.SelectedItem is not IComboBoxBinder { } filterActionItem) continue;

            if (!(new Classes.Converters.EnumConverter().ConvertBack(filterActionItem.Text, typeof(PlanetLibraryFilterAction), null, null) is
                    PlanetLibraryFilterAction planetLibraryFilterAction)) continue;

            if (!FilterMap.TryGetValue((filterBinder.Type, planetLibraryFilterAction), out var filterMap)) continue;
            // The Where runs lazily. It captures filterMap, filterBinder and value, which are
            // declared inside the loop, so each filter keeps its own comparison.
            _filteredData = _filteredData.Where(d => 
                filterMap(d, filterBinder.PropertyName, value));
        }

        // With an active sort, the filtered data is reassigned through SortColumn with
        // changeDirection false, keeping the user's current direction instead of toggling it.
        if (_currentSortColumn == null)
            Library.ItemsSource = _filteredData;
        else
            await SortColumn(_currentSortColumn, false);

        // After an edit to a filter, the first match is selected and scrolled into view so the
        // user sees the result.
        if (isFilterInput && Library.Items.Count > 0)
        {
            Library.SelectedIndex = 0;
            Library.ScrollIntoView(Library.Items[0]);
        }
        // Counting enumerates the deferred query once more; 12345 matches display as "12,345
        // Matches." in a culture that groups with commas.
        Count.Content = $"{_filteredData.Count():#,##0} Matches.";
        // All deferral and change flags reset together, so the next manual refresh only clears the
        // master list if new surveys or colors arrive after this point.
        _newSurvey = _newColor = _pendingChanges = _manualRefresh = false;
    }

    /// <summary>
    /// After removal the remaining filters are renumbered from 1 in panel order, so removing filter
    /// 2 of 3 turns the old filter 3 into "Filter 2: ".
    /// </summary>
    public async Task RemoveFilter(IPlanetLibraryFilter planetLibraryFilter)
    {
        Filters.Children.Remove(planetLibraryFilter as PlanetLibraryFilter);
        var count = 1;
        foreach (var data in Filters.Children.OfType<PlanetLibraryFilter>())
            data.FilterTitle.Text = $"Filter {count++}: ";
        await UpdateFilters(false, true);
    }

    /// <summary>
    /// Setting Visibility to Visible raises WindowIsVisibleChanged, which runs UpdateFilters and
    /// applies any deferred changes.
    /// </summary>
    public Task ShowPlanetLibrary()
    {
        if (WindowState == WindowState.Minimized)
            WindowState = WindowState.Normal;
        Visibility = Visibility.Visible;
        Focus();
        return Task.CompletedTask;
    }

    /// <summary>
    /// The master list is cleared only on a manual refresh after a survey or color change;
    /// otherwise every system is re-added and existing rows are skipped. The closing UpdateFilters
    /// runs while _manualRefresh is still true, so refresh mode 2 does not defer it.
    /// </summary>
    private async Task LoadBaseData()
    {
        if (_manualRefresh)
            if (_newSurvey || _newColor)
                _baseData.Clear();
        foreach (var systemLibrary in Client.ClientData.GalaxyData.SystemLibraryList.SystemLibraries.Values)
            await AddSystemLibraryToBaseData(systemLibrary);
        await UpdateFilters();
    }

    /// <summary>
    /// Province and star color are computed once per system and shared by all its planets. The
    /// habitable count is the number of planets with a HabitabilityRating above zero, so ratings 0,
    /// 0.3 and 0.7 give 2.
    /// </summary>
    private async Task AddSystemLibraryToBaseData(ISystemLibrary systemLibrary)
    {

        var province = SEMath.CalculateProvinceNumber(systemLibrary.Star, Client.ClientData.GalaxyData.SelectedGalaxy);
        var colorItem = Client.ClientData.GalaxyData.ColorsList?.ColorItems.LastOrDefault(ci =>
            ci.Type == ColorType.Star && ci.ColorItemObjectId == systemLibrary.Star.Id);

        foreach (var planetStat in systemLibrary.Planets.OrderBy(p => p.StarId).ThenBy(p => p.PlanetLetter))
            await AddPlanetStatsToBaseData(planetStat,
                systemLibrary.Planets.Count,
                province,
                colorItem,
                systemLibrary.Planets.Count(sll => sll.HabitabilityRating > 0));
    }

    /// <summary>
    /// A planet already present, compared with ==, is skipped, which keeps repeated loads from
    /// duplicating rows.
    /// </summary>
    private Task AddPlanetStatsToBaseData(PlanetStat planetStat, int starPlanetCount, int province,
        ColorItem? colorItem, int starHabitablePlanetCount)
    {
        if (_baseData.Exists(bd => bd.PlanetStat == planetStat))
            return Task.CompletedTask;
        var planetLibraryData = new PlanetLibraryData(this.GetParentClient(), planetStat, starPlanetCount,
            province, colorItem, starHabitablePlanetCount);
        _baseData.Add(planetLibraryData);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Sorts the current filtered data by the property names stored in the header's Uid and moves
    /// the sort arrow adorner to that header.
    /// </summary>
    private Task SortColumn(GridViewColumnHeader column, bool changeDirection = true)
    {
        // The direction carries over from the previous sort, so switching to a new column keeps
        // the old direction instead of resetting to ascending.
        var direction = ListSortDirection.Ascending;
        if (_currentSortColumn != null)
        {
            AdornerLayer.GetAdornerLayer(_currentSortColumn).Remove(_currentAdorner);
            direction = _currentAdorner?.Direction ?? ListSortDirection.Ascending;
        }

        // Only a repeat click on the same column flips the direction; re-sorting after a refresh
        // passes changeDirection false and keeps it.
        if (changeDirection && Equals(_currentSortColumn, column))
            if (_currentAdorner?.Direction == direction)
                switch (_currentAdorner.Direction)
                {
                    case ListSortDirection.Ascending:
                        direction = ListSortDirection.Descending;
                        break;
                    case ListSortDirection.Descending:
                        direction = ListSortDirection.Ascending;
                        break;
                }

        _currentSortColumn = column;
        _currentAdorner = new SortAdorner(_currentSortColumn, direction);
        AdornerLayer.GetAdornerLayer(_currentSortColumn).Add(_currentAdorner);

        // A Uid of the form "A,B" sorts by property A and then by B within equal A values; any
        // parts after the second are ignored.
        var sortColumnPrimary = column.Uid;
        var sortColumnSecondary = string.Empty;

        if (sortColumnPrimary.Contains(','))
        {
            var dualSorts = sortColumnPrimary.Split(',');
            sortColumnPrimary = dualSorts[0];
            sortColumnSecondary = dualSorts[1];
        }

        if (direction == ListSortDirection.Ascending)
        {
            if (!string.IsNullOrWhiteSpace(sortColumnSecondary))
                Library.ItemsSource = _filteredData
                    .OrderBy(planetLibraryData => planetLibraryData.GetValue<object>(sortColumnPrimary))
                    .ThenBy(planetLibraryData => planetLibraryData.GetValue<object>(sortColumnSecondary));
            else
                Library.ItemsSource = _filteredData
                    .OrderBy(planetLibraryData => planetLibraryData.GetValue<object>(sortColumnPrimary));
        }
        else if (!string.IsNullOrWhiteSpace(sortColumnSecondary))
            Library.ItemsSource = _filteredData
                .OrderByDescending(planetLibraryData => planetLibraryData.GetValue<object>(sortColumnPrimary))
                .ThenByDescending(planetLibraryData => planetLibraryData.GetValue<object>(sortColumnSecondary));
        else
            Library.ItemsSource = _filteredData
                .OrderByDescending(planetLibraryData => planetLibraryData.GetValue<object>(sortColumnPrimary));

        return Task.CompletedTask;
    }

    /// <summary>
    /// Lists every survey of the selected planet, oldest first, one line per survey with local
    /// date, owner and population with thousands separators.
    /// </summary>
    private Task ShowSurveyHistory()
    {
        if (Library.SelectedItem == null)
        {
            SEMessageBox.Show("No planet selected.");
            return Task.CompletedTask;
        }

        var planetLibraryData = (PlanetLibraryData)Library.SelectedItem;
        var surveyInfo = Client.ClientData.GalaxyData.SurveyLibraryList.SurveyLibraries
            .Where(sl => sl.PlanetId == planetLibraryData.PlanetStat.PlanetId)
            .OrderBy(sl => sl.LastUpdate).ToList();
        
        var stringBuilder = new StringBuilder();

        if (surveyInfo.Count == 0)
            stringBuilder.AppendLine("No survey history.");
        else
            foreach (var survey in surveyInfo)
                stringBuilder.Append(Dates.ToLocalShortDateTimeString(survey.LastUpdate))
                    .Append(" - Owner: ")
                    .Append(survey.OwnerId)
                    .Append(" - Population: ")
                    .AppendFormat("{0:#,##0}", survey.Population)
                    .AppendLine();
        SEMessageBox.Show(stringBuilder.ToString(),"Survey history for " + planetLibraryData.PlanetStat.PlanetId);

        return Task.CompletedTask;
    }

    /// <summary>
    /// Hands the selected planet's star to the galaxy map's find star dialog.
    /// </summary>
    private Task LocateStar()
    {
        if (Library.SelectedItem == null)
        {
            SEMessageBox.Show("No planet selected.");
            return Task.CompletedTask;
        }
        var planetLibraryData = (PlanetLibraryData)Library.SelectedItem;
        Client.ClientData.GalaxyData.UI.GalaxyMap.ShowFindStarDialog(planetLibraryData.PlanetStat.StarId);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Only surveys with an owner id of zero or more can be mapped; a negative owner id leads to
    /// the message instead.
    /// </summary>
    private Task ShowShipsPlanets()
    {
        if (Library.SelectedItem == null)
        {
            SEMessageBox.Show("No ship selected.");
            return Task.CompletedTask;
        }
        var planetLibraryData = (PlanetLibraryData)Library.SelectedItem;
        if (planetLibraryData.SurveyInfo.OwnerId >= 0)
            Client.ClientData.GalaxyData.UI.GalaxyMap.ShowShipsPlanets(planetLibraryData.SurveyInfo.OwnerId);
        else
            SEMessageBox.Show("Unable to map stars with non-established planets.");

        return Task.CompletedTask;
    }

    /// <summary>
    /// Writes either the visible rows, in their current filter and sort order, or only the selected
    /// rows to a CSV file chosen by the user. Cancelling the dialog writes nothing.
    /// </summary>
    private async Task ExportFilteredListToCSV(bool onlySelected = false)
    {
        var saveFileDialog = new SaveFileDialog
        {
            RestoreDirectory = true,
            DefaultExt = ".csv",
            Filter = @"Comma Separated Value (.csv)|*.csv",
            FileName = @"PlanetLibrary_" + 
                       @Client.ClientData.GalaxyData.SelectedGalaxy.FullWarFileName + "_" + 
                       Dates.FileTimestamp
        };
        if (saveFileDialog.ShowDialog() != true)
            return;

        using var streamWriter = new StreamWriter(saveFileDialog.FileName);
        await streamWriter.WriteLineAsync("STAR,PLANET,HAB,MET,PROVINCE,OWNER,LAST POPULATION,LAST UPDATE");
        var items = onlySelected ? 
            Library.SelectedItems.Cast<PlanetLibraryData>() : 
            Library.Items.Cast<PlanetLibraryData>();
        // Habitability and metal ratings use the percent format, so 0.25 is written as a
        // percentage such as 25.00 %, with culture-dependent layout.
        foreach (var item in items)
            await streamWriter.WriteLineAsync(
                $"{item.PlanetStat.StarId},{item.PlanetStat.PlanetLetter},{item.PlanetStat.HabitabilityRating:p},{item.PlanetStat.MetalRating:p},{item.Province},{item.SurveyInfo.OwnerId},{item.SurveyInfo.Population},{item.SurveyInfo.LastUpdate}");
    }

    /// <summary>
    /// Transparent black stands for removing color: those star entries are removed instead of
    /// added. The parent client is then told which stars changed so it can redraw them.
    /// </summary>
    private async Task UpdateColors(SEColor color, IReadOnlyCollection<int> allStarIds)
    {
        var colors = allStarIds.Select(s => new ColorItem(s, ColorType.Star, color)).ToList();
        if (color != SEColors.TransparentBlack)
            await Client.ClientData.GalaxyData.ColorsList.Add(colors);
        else
            await Client.ClientData.GalaxyData.ColorsList.Remove(colors);

        await this.GetParentClient().UpdateColors(allStarIds);
    }

    private async Task ColorInputDialog()
    {
        var starColorSelector = new StarColorSelector();
        if (starColorSelector.ShowDialog() == true)
            await ColorSelected(starColorSelector.SelectedColor);
    }

    /// <summary>
    /// Reduces the selected rows to distinct star ids, so three selected planets of star 5 and one
    /// of star 9 give [5, 9]. Does nothing when no row is selected.
    /// </summary>
    private async Task ColorSelected(SEColor color)
    {
        var selectedSystems = Library.SelectedItems.Cast<PlanetLibraryData>().Select(pld => pld.StarId)
            .GroupBy(gb => gb).ToDictionary(grp => grp, grp => grp.First()).Select(kvp => kvp.Value).ToList();

        if (selectedSystems.Count <= 0) return;
        await UpdateColors(color, selectedSystems);
    }

    private void GridViewColumnHeaderClick(object sender, RoutedEventArgs e)
    {
        // SortColumn completes synchronously, so its returned task is not awaited.
        if (sender is GridViewColumnHeader column)
            SortColumn(column);
    }

    private async void RefreshClick(object sender, RoutedEventArgs e)
    {
        // Marks the refresh as manual before loading, which allows refresh mode 2 to proceed and
        // allows the master list to be cleared.
        _manualRefresh = true;
        await LoadBaseData();
    }

    private void AddFilterClick(object sender, RoutedEventArgs e)
    {
        // New filters are numbered after the current count, matching the numbering RemoveFilter
        // restores.
        Filters.Children.Add(new PlanetLibraryFilter(Filters.Children.Count + 1));
    }

    /// <summary>
    /// Unless disposed, closing is cancelled and the window is only hidden, so the same instance
    /// and its data are kept for the next ShowPlanetLibrary.
    /// </summary>
    private void WindowClosing(object? sender, CancelEventArgs e)
    {
        if (_dispose) return;
        Visibility = Visibility.Hidden;
        e.Cancel = true;
    }

    /// <summary>
    /// Runs only when the window becomes visible, applying anything queued while it was hidden.
    /// </summary>
    private async void WindowIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (e.NewValue is not bool isVisible || !isVisible) return;
        await UpdateFilters();
    }

    private async void SurveyHistoryClick(object sender, RoutedEventArgs e)
    {
        await ShowSurveyHistory();
    }

    private async void LocateStarClick(object sender, RoutedEventArgs e)
    {
        await LocateStar();
    }

    private async void ShowShipsPlanetsClick(object sender, RoutedEventArgs e)
    {
        await ShowShipsPlanets();
    }

    private async void StarColorSelectorClick(object sender, RoutedEventArgs e)
    {
        await ColorInputDialog();
    }

    private async void RemoveColorSelectedClick(object sender, RoutedEventArgs e)
    {
        await ColorSelected(SEColors.TransparentBlack);
    }

    private async void ExportFilteredListToCSVClick(object sender, RoutedEventArgs e)
    {
        await ExportFilteredListToCSV();
    }

    private async void ExportSelectedToCSVClick(object sender, RoutedEventArgs e)
    {
        await ExportFilteredListToCSV(true);
    }

    private async void ViewSurveyHistoryClick(object sender, RoutedEventArgs e)
    {
        await ShowSurveyHistory();
    }

    private async void FindStarClick(object sender, RoutedEventArgs e)
    {
        await LocateStar();
    }

    private async void ColorSelectedClick(object sender, RoutedEventArgs e)
    {
        await ColorInputDialog();
    }

    private async void ShowTeamsPlanetsClick(object sender, RoutedEventArgs e)
    {
        // Requires a team id of zero or more.
        if (Library.SelectedItem is PlanetLibraryData { TeamId: >= 0 } planetLibraryData)
        {
            await Client.ClientData.GalaxyData.UI.GalaxyMap.ShowTeamsPlanets(planetLibraryData.TeamId);
        }
    }
    
    /// <summary>
    /// Makes the selected planet's star the client's selected star and switches the flight computer
    /// menu to the science computer.
    /// </summary>
    private void SelectStarClick(object sender, RoutedEventArgs e)
    {
        if (Library.SelectedItem == null)
        {
            SEMessageBox.Show("No planet selected.");
            return;
        }
        var planetLibraryData = (PlanetLibraryData)Library.SelectedItem;
        Client.ClientData.GalaxyData.SelectedStar = planetLibraryData.StarId;
        Client.UI.FlightCollection.UpdateComputerMenu(ComputerMenuItem.ScienceComputer);
    }

    /// <summary>
    /// Selects the star, sends a "PRO" command with its id to the server, then opens the probe
    /// menu.
    /// </summary>
    private void SendProbeToStarClick(object sender, RoutedEventArgs e)
    {
        if (Library.SelectedItem == null)
        {
            SEMessageBox.Show("No planet selected.");
            return;
        }
        var planetLibraryData = (PlanetLibraryData)Library.SelectedItem;
        Client.ClientData.GalaxyData.SelectedStar = planetLibraryData.StarId;
        Client.UI.FlightCollection.SendCommandToServer("PRO " + planetLibraryData.StarId, this);
        Client.UI.FlightCollection.UpdateComputerMenu(ComputerMenuItem.ScienceProbes);
    }

    /// <summary>
    /// Selects the star and sends a "NAV" command with its id to the server.
    /// </summary>
    private void NavToStarClick(object sender, RoutedEventArgs e)
    {
        if (Library.SelectedItem == null)
        {
            SEMessageBox.Show("No planet selected.");
            return;
        }
        var planetLibraryData = (PlanetLibraryData)Library.SelectedItem;
        Client.ClientData.GalaxyData.SelectedStar = planetLibraryData.StarId;
        Client.UI.FlightCollection.SendCommandToServer("NAV " + planetLibraryData.StarId, this);
    }

    private void ContextMenuLoaded(object sender, RoutedEventArgs e)
    {
        // The team planets item is only ever made visible here, and only for rows with a team id
        // above zero.
        if (Library.SelectedItem is PlanetLibraryData { TeamId: > 0 }) ShowTeamsPlanets.Visibility = Visibility.Visible;
    }

    private async void WindowActivated(object? sender, EventArgs e)
    {
        // Applies deferred changes when the window gains focus, except in refresh mode 2, which
        // waits for a manual refresh.
        if (!_pendingChanges) return;
        if (RefreshMethod.SelectedIndex == 2) return;
        await UpdateFilters();
    }

    private void LibraryPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Only Ctrl on its own counts; Ctrl+Shift+R, for example, does not recolor.
        if (Keyboard.Modifiers != ModifierKeys.Control)
            return;

        SEColor? color = null;

        switch (e.Key)
        {
            case Key.R:
                color = SEColors.Red;
                break;
            case Key.O:
                color = SEColors.Orange;
                break;
            case Key.Y:
                color = SEColors.Yellow;
                break;
            case Key.G:
                color = SEColors.Green;
                break;
            case Key.B:
                color = SEColors.Blue;
                break;
            case Key.T:
                color = SEColors.Turquoise;
                break;
            case Key.P:
                color = SEColors.Purple;
                break;
            case Key.W:
                color = SEColors.White;
                break;
            // Ctrl+Space removes the color, and marking the key handled keeps the list from also
            // acting on the space.
            case Key.Space:
                color = SEColors.TransparentBlack;
                e.Handled = true;
                break;
        }

        // The handler is synchronous, so the async recoloring is posted to the UI synchronization
        // context instead of being awaited here.
        if (color is not null)
            UIThread.UISyncContext.Post(async _ => await ColorSelected(color), null);
    }

    /// <summary>
    /// A new context menu holding only the reset item is built and opened on every right-click.
    /// </summary>
    private void LibraryMouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
        var contextMenu = new ContextMenu();
        var resetColumnHeadersMenuItem = new MenuItem
        {
            Header = "Reset Column Headers"
        };
        resetColumnHeadersMenuItem.Click += ResetColumnHeadersClick;
        contextMenu.Items.Add(resetColumnHeadersMenuItem);
        contextMenu.IsOpen = true;
    }

    /// <summary>
    /// Replaces this window with a fresh instance to restore the default column layout, carrying
    /// the filters over. The filters are detached from this panel first because a WPF element can
    /// have only one parent at a time.
    /// </summary>
    private async void ResetColumnHeadersClick(object sender, RoutedEventArgs e)
    {
        var existingFilters = Filters.Children.OfType<PlanetLibraryFilter>().ToList();
        Filters.Children.Clear();
        ((IDisposable)Client.ClientData.GalaxyData.UI.PlanetLibrary).Dispose();
        var planetLibrary = new PlanetLibrary();
        Client.ClientData.GalaxyData.UI.PlanetLibrary = planetLibrary;
        foreach (var existingFilter in existingFilters)
            planetLibrary.Filters.Children.Add(existingFilter);
        await Client.ClientData.GalaxyData.UI.PlanetLibrary.ShowPlanetLibrary();
    }

    /// <summary>
    /// Fills the master list once the window has initialized; the call to UpdateFilters at the end
    /// of that load queues the changes while the window is still hidden.
    /// </summary>
    private async void PlanetLibraryInitialized(object? sender, EventArgs e)
    {
        await LoadBaseData();
    }
}
