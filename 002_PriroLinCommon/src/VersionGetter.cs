namespace PriroLin.Common;

public static class VersionGetter
{
    /// <summary>
    /// The version of the Common library, which the server checks to decide whether the client
    /// must be upgraded.
    /// </summary>
    public static Version GetVersion => typeof(VersionGetter).Assembly.GetName().Version;
}
