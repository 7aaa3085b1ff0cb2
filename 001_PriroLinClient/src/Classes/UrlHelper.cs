using System.Diagnostics;

namespace PriroLin.Client.Classes;

internal static class UrlHelper
{
    /// <summary>
    /// Opens a web address. Handed to the shell (the default), it opens in the player's default
    /// browser.
    /// </summary>
    public static void LaunchUrl(string url, bool useShellExecute = true)
    {
        using var process = Process.Start(new ProcessStartInfo(url) { UseShellExecute = useShellExecute });
    }
}
