/*
 * The two ends of a connection: client is zero and server is one.
 */
namespace PriroLin.Common.Networking;

public enum ProxySide : byte
{
    Client = 0,
    Server = 1
}
