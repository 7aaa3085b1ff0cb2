/*
 * Provides one row of the planet library's filter panel: the user picks a planet field, a
 * comparison action and a value, and the row reports the chosen value to the planet library.
 * FilterSelectionChanged runs whenever the field or action list changes. It re-enables every
 * action, turns off the actions that do not fit the chosen field, and refills the value list from
 * planet icons, galaxy colours, fixed day offsets or the cached score lines. Fields without a list
 * fall back to a free text box. Every change, and every new value, is passed to the planet library
 * through UpdateFilters, and the remove button asks the same library to drop this row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using PriroLin.Client.Classes;
using PriroLin.Client.Classes.Converters;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.PlanetaryData;

namespace PriroLin.Client.Controls
{
    /// <summary>
    /// Interaction logic for PlanetLibraryFilter.xaml
    /// </summary>
    public partial class PlanetLibraryFilter : UserControl, IPlanetLibraryFilter, INotifyPropertyChanged
    {
        /// <summary>
        /// Maps each filter's display text to its binder, and the key always equals the binder's
        /// text. The entry keyed by the empty string, typed as Nullable and bound to no property,
        /// is the blank "no field" choice. Every other entry names the PlanetLibraryData property
        /// it filters on and the type of value that property holds.
        /// </summary>
        private static readonly Dictionary<string, PlanetFilterBinder> _availableFilters = new()
        {
            [string.Empty] = new(string.Empty, true, typeof(Nullable), string.Empty),

            ["Habitability Rating"] = new("Habitability Rating", true, typeof(float), nameof(PlanetLibraryData.HabitabilityRating)),
            ["Metal Rating"] = new("Metal Rating", true, typeof(float), nameof(PlanetLibraryData.MetalRating)),

            ["Last Updated"] = new("Last Updated", true, typeof(DateTimeOffset), nameof(PlanetLibraryData.LastUpdate)),
            ["Last Known Population"] = new("Last Known Population", true, typeof(long), nameof(PlanetLibraryData.Population)),

            ["Owner"] = new("Owner", true, typeof(int), nameof(PlanetLibraryData.OwnerId)),
            ["Team"] = new("Team", true, typeof(int), nameof(PlanetLibraryData.TeamId)),

            ["Province"] = new("Province", true, typeof(int), nameof(PlanetLibraryData.Province)),

            ["Star"] = new("Star", true, typeof(int), nameof(PlanetLibraryData.StarId)),
            ["Star Planet Count"] = new("Star Planet Count", true, typeof(int), nameof(PlanetLibraryData.StarPlanetCount)),
            ["Star Habitable Planet Count"] = new("Star Habitable Planet Count", true, typeof(int), nameof(PlanetLibraryData.StarHabitablePlanetCount)),

            ["Planet Letter"] = new("Planet Letter", true, typeof(char), nameof(PlanetLibraryData.PlanetLetter)),
            ["Planet Type"] = new("Planet Type", true, typeof(int), nameof(PlanetLibraryData.Type)),
            ["Orbit"] = new("Orbit", true, typeof(float), nameof(PlanetLibraryData.Orbit)),

            ["Color"] = new("Color", true, typeof(string), nameof(PlanetLibraryData.ColorName)),
        };

        public static Dictionary<string, PlanetFilterBinder> AvailableFilters => _availableFilters;

        /// <summary>
        /// Builds one action binder per PlanetLibraryFilterAction value, keyed by its display
        /// description. ToDictionary throws on a repeated key, so every action needs a distinct
        /// description. The field is static, so any IsEnabled change made by one filter row is seen
        /// by every other row.
        /// </summary>
        private static readonly Dictionary<string, PlanetFilterActionBinder> _availableActions = Enum
            .GetValues(typeof(PlanetLibraryFilterAction))
            .OfType<PlanetLibraryFilterAction>()
            .Select(f => new PlanetFilterActionBinder(f.GetDisplayDescription(), true))
            .ToDictionary(f => f.Text, f => f);

        public static Dictionary<string, PlanetFilterActionBinder> AvailableActions => _availableActions;

        /// <summary>
        /// Backing flag for IsValid. It starts false until something outside this control marks the
        /// row valid.
        /// </summary>
        private bool _isValid = false;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsValid
        {
            get => _isValid;
            set
            {
                // Setting DataContext to this control lets XAML bindings resolve IsValid against
                // it before the change notification is raised.
                _isValid = value;

                DataContext = this;

                OnPropertyChanged(nameof(IsValid));
            }
        }

        /// <summary>
        /// The number only labels the row; for example, 3 gives the title "Filter 3: ".
        /// </summary>
        public PlanetLibraryFilter(int filterNumber)
        {
            InitializeComponent();

            FilterTitle.Text = $"Filter {filterNumber}: ";
        }

        /// <summary>
        /// Returns the text box content when the text box is active, and that content may be empty.
        /// Otherwise it returns the Uid of the chosen list item, but only past index 0, so the
        /// leading "All"/"Any Time" entries give null. For example, picking "14 days ago" under
        /// Last Updated returns "14".
        /// </summary>
        public string? Value
        {
            get
            {
                if (FilterValueText.IsEnabled)
                {
                    return FilterValueText.Text;
                }
                else if (FilterValueList.IsEnabled && FilterValueList.SelectedIndex > 0)
                {
                    ComboBoxItem filterValue = (ComboBoxItem)FilterValueList.SelectedItem;

                    return filterValue.Uid;
                }
                else
                {
                    return null;
                }
            }
        }

        private IPriroLinClient Client => this.GetParentClient();

        private void RemoveFilterClick(object sender, RoutedEventArgs e)
            => Client.ClientData.GalaxyData.UI.PlanetLibrary.RemoveFilter(this);

        /// <summary>
        /// Rebuilds the value controls whenever the field or action selection changes. The null
        /// check skips work while the XAML is still loading, when some named controls may not yet
        /// be assigned. UpdateFilters is still called in that case.
        /// </summary>
        private void FilterSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (FilterItemList != null && FilterActionList != null && FilterValueText != null)
            {
                // Each call first restores every action. The field-specific case below then
                // disables only what it needs to, so disabled actions from a previous field do not
                // carry over.
                foreach (string actionName in _availableActions.Keys)
                {
                    _availableActions[actionName].IsEnabled = true;
                }

                bool preSelectedValue = false;
                int valueIndex = 0;

                // When only the action changes, the value list is rebuilt in the same order, so
                // the old index is remembered and reapplied after the rebuild. This keeps the
                // user's value choice. A change of field drops the old value.
                if (sender == FilterActionList && FilterValueList.SelectedIndex > 0)
                {
                    preSelectedValue = true;
                    valueIndex = FilterValueList.SelectedIndex;
                }

                FilterValueText.Visibility = Visibility.Hidden;
                FilterValueText.IsEnabled = false;
                FilterValueList.Visibility = Visibility.Visible;
                // The value list only becomes usable once both a field and an action past the
                // blank first entries are chosen.
                FilterValueList.IsEnabled = FilterItemList.SelectedIndex > 0 && FilterActionList.SelectedIndex > 0;

                FilterValueList.Items.Clear();

                if (FilterItemList.SelectedItem is IComboBoxBinder binder)
                {
                    switch (binder.Text)
                    {
                        case "Planet Type":
                            {
                                // Planet types and colours are not ordered, so the ordering
                                // comparisons are switched off.
                                DisableInvalidFilterActions(PlanetLibraryFilterAction.GreaterThanOrEqualTo, PlanetLibraryFilterAction.LessThanOrEqualTo);

                                FilterValueList.Items.Add(new ComboBoxItem() { IsSelected = true, Content = $"        All Planet Types" });

                                // Each public property of the icon set is expected to be an
                                // ImageBrush. Its property name is the planet type's display name,
                                // and the icon is painted as the background of a padded, text-less
                                // block.
                                PropertyInfo[] members = PlanetLibraryData.Icons.GetType().GetProperties();

                                for (int i = 0; i < members.Length; i++)
                                {
                                    PropertyInfo? member = members[i];

                                    ComboBoxItem item = new();

                                    StackPanel itemPanel = new() { HorizontalAlignment = HorizontalAlignment.Left, Orientation = System.Windows.Controls.Orientation.Horizontal };

                                    ImageBrush iconBrush = (ImageBrush)member.GetValue(PlanetLibraryData.Icons, null);

                                    itemPanel.Children.Add(new TextBlock { Height = 20, Text = $@"        ", Background = iconBrush });
                                    itemPanel.Children.Add(new TextBlock { Text = member.Name });

                                    item.Content = itemPanel;

                                    // Looks up the PlanetType whose display name equals the icon
                                    // property name. SingleOrDefault throws if two types share
                                    // that name. An icon with no matching type gets no Uid.
                                    PlanetType? type = Enum.GetValues(typeof(PlanetType)).Cast<PlanetType>().SingleOrDefault(pt => pt.GetDisplayName() == member.Name);

                                    if (type.HasValue)
                                    {
                                        item.Uid = Convert.ToByte(type.GetValue()).ToString();
                                    }

                                    FilterValueList.Items.Add(item);
                                }
                            }
                            break;
                        case "Color":
                            {
                                DisableInvalidFilterActions(PlanetLibraryFilterAction.GreaterThanOrEqualTo, PlanetLibraryFilterAction.LessThanOrEqualTo);

                                FilterValueList.Items.Add(new ComboBoxItem() { IsSelected = true, Content = $"All Colors" });

                                // Grouping by colour name and keeping the first item of each group
                                // gives one swatch per name, even if several colour items share
                                // it. The name itself is stored as the Uid.
                                foreach (var color in Client.ClientData.GalaxyData.ColorsList.ColorItems.GroupBy(ci => ci.Color.Name).ToDictionary(grp => grp.Key, grp => grp.First()).Select(kvp => kvp.Value))
                                {
                                    ComboBoxItem item = new();

                                    StackPanel itemPanel = new StackPanel()
                                    {
                                        HorizontalAlignment = HorizontalAlignment.Left,
                                        Orientation = System.Windows.Controls.Orientation.Horizontal,
                                        Background = color.Color.ToBrushColor(),
                                        Width = 125d,
                                        Height = 16d,
                                        Margin = new Thickness(2d)
                                    };

                                    item.Content = itemPanel;
                                    item.Uid = color.Color.Name;

                                    FilterValueList.Items.Add(item);
                                }
                            }
                            break;
                        case "Last Updated":
                            {
                                // Only the ordering comparisons make sense for an age, so EqualTo
                                // and NotEqualTo are disabled here.
                                DisableInvalidFilterActions(PlanetLibraryFilterAction.EqualTo, PlanetLibraryFilterAction.NotEqualTo);

                                FilterValueList.Items.Add(new ComboBoxItem() { IsSelected = true, Content = $"Any Time" });

                                // Offers fixed ages in days, with the day count as the Uid. For
                                // example, 1 becomes "1 day ago" with Uid "1", and 28 becomes "28
                                // days ago" with Uid "28".
                                foreach (var day in new int[] { 1, 2, 3, 4, 5, 6, 7, 14, 28 }.Select(i => new ComboBoxItem { Content = $"{i} day{(i != 1 ? "s" : string.Empty)} ago", Uid = i.ToString() }))
                                {
                                    FilterValueList.Items.Add(day);
                                }
                            }
                            break;
                        case "Owner":
                            {
                                // An editable list lets the user type an id or a name.
                                // FilterValueListPreviewKeyUp then resolves the typed text to an
                                // item.
                                FilterValueList.IsEditable = true;

                                // The fixed entries cover ownership states that have no score
                                // line, and their Uids are the raw owner ids. Their Tag is left
                                // empty, so the typed-text lookup never matches them.
                                FilterValueList.Items.Add(new ComboBoxItem() { IsSelected = true, Content = $"All", Uid = "-2" });

                                FilterValueList.Items.Add(new ComboBoxItem() { Content = $"-2 - Unsurveyed", Uid = "-2" });
                                FilterValueList.Items.Add(new ComboBoxItem() { Content = $"-1 - Unestablished", Uid = "-1" });
                                FilterValueList.Items.Add(new ComboBoxItem() { Content = $"0 - Abandoned", Uid = "0" });
                                FilterValueList.Items.Add(new ComboBoxItem() { Content = $"100000 - Imperial", Uid = "100000" });

                                // One item per cached score line, sorted by user id. The score
                                // line is kept in Tag so that typed text can be matched against
                                // its id, handle or title.
                                foreach (var cbi in Client.ClientData.GalaxyData.ScoreLinesCache.Values
                                    .OrderBy(slc => slc.UserId)
                                    .Select(slc => new ComboBoxItem()
                                    {
                                        Content = $"{slc.UserId.ToString()} - {slc.Handle}",
                                        Uid = slc.UserId.ToString(),
                                        Tag = slc
                                    }))
                                {
                                    FilterValueList.Items.Add(cbi);
                                }
                            }
                            break;
                        case "Team":
                            {
                                FilterValueList.IsEditable = true;

                                FilterValueList.Items.Add(new ComboBoxItem() { IsSelected = true, Content = $"All" });

                                // Only score lines whose user id equals their team id are listed,
                                // so each team shows up through that one line. Its team id becomes
                                // the Uid.
                                foreach (var cbi in Client.ClientData.GalaxyData.ScoreLinesCache.Values
                                    .Where(slc => slc.UserId == slc.TeamId)
                                    .OrderBy(slc => slc.UserId)
                                    .Select(slc => new ComboBoxItem()
                                    {
                                        Content = $"{slc.TeamId.ToString()} - {slc.TeamHandle}",
                                        Uid = slc.TeamId.ToString(),
                                        Tag = slc
                                    }))
                                {
                                    FilterValueList.Items.Add(cbi);
                                }
                            }
                            break;
                        default:
                            {
                                // Any other field, including the blank one, takes free text
                                // instead of a list.
                                FilterValueList.Visibility = Visibility.Hidden;
                                FilterValueText.Visibility = Visibility.Visible;

                                FilterValueText.IsEnabled = FilterItemList.SelectedIndex > 0 && FilterActionList.SelectedIndex > 0;
                            }
                            break;
                    }
                }

                // Reapplied after the list is refilled, because clearing the items drops the
                // previous selection.
                if (preSelectedValue)
                {
                    FilterValueList.SelectedIndex = valueIndex;
                }
            }

            Client.ClientData.GalaxyData.UI.PlanetLibrary.UpdateFilters(false, false);
        }

        /// <summary>
        /// Marks the given actions unavailable for the current field. If one of them is the action
        /// already selected, the action list goes back to its blank first entry.
        /// </summary>
        private void DisableInvalidFilterActions(params PlanetLibraryFilterAction[] actionsToDisable)
        {
            foreach (PlanetLibraryFilterAction action in actionsToDisable)
            {
                if (_availableActions.TryGetValue(action.GetDisplayDescription(), out var actionBinder))
                {
                    actionBinder.IsEnabled = false;

                    if ((FilterActionList.SelectedValue as IComboBoxBinder)?.Text == action.GetDisplayDescription())
                    {
                        FilterActionList.SelectedIndex = 0;

                        // The index reset above re-runs FilterSelectionChanged, which refills the
                        // value list; the caller refills it again, so drop the inner copy.
                        FilterValueList.Items.Clear();
                    }
                }
            }
        }

        private void FilterValueTextTextChanged(object sender, TextChangedEventArgs e)
            => Client.ClientData.GalaxyData.UI.PlanetLibrary.UpdateFilters(false, true);

        private void FilterValueListSelectionChanged(object sender, SelectionChangedEventArgs e)
            => Client.ClientData.GalaxyData.UI.PlanetLibrary.UpdateFilters(false, true);

        /// <summary>
        /// Runs on key release and only acts when the editable list's typed text matches no item
        /// (SelectedIndex is -1). It then tries to pick the score-line item the text refers to.
        /// </summary>
        private void FilterValueListPreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (FilterValueList.IsEditable && FilterValueList.SelectedIndex == -1 && !string.IsNullOrWhiteSpace(FilterValueList.Text))
            {
                string? filterItemText = (FilterItemList.SelectedItem as IComboBoxBinder)?.Text;

                switch (filterItemText)
                {
                    case "Owner":
                        // Matching runs in stages. First an exact user id is tried. Then a
                        // case-insensitive handle is tried, and it replaces an id match if both
                        // are found. Last, the title is tried, but only if neither earlier stage
                        // selected anything.
                        string ownerMatch = FilterValueList.Text ?? string.Empty;

                        // The Any check over the cache avoids walking the list items when no score
                        // line has that id. The break below only leaves the inner loop.
                        if (Client.ClientData.GalaxyData.ScoreLinesCache.Values.Any(slc => slc.UserId.ToString() == ownerMatch))
                        {
                            foreach (var item in FilterValueList.Items.OfType<ComboBoxItem>())
                            {
                                if (item.Tag is ScoreLine score)
                                {
                                    if (score.UserId.ToString() == ownerMatch)
                                    {
                                        FilterValueList.SelectedItem = item;
                                        break;
                                    }
                                }
                            }
                        }

                        if (Client.ClientData.GalaxyData.ScoreLinesCache.Values.Any(slc => slc.Handle.EqualsCaseInsensitive(ownerMatch)))
                        {
                            foreach (var item in FilterValueList.Items.OfType<ComboBoxItem>())
                            {
                                if (item.Tag is ScoreLine score && score.Handle.EqualsCaseInsensitive(ownerMatch))
                                {
                                    FilterValueList.SelectedItem = item;
                                    break;
                                }
                            }
                        }

                        // Leaves the case early so the title search below cannot override an id or
                        // handle match.
                        if (FilterValueList.SelectedItem != null)
                        {
                            break;
                        }

                        foreach (var item in FilterValueList.Items.OfType<ComboBoxItem>())
                        {
                            if (item.Tag is ScoreLine score)
                            {
                                if (score.Title.EqualsCaseInsensitive(ownerMatch))
                                {
                                    FilterValueList.SelectedItem = item;
                                    break;
                                }
                            }
                        }

                        break;
                    case "Team":

                        // Mirrors the owner lookup for teams: it tries the team id first, then the
                        // team handle (which wins over an id match), and finally the team name,
                        // but only when nothing has been selected yet.
                        string teamMatch = FilterValueList.Text ?? string.Empty;

                        if (Client.ClientData.GalaxyData.ScoreLinesCache.Values.Any(slc => slc.TeamId.ToString() == teamMatch))
                        {
                            foreach (var item in FilterValueList.Items.OfType<ComboBoxItem>())
                            {
                                if (item.Tag is ScoreLine score)
                                {
                                    if (score.TeamId.ToString() == teamMatch)
                                    {
                                        FilterValueList.SelectedItem = item;
                                        break;
                                    }
                                }
                            }
                        }

                        if (Client.ClientData.GalaxyData.ScoreLinesCache.Values.Any(slc => slc.TeamHandle.EqualsCaseInsensitive(teamMatch)))
                        {
                            foreach (var item in FilterValueList.Items.OfType<ComboBoxItem>())
                            {
                                if (item.Tag is ScoreLine score && score.TeamHandle.EqualsCaseInsensitive(teamMatch))
                                {
                                    FilterValueList.SelectedItem = item;
                                    break;
                                }
                            }
                        }

                        if (FilterValueList.SelectedItem == null)
                        {
                            foreach (var item in FilterValueList.Items.OfType<ComboBoxItem>())
                            {
                                if (item.Tag is ScoreLine score && score.TeamName.EqualsCaseInsensitive(teamMatch))
                                {
                                    FilterValueList.SelectedItem = item;
                                    break;
                                }
                            }
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged for the given property. The null-conditional call does nothing
        /// when no binding has subscribed.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
