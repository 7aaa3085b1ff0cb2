/*
 * Socket kinds as bytes. Null is zero, the default.
 */
namespace PriroLin.Common.Networking;

public enum ClientSocketType : byte
{
    Null = 0,
    SystemNet = 1,
    Vtortola = 2
}
