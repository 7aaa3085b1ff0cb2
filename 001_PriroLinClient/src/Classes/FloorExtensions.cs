namespace PriroLin.Client.Classes;

internal static class FloorExtensions
{
    /// <summary>
    /// Rounds down to the given number of decimals, so 2.999 with 2 decimals shows as 2.99 rather
    /// than being rounded up to 3.00.
    /// </summary>
    public static double FloorToPrecision(this double value, int decimals)
    {
        var scale = Math.Pow(10, decimals);

        return Math.Floor(value * scale) / scale;
    }

    public static float FloorToPrecision(this float value, int decimals)
    {
        return (float)((double)value).FloorToPrecision(decimals);
    }
}
