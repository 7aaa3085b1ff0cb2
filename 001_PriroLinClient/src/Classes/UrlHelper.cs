using System.Diagnostics;

namespace PriroLin.Client.Classes;

internal static class UrlHelper
{
    /// <summary>
    /// Opens a web address. Through the shell (the default) it opens in the player's default
    /// browser; otherwise the address is started as a program.
    /// </summary>
    public static void LaunchUrl(string url, bool useShellExecute = true)
    {
        using var process = Process.Start(new ProcessStartInfo(url) { UseShellExecute = useShellExecute });
    }
}
