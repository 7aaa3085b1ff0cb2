/*
 * Maps enum values to and from the names and descriptions set with DisplayAttribute on their
 * fields, found by reflection. Wherever no matching field or attribute exists, the member name
 * from ToString is used instead.
 */
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace PriroLin.Common;

public static class EnumExtensions
{
    public static string GetDisplayName(this Enum value)
    {
        // For a combined flags value or an undefined number, ToString yields no field name, so
        // fieldInfo is null and the numeric or comma-joined text is returned.
        var fieldInfo = value.GetType()
                            .GetRuntimeField(value.ToString());

        if (fieldInfo?.CustomAttributes.Any() != true)
        {
            return value.ToString();
        }

        return fieldInfo.GetCustomAttribute<DisplayAttribute>()?.Name ?? value.ToString();
    }

    public static string GetDisplayDescription(this Enum value)
    {
        var fieldInfo = value.GetType()
            .GetRuntimeField(value.ToString());

        if (fieldInfo?.CustomAttributes.Any() != true)
        {
            return value.ToString();
        }

        var displayAttribute = fieldInfo.GetCustomAttribute<DisplayAttribute>();
        // Description is preferred, then Name; a field with other attributes but no
        // DisplayAttribute falls through to the member name.
        return displayAttribute?.Description ?? displayAttribute?.Name ?? value.ToString();
    }

    public static Enum GetValue(this Enum value)
    {
        return value;
    }

    public static T GetValueFromDisplayName<T>(this string name)
        where T : Enum
    {
        foreach (var field in typeof(T).GetFields())
        {
            if (Attribute.GetCustomAttribute(field,
                    typeof(DisplayAttribute)) is DisplayAttribute attribute)
            {
                // Each field's display name is tested before its own name, and matching is exact
                // and case-sensitive.
                if (attribute.Name == name)
                {
                    return (T)field.GetValue(null)!;
                }
            }

            if (field.Name == name)
            {
                return (T)field.GetValue(null)!;
            }
        }

        // Reached only when no field's display name or name equals the input.
        throw new ArgumentOutOfRangeException(nameof(name));
    }
}
