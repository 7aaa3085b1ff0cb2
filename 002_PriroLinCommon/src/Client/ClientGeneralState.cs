namespace PriroLin.Common.Client;

/// <summary>
/// Connection scope: none, global lobby, or inside a galaxy.
/// </summary>
public enum ClientGeneralState: byte
{
    Disconnected,
    Global,
    Galaxy,
    /// <summary>
    /// Flight is paused: hotkeys are limited to switching the input method; while the flight
    /// screen is also obscured, only the open maps keep following the ship.
    /// </summary>
    Paused,
    PausedObscured
}
