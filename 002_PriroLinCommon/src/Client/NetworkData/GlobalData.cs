using PriroLin.Common.PlayerData;

namespace PriroLin.Common.Client.NetworkData;

/// <summary>
/// Data of the global part of a session, outside any galaxy. A new instance is made for every
/// connection, and GlobalSelf stays null until the server pushes the global self status.
/// </summary>
public class GlobalData
{
    public GlobalSelf GlobalSelf { get; set; }
}
