/*
 * Lets the player build a star colour from red, green and blue sliders or from a list of named
 * presets, and shows the result in a preview swatch. Moving a slider by hand switches the list to
 * its first item and tints that item. Choosing a preset writes the sliders under a flag so that
 * this switch is skipped. SelectedColor reads the sliders, and Save closes with a true dialog
 * result.
 */
using System.Windows;
using System.Windows.Controls;
using PriroLin.Client.Classes.Converters;
using PriroLin.Common;

namespace PriroLin.Client.Controls;

/// <summary>
///     Interaction logic for StarColorSelector.xaml
/// </summary>
public partial class StarColorSelector
{
    /// <summary>
    /// True only while SetSliders writes preset values, so that ColorValueChanged leaves the list
    /// selection alone.
    /// </summary>
    private bool _settingPredefinedColor;

    /// <summary>
    ///     Choose a Star Color.
    /// </summary>
    public StarColorSelector()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Slider values are truncated to bytes, so 127.9 becomes 127.
    /// </summary>
    public SEColor SelectedColor => new ((byte) RedValue.Value, (byte) GreenValue.Value,
        (byte) BlueValue.Value);

    private void ColorValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
        if (_settingPredefinedColor) return;
        // A manual slider change moves the list to its first item, which is then coloured with the
        // current slider mix.
        Colors.SelectedIndex = 0;
        if (Colors.SelectedItem is ComboBoxItem comboBoxItem) comboBoxItem.Background = new SEColor((byte) RedValue.Value, (byte) GreenValue.Value, (byte) BlueValue.Value).ToBrushColor();
        UpdatePreview();
    }

    private void ColorsSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Items whose text matches no case leave the sliders unchanged, but the preview is
        // refreshed either way.
        if (Colors.SelectedItem is ComboBoxItem { Content: string s })
            switch (s)
            {
                case "Pink":
                    SetSliders(SEColors.Pink);
                    break;

                case "Hot Pink":
                    SetSliders(SEColors.HotPink);
                    break;

                case "Red":
                    SetSliders(SEColors.Red);
                    break;

                case "Orange":
                    SetSliders(SEColors.Orange);
                    break;

                case "Yellow":
                    SetSliders(SEColors.Yellow);
                    break;

                case "Light Green":
                    SetSliders(SEColors.LawnGreen);
                    break;

                case "Green":
                    SetSliders(SEColors.Green);
                    break;

                case "Blue":
                    SetSliders(SEColors.Blue);
                    break;

                case "Turquoise":
                    SetSliders(SEColors.Turquoise);
                    break;

                case "Purple":
                    SetSliders(SEColors.Purple);
                    break;

                case "Brown":
                    SetSliders(SEColors.Brown);
                    break;

                case "White":
                    SetSliders(SEColors.White);
                    break;
            }

        UpdatePreview();
    }

    private void SaveClick(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
        Close();
    }

    /// <summary>
    /// Returns early if any of the three sliders is not yet assigned.
    /// </summary>
    private void UpdatePreview()
    {
        // ReSharper disable once ConditionIsAlwaysTrueOrFalseAccordingToNullableAPIContract
        if (RedValue == null || GreenValue == null || BlueValue == null) return;
        Preview.Background = new SEColor((byte) RedValue.Value, (byte) GreenValue.Value, (byte) BlueValue.Value).ToBrushColor();
    }

    private void SetSliders(SEColor color)
    {
        // Each slider assignment raises ColorValueChanged, which returns at once while the flag is
        // set.
        _settingPredefinedColor = true;
        RedValue.Value = color.Red;
        GreenValue.Value = color.Green;
        BlueValue.Value = color.Blue;
        _settingPredefinedColor = false;
    }
}
