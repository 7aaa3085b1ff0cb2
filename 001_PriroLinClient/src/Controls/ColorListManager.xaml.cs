/*
 * A window that shows the galaxy color list in a sortable grid and edits entries through a panel
 * with a type selector, one or two ids and RGB sliders. Saving builds a ColorItem from those
 * controls and adds it to ColorsList. Closing only hides the window unless Dispose has set its
 * flag first, and every visibility change reloads the list. Picking a preset fills the sliders
 * under a guard flag, so the slider handler does not switch the selector back to its first entry.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using PriroLin.Client.Classes;
using PriroLin.Client.Classes.Converters;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.Resources.Text;

namespace PriroLin.Client.Controls
{
    /// <summary>
    /// Interaction logic for ColorListManager.xaml
    /// </summary>
    public partial class ColorListManager : IColorListManager
    {
        /// <summary>
        /// Set only by Dispose. Once set, WindowClosing lets the close go through and
        /// VisibilityChanged stops reloading the list.
        /// </summary>
        private bool _dispose;

        private GridViewColumnHeader? _sortColumn;
        private SortAdorner? _sortAdorner;
        /// <summary>
        /// True only while SetSliders writes the three sliders, so SliderValueChanged ignores those
        /// writes.
        /// </summary>
        private bool _settingPredefinedColor;

        public ColorListManager()
        {
            InitializeComponent();
            // Caps the height at the parent client's height until WindowLoaded lifts the cap.
            MaxHeight = ((PriroLinClient)Client).Height;
        }

        private IPriroLinClient Client => this.GetParentClient();

        #region Window management methods and events

        public void Dispose()
        {
            _dispose = true;
            Close();
        }

        #endregion

        #region Window events

        public void ShowColorListManager()
        {
            Visibility = Visibility.Visible;
            Focus();
        }

        private void GridViewColumnHeaderClick(object sender, RoutedEventArgs e)
        {
            if (sender is GridViewColumnHeader column)
            {
                SortColumn(column);
            }
        }

        private void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Any other close is cancelled and the window is hidden, so the same instance can be
            // shown again later.
            if (_dispose) return;
            Visibility = Visibility.Hidden;
            e.Cancel = true;
        }

        private void VisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (_dispose) return;
            // Runs on both showing and hiding, so the list is reloaded either way.
            UpdateData();
        }

        private void SliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (_settingPredefinedColor)
            {
                return;
            }

            // A manual slider move selects the first entry and paints it with the slider color.
            // For example, sliders at 255, 0, 128 paint that entry with this pink.
            ColorSelection.SelectedIndex = 0;
            ((ContentControl)ColorSelection.SelectedItem).Background = new SEColor((byte)RedValue.Value, (byte)GreenValue.Value, (byte)BlueValue.Value).ToBrushColor();
            UpdatePreview();
        }

        private void ColorSelectionSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Matches on the displayed localized text. An entry that matches none of the strings
            // leaves the sliders as they are and only refreshes the preview.
            string selectedItem = ((ContentControl)ColorSelection.SelectedItem).Content.ToString()!;
            if (selectedItem == Strings.Color_Pink)
            {
                SetSliders(SEColors.Pink);
            }
            else if (selectedItem == Strings.Color_HotPink)
            {
                SetSliders(SEColors.HotPink);
            }
            else if (selectedItem == Strings.Color_Red)
            {
                SetSliders(SEColors.Red);
            }
            else if (selectedItem == Strings.Color_Orange)
            {
                SetSliders(SEColors.Orange);
            }
            else if (selectedItem == Strings.Color_Yellow)
            {
                SetSliders(SEColors.Yellow);
            }
            else if (selectedItem == Strings.Color_LightGreen)
            {
                SetSliders(SEColors.LawnGreen);
            }
            else if (selectedItem == Strings.Color_Green)
            {
                SetSliders(SEColors.Green);
            }
            else if (selectedItem == Strings.Color_Blue)
            {
                SetSliders(SEColors.Blue);
            }
            else if (selectedItem == Strings.Color_Turquoise)
            {
                SetSliders(SEColors.Turquoise);
            }
            else if (selectedItem == Strings.Color_Purple)
            {
                SetSliders(SEColors.Purple);
            }
            else if (selectedItem == Strings.Color_Brown)
            {
                SetSliders(SEColors.Brown);
            }
            else if (selectedItem == Strings.Color_White)
            {
                SetSliders(SEColors.White);
            }

            UpdatePreview();
        }

        private async void SaveClick(object sender, RoutedEventArgs e)
        {
            // A failed parse leaves 0, which fails the positivity check below.
            int.TryParse(ColorId.Text, out int colorId1);
            int.TryParse(ColorId2.Text, out int colorId2);
            bool isLine = ColorId2Panel.Visibility == Visibility.Visible;
            // When the second-id panel is visible (line types), both ids must be positive.
            // Otherwise only the first must be. For example, a line with ids 5 and blank gives
            // colorId2 = 0 and shows the message.
            if ((colorId1 > 0 && !isLine) || (colorId1 > 0 && isLine && colorId2 > 0))
            {
                // Casts the combo box index to ColorType, so the order of its items must match the
                // enum values. The parsed second id is passed even for non-line types.
                await Client.ClientData.GalaxyData.ColorsList.Add(new ColorItem(colorId1, colorId2, (ColorType)(byte)ColorType.SelectedIndex, (byte)RedValue.Value, (byte)GreenValue.Value, (byte)BlueValue.Value));
                ResetColorEditing();
                UpdateData();
                // Asks the client to refresh colors for the first id after the list has been
                // reloaded.
                await this.GetParentClient().UpdateColors(colorId1);
            }
            else
            {
                SEMessageBox.Show(Strings.PleaseEnterAValidNumber);
            }
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            ResetColorEditing();
        }

        private async void RemoveColorClick(object sender, RoutedEventArgs e)
        {
            if (Colors.SelectedItem == null)
            {
                SEMessageBox.Show(Strings.PleaseSelectAColorItemToRemove);
                return;
            }

            ColorItem colorItem = (ColorItem)Colors.SelectedItem;

            // The removal is awaited before UpdateData so the reloaded list no longer shows the
            // item.
            await Client.ClientData.GalaxyData.ColorsList.Remove(colorItem);
            UpdateData();
        }

        private void EditColorClick(object sender, RoutedEventArgs e)
        {
            if (Colors.SelectedItem == null)
            {
                SEMessageBox.Show(Strings.PleaseSelectAColorItemToEdit);
                return;
            }

            EditColorPanel.Visibility = Visibility.Visible;

            ColorItem colorItem = (ColorItem)Colors.SelectedItem;
            // Reverses the index-to-enum cast in SaveClick. The slider writes below are not
            // guarded, so they switch the preset selector to its first entry.
            ColorType.SelectedIndex = (int)colorItem.Type;
            ColorId.Text = colorItem.ColorItemObjectId.ToString();
            ColorId2.Text = colorItem.ColorItemObjectId2.ToString();
            RedValue.Value = colorItem.Red;
            GreenValue.Value = colorItem.Green;
            BlueValue.Value = colorItem.Blue;
        }

        private void AddNewColorClick(object sender, RoutedEventArgs e)
        {
            ResetColorEditing();
            // Clearing the selection raises ColorsSelectionChanged, which hides the edit panel.
            // The panel must therefore be made visible after this line.
            Colors.SelectedItem = null;
            EditColorPanel.Visibility = Visibility.Visible;
        }

        private void ColorTypeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This handler can fire during InitializeComponent before ColorId2 is assigned.
            if (ColorId2 == null)
            {
                return;
            }

            string selectedItem = ((ContentControl)ColorType.SelectedItem).Content.ToString()!;
            // Only the two map-line types use a second id.
            if (selectedItem == Strings.MapLineWithEnds || selectedItem == Strings.MapLineWithoutEnds)
            {
                ColorId2Panel.Visibility = Visibility.Visible;
            }
            else
            {
                ColorId2Panel.Visibility = Visibility.Collapsed;
            }

            ColorId.Focus();
        }

        private void Id2Initialized(object sender, EventArgs e)
        {
            if (sender is TextBlock textBlock)
            {
                int.TryParse(textBlock.Text, out int id);
                // A nonzero id keeps the text. A zero or unparsable id hides it along with the
                // sibling spacer named IdSpacer.
                if (id != 0)
                {
                    return;
                }

                textBlock.Visibility = Visibility.Collapsed;
                if (textBlock.Parent is StackPanel stackPanel &&
                    stackPanel.FindName("IdSpacer") is TextBlock spacer)
                {
                    spacer.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void ColorsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changing the selected row discards any unsaved edits and closes the panel.
            ResetColorEditing();
        }

        private void ColorsKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                // The Delete key takes the same path as the button, including the message when
                // nothing is selected.
                RemoveColorClick(sender, e);
            }
        }

        private void TypeInitialized(object sender, EventArgs e)
        {
            if (sender is TextBlock textBlock)
            {
                // The enum value comes from the Tag, and the text shown is its display name.
                if (textBlock.Tag is ColorType colorType)
                {
                    textBlock.Text = colorType.GetDisplayName();
                }
            }
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            MaxHeight = double.PositiveInfinity;
        }

        private void SortColumn(GridViewColumnHeader column)
        {
            // Removes the previous adorner and sort before applying the new one.
            if (_sortColumn != null)
            {
                AdornerLayer.GetAdornerLayer(_sortColumn).Remove(_sortAdorner);
                Colors.Items.SortDescriptions.Clear();
            }

            ListSortDirection sortDirection = ListSortDirection.Ascending;
            // Only a repeat click on an ascending column flips it to descending. Clicking A gives
            // ascending, A again gives descending, A a third time gives ascending, and then B
            // gives ascending.
            if (Equals(_sortColumn, column))
            {
                if (_sortAdorner?.Direction == sortDirection)
                    sortDirection = ListSortDirection.Descending;
            }

            _sortColumn = column;
            _sortAdorner = new SortAdorner(_sortColumn, sortDirection);
            AdornerLayer.GetAdornerLayer(_sortColumn).Add(_sortAdorner);

            // The header's Uid is used as the sort property path, so it must name a property of
            // the listed items.
            Colors.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription(column.Uid, sortDirection));
        }

        private void UpdateData()
        {
            // Setting null first forces a rebind, so the view refreshes even when the same
            // collection instance is returned.
            Colors.ItemsSource = null;
            Colors.ItemsSource = Client.ClientData.GalaxyData.ColorsList.ColorItems;
        }
        #endregion



        private void UpdatePreview()
        {
            // Slider events can fire during InitializeComponent before all three fields are set.
            if (RedValue == null || GreenValue == null || BlueValue == null)
            {
                return;
            }
            ColorPreview.Background = new SEColor((byte)RedValue.Value, (byte)GreenValue.Value, (byte)BlueValue.Value).ToBrushColor();
        }

        private void SetSliders(SEColor color)
        {
            _settingPredefinedColor = true;
            RedValue.Value = color.Red;
            GreenValue.Value = color.Green;
            BlueValue.Value = color.Blue;
            _settingPredefinedColor = false;
        }

        private void ResetColorEditing()
        {
            EditColorPanel.Visibility = Visibility.Collapsed;
            ColorType.SelectedIndex = 0;
            ColorId.Text = string.Empty;
            ColorId2.Text = string.Empty;
            // Sliders whose value changes fire the unguarded handler, which selects the first
            // preset entry and paints it black.
            RedValue.Value = GreenValue.Value = BlueValue.Value = 0;
        }
    }
}
