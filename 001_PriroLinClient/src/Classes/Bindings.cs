/*
 * Extension helpers that bind a source object's property to a WPF text control in code. Each Bind
 * overload builds a binding to the named property and attaches a CustomValidationRule set up for
 * the value type and range. UpdateTarget then chooses a format string and converter from
 * DisplayType. It attaches the binding to a TextBlock as a one-time read, or to a TextBox with a
 * length limit and select-all on focus. HasInvalidValues is called later on a panel's children to
 * check whether any bound box still holds a validation error.
 */
using PriroLin.Common;
using PriroLin.Common.Resources.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using PriroLin.Client.Classes.Converters;
using PriroLin.Client.Controls;

namespace PriroLin.Client.Classes;

internal static class Bindings
{
    /// <summary>
    /// Only TextBox children are checked, and a box without a Text binding counts as valid; on any
    /// error a message box is shown and true is returned.
    /// </summary>
    public static bool HasInvalidValues(this UIElementCollection elementCollection)
    {
        var allClean = elementCollection.OfType<TextBox>().Select(tb => tb.GetBindingExpression(TextBox.TextProperty)).All(bindingExpression => bindingExpression?.ValidationError == null);

        if (!allClean)
        {
            SEMessageBox.Show(Strings.InvalidValuesMustBeAddressed);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Number and Decimal show the value as it is; ThousandSeparator is another name for
    /// Formatted.
    /// </summary>
    internal enum DisplayType : byte
    {
        String = 1,
        Formatted = 2,
        Percentage = 3,
        Number = 4,
        Decimal = 5,
        /// <summary>
        /// Shares the value 2 with Formatted, so every switch case written for Formatted also
        /// handles it.
        /// </summary>
        ThousandSeparator = Formatted
    }

    internal static void Bind(this FrameworkElement target, object stringObject, string path, DisplayType displayType = DisplayType.String)
    {
        var binding = CreateBinding(stringObject, path);

        // The rule always gets DisplayType.String and no range, whatever displayType is passed; a
        // String rule only rejects null, and passing null as the length leaves the box unlimited.
        binding.ValidationRules.Add(new CustomValidationRule(target, CustomValidationRule.ValType.String, DisplayType.String));

        UpdateTarget(target, binding, null, displayType);
    }

    internal static void Bind(this FrameworkElement target, object intObject, string path, int minVal, int maxVal, bool required = false, DisplayType displayType = DisplayType.Number)
    {
        var binding = CreateBinding(intObject, path);

        binding.ValidationRules.Add(new CustomValidationRule(target, CustomValidationRule.ValType.Integer, displayType, minVal, maxVal, required));

        // The typed length of the box is capped at 13 characters here, 25 for long and 18 for
        // decimal.
        UpdateTarget(target, binding, 13, displayType);
    }

    /// <summary>
    /// Unlike the other overloads this one has no defaults, so the required flag and display type
    /// must always be given.
    /// </summary>
    internal static void Bind(this FrameworkElement target, object longObject, string path, long minVal, long maxVal, bool required, DisplayType displayType)
    {
        var binding = CreateBinding(longObject, path);

        binding.ValidationRules.Add(new CustomValidationRule(target, CustomValidationRule.ValType.Long, displayType, minVal, maxVal, required));

        UpdateTarget(target, binding, 25, displayType);
    }

    internal static void Bind(this FrameworkElement target, object decimalObject, string path, decimal minVal, decimal maxVal, bool required = false, DisplayType displayType = DisplayType.Decimal)
    {
        var binding = CreateBinding(decimalObject, path);

        binding.ValidationRules.Add(new CustomValidationRule(target, CustomValidationRule.ValType.Decimal, displayType, minVal, maxVal, required));

        UpdateTarget(target, binding, 18, displayType);
    }

    private static Binding CreateBinding(object bindingObject, string path)
    {
        var binding = new Binding(path) { Source = bindingObject, BindsDirectlyToSource = true, Mode = BindingMode.TwoWay };

        // GetProperty finds only a direct public property; for a dotted or unknown path it returns
        // null and the mode stays TwoWay.
        var propInfo = bindingObject.GetType().GetProperty(path);
        // A read-only property gets a OneWay binding so WPF never tries to write the edited text
        // back to it.
        if (propInfo is { CanWrite: false })
        {
            binding.Mode = BindingMode.OneWay;
        }

        return binding;
    }

    private static void UpdateTarget(FrameworkElement target, Binding binding, int? maxLength, DisplayType displayType)
    {
        // Formatted shows 1234567.891 as "1,234,567.89" under an English culture; Percentage
        // multiplies by 100, so 0.12345 shows as "12.345%" in a TextBox, while other targets keep
        // only two decimals.
        binding.StringFormat = displayType switch
        {
            DisplayType.Formatted => "{0:#,##0.##}",
            DisplayType.Percentage => target is TextBox ? "{0:0.#0##%}" : "{0:0.#0%}",
            _ => "{0}"
        };

        // For the remaining display types no converter is set and WPF's default conversion
        // applies.
        binding.Converter = displayType switch
        {
            DisplayType.Formatted => new FormattedLongConverter(),
            DisplayType.Percentage => new FormattedPercentConverter(),
            _ => null
        };

        if (target is TextBlock textBlock)
        {
            // This replaces the mode chosen in CreateBinding, so a TextBlock reads the source once
            // and is not refreshed by later changes.
            binding.Mode = BindingMode.OneTime;

            textBlock.SetBinding(TextBlock.TextProperty, binding);
        }
        else if (target is TextBox textBox)
        {
            textBox.SetBinding(TextBox.TextProperty, binding);

            // Selecting the whole text on focus lets typing replace the value; targets that are
            // neither TextBlock nor TextBox receive no binding at all.
            textBox.GotFocus += TextBoxGotFocus;

            if (maxLength != null)
            {
                textBox.MaxLength = (int)maxLength;
            }
        }
    }

    private static void TextBoxGotFocus(object sender, RoutedEventArgs e)
    {
        if (sender is TextBox textBox)
        {
            textBox.SelectAll();
        }
    }
}
