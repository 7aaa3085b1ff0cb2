namespace PriroLin.Common;

/// <summary>
/// Comparisons ignore case with the ordinal rules, so the results do not depend on the current
/// culture.
/// </summary>
public static class StringExtensions
{
    public static bool StartsWithCaseInsensitive(this string value, string start)
    {
        return value.StartsWith(start, StringComparison.OrdinalIgnoreCase);
    }

    public static bool EqualsCaseInsensitive(this string value, string other)
    {
        return string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
    }

    public static bool ContainsCaseInsensitive(this string value, string part)
    {
        return value.Contains(part, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// A planet letter is stored as a one-character string, while ship positions hold it as a
    /// character code (OnPlanet). An empty letter gives '\0', which matches no planet.
    /// </summary>
    public static char ToPlanetLetterChar(this string planetLetter)
    {
        return string.IsNullOrEmpty(planetLetter) ? '\0' : planetLetter[0];
    }

    public static string ToYesNoString(this bool value)
    {
        return value ? "Yes" : "No";
    }
}
