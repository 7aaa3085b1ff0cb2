namespace PriroLin.Common.Client;

/// <summary>
/// Connection scope: none, global lobby, or inside a galaxy.
/// </summary>
public enum ClientGeneralState: byte
{
    Disconnected,
    Global,
    Galaxy
}
