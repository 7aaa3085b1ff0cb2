/*
 * A WPF validation rule for numbers typed into bound text. Integer and Long text is parsed as a
 * long and Decimal text as a decimal, then compared with a decimal range. When the range is
 * enforced, an out-of-range value is replaced with the nearer bound and the value passes. That
 * bound is written into the TextBox, and pushed back to the source, or into the Label. Otherwise
 * the value fails with BelowMin or AboveMax. String rules reject only null, and the error content
 * is always a ValResult value.
 */
using System.Globalization;
using System.Windows.Controls;

namespace PriroLin.Client.Classes;

internal sealed class CustomValidationRule : ValidationRule
{
    private readonly ValType _type;
    /// <summary>
    /// Comes from the required argument of the Bindings overloads: true clamps to the range, false
    /// reports out-of-range values as errors.
    /// </summary>
    private readonly bool _enforceMinMax;

    internal enum ValType : byte
    {
        Integer = 1,
        Long = 2,
        Decimal = 3,
        String = 4
    }

    /// <summary>
    /// Both start as new controls created here, so the clamping writes can always target both
    /// fields without null checks, even though only the one matching the sender is the real
    /// control.
    /// </summary>
    private readonly TextBox _textBox = new();
    private readonly Label _label = new();

    public CustomValidationRule(object sender, ValType type, Bindings.DisplayType displayType)
    {
        switch (sender)
        {
            case TextBox textBox:
                _textBox = textBox;
                break;
            case Label label:
                _label = label;
                break;
        }
        _type = type;
        _enforceMinMax = false;
        // The rule also runs when the source value flows into the control, so an enforced range
        // clamps a stored out-of-range value on first display.
        ValidatesOnTargetUpdated = true;
        DisplayType = displayType;
    }

    /// <summary>
    /// The int and long bounds from Bindings arrive here widened to decimal.
    /// </summary>
    public CustomValidationRule(object sender, ValType type, Bindings.DisplayType displayType, decimal minVal, decimal maxVal, bool enforceMinMax) : this(sender, type, displayType)
    {
        MinVal = minVal;
        MaxVal = maxVal;
        _enforceMinMax = enforceMinMax;
    }

    private decimal MinVal { get; }
    private decimal MaxVal { get; }
    private string MinValString
    {
        get
        {
            // Formatted with the current culture; for a percentage the culture's percent sign is
            // appended, so a MaxVal of 100 becomes "100%" under an English culture.
            var val = MinVal.ToString();
            if (DisplayType == Bindings.DisplayType.Percentage)
            {
                val += CultureInfo.CurrentCulture.NumberFormat.PercentSymbol;
            }

            return val;
        }
    }
    private string MaxValString
    {
        get
        {
            var val = MaxVal.ToString();
            if (DisplayType == Bindings.DisplayType.Percentage)
            {
                val += CultureInfo.CurrentCulture.NumberFormat.PercentSymbol;
            }

            return val;
        }
    }

    private enum ValResult : byte
    {
        Ok = 1,
        Invalid,
        BelowMin,
        AboveMax
    }

    public override ValidationResult Validate(object? value, CultureInfo cultureInfo)
    {
        // Null fails for every type, including String.
        if (value is null)
        {
            return new ValidationResult(false, ValResult.Invalid);
        }

        var val = value.ToString() ?? string.Empty;

        switch (_type)
        {
            case ValType.Integer or ValType.Long:
                // Group separators are stripped because long.TryParse rejects them; "1,234"
                // becomes "1234" under an English culture.
                val = val.Replace(cultureInfo.NumberFormat.NumberGroupSeparator, string.Empty);
                if (long.TryParse(val, out var longVal))
                {
                    if (longVal < MinVal)
                    {
                        // With enforcement, the text is set to the minimum and the method falls
                        // through to return Ok, so the clamped value is accepted.
                        if (_enforceMinMax)
                        {
                            // update the textbox and its source
                            _textBox.Text = MinValString;
                            _textBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();

                            // update the label
                            _label.Content = MinValString;
                        }
                        else
                        {
                            return new ValidationResult(false, ValResult.BelowMin);
                        }
                    }
                    // The original number is compared here even after clamping; with MinVal not
                    // above MaxVal, only one of the two branches can fire.
                    if (longVal > MaxVal)
                    {
                        if (_enforceMinMax)
                        {
                            // update the textbox and its source
                            _textBox.Text = MaxValString;
                            _textBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();

                            // update the label
                            _label.Content = MaxValString;
                        }
                        else
                        {
                            return new ValidationResult(false, ValResult.AboveMax);
                        }
                    }
                }
                else
                {
                    return new ValidationResult(false, ValResult.Invalid);
                }
                break;
            case ValType.Decimal:
                // Only the percent sign is stripped here, since decimal.TryParse's default style
                // already accepts group separators; "12.5%" parses as 12.5.
                if (DisplayType == Bindings.DisplayType.Percentage)
                {
                    val = val.Replace(cultureInfo.NumberFormat.PercentSymbol, string.Empty);
                }
                if (decimal.TryParse(val, out var decVal))
                {
                    if (decVal < MinVal)
                    {
                        if (_enforceMinMax)
                        {
                            // update the textbox and its source
                            _textBox.Text = MinValString;
                            _textBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();

                            // update the label
                            _label.Content = MinValString;
                        }
                        else
                        {
                            return new ValidationResult(false, ValResult.BelowMin);
                        }
                    }
                    if (decVal > MaxVal)
                    {
                        if (_enforceMinMax)
                        {
                            // update the textbox and its source
                            _textBox.Text = MaxValString;
                            _textBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();

                            // update the label
                            _label.Content = MaxValString;
                        }
                        else
                        {
                            return new ValidationResult(false, ValResult.AboveMax);
                        }
                    }
                }
                else
                {
                    return new ValidationResult(false, ValResult.Invalid);
                }
                break;
        }
        // Reached by String rules, by values inside the range and by values clamped to a bound.
        return new ValidationResult(true, ValResult.Ok);
    }

    /// <summary>
    /// Decides whether the percent sign is stripped before parsing and appended to the bound text.
    /// </summary>
    private Bindings.DisplayType DisplayType { get; }
}
